namespace CalteNix.Addax.PlantsManagement.Upgrades {
    using CalteNix.Addax.Upgrades;
    using CalteNix.MainUpgrades.Upgrades.Entities;
    using NHibernate;
    
    
    /// <summary>
    /// Base class for addax upgrades.
    /// </summary>
    /// <seealso cref="CalteNix.Addax.Upgrades.IExecutableUpgrade" />
    [UpgradeClass(UpgradeType="Plants", TypePriority=500)]
    public abstract class PlantsUpgradeBase : IExecutableUpgrade {
        
        /// <summary>
        /// Executes the upgrade.
        /// </summary>
        /// <param name="session">Session object.</param>
        public abstract void Execute(ISession session);

		#region IExecutableUpgrade Members

		/// <summary>
		/// Gets or sets the upgrade info.
		/// </summary>
		/// <value>The upgrade info.</value>
		public CalteNix.Addax.Upgrades.Upgrade UpgradeInfo { get; set; }

		#endregion
	}
}
