/*
 * Holds the configuration tree as a lazily loaded, process-wide singleton. The first read of Root
 * loads every config node through ConfigNodeDao and copies the OfferItems/GrossPriceInput flag
 * into SharedProperties.UseGrossPrices. Save writes nodes back through the same DAO. Uninitialize
 * drops the cached tree, so the next read of Root reloads it from the database.
 */
using CalteNix.Addax.Config.Database;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Config
{
    public sealed class Configuration
    {
        private ConfigNode root;
        private static volatile Configuration instance;
        private static readonly object syncRoot = new object();
        private static ConfigNodeDao configNodeDao = new ConfigNodeDao();

        public static ConfigNode Root
        {
            get { return Instance.root; }
        }

        public static void Save()
        {
            configNodeDao.SaveConfigNode(Root);
        }

        public static void Save(ConfigNode setupNode)
        {
            configNodeDao.SaveConfigNode(setupNode);
            // The flag is read from the cached Root tree, not from setupNode. This read expects
            // both OfferItems and GrossPriceInput to exist, unlike the guarded read in Instance.
            SharedProperties.UseGrossPrices = (bool)Root["OfferItems"]["GrossPriceInput"].GetValue();
        }

        public static void Uninitialize()
        {
            // Only the reference is cleared; the next use of Root or Save goes through Instance
            // and reloads all nodes.
            instance = null;
        }

        private static Configuration Instance
        {
            get
            {
                // Double-checked locking: the volatile field lets most reads skip the lock, and
                // the second check inside the lock stops two threads that both saw null from
                // loading twice.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            // Each load replaces the shared DAO with a new one, which later Save
                            // calls then use.
                            configNodeDao = new ConfigNodeDao();
                            var rootNode = configNodeDao.GetAllConfigNodes();
                            // instance is assigned before Root is read below, because Root goes
                            // back through Instance; reading Root any earlier would re-enter this
                            // loading branch.
                            instance = new Configuration { root = rootNode };
                            if (Root.HasChild("OfferItems"))
                            {
                                if (Root["OfferItems"].HasChild("GrossPriceInput"))
                                    SharedProperties.UseGrossPrices = (bool)Root["OfferItems"]["GrossPriceInput"].GetValue();
                            }
                        }
                    }
                }
                return instance;
            }
        }
    }
}
