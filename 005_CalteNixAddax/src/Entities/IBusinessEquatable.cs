namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// Compares objects by their business data rather than by identity
    /// </summary>
    public interface IBusinessEquatable<T>
    {
        bool BusinessEquals(T other);
    }
}
