using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Database
{
    /// <summary>
    /// Configuration tree storage; the implementation opens its own sessions.
    /// </summary>
    public interface IConfigNodeDao
    {
        ConfigNode GetAllConfigNodes();

        void SaveConfigNode(ConfigNode item);
    }
}
