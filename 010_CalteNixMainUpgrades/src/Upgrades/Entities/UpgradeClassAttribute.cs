namespace CalteNix.MainUpgrades.Upgrades.Entities
{
    using System;

    /// <summary>
    /// Attribute for upgrades.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UpgradeClassAttribute : Attribute
    {
        /// <summary>
        /// Version of the upgrade.
        /// </summary>
        private uint version = 1;

        /// <summary>
        /// Is the upgrade enabled?
        /// </summary>
        private bool enabled = true;

        /// <summary>
        /// Gets or sets the type of the upgrade (optional).
        /// </summary>
        public string UpgradeType { get; set; }

        /// <summary>
        /// Gets or sets the type priority (optional).
        /// </summary>
        public uint TypePriority { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this upgrade is enabled.
        /// </summary>
        public bool Enabled
        {
            // Enabled starts true through its backing field, so a marked class stays active unless
            // Enabled = false is set; the auto-properties left unset read as false or 0.
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to install even if an upgrade of the same class with a NEWER version is already installed.
        /// </summary>
        public bool ForceNewVersion { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        public uint Version
        {
            // Version starts at 1, not 0, because the backing field is initialized, so an
            // attribute that omits Version reports 1.
            get { return this.version; }
            set { this.version = value; }
        }

        /// <summary>
        /// Gets or sets the upgrade number.
        /// </summary>
        public uint UpgradeNumber { get; set; }
    }
}
