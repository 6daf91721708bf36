/*
 * Defines an entity for the upgrade history. Its three stored properties raise a change notice
 * only when the assigned value differs from the current one. The three attribute-fed properties
 * are plain auto-properties that raise no notice.
 */
using System;
using CalteNix.Addax.Entities;

namespace CalteNix.Addax.Upgrades
{
    /// <summary>
    /// One row of the upgrade history: which upgrade (number and type) ran in which version.
    /// TypePriority, ForceNewVersion and IsEnabled come from the upgrade class's attribute and
    /// are not stored.
    /// </summary>
    [Serializable]
    public class Upgrade : Entity
    {
        /// <summary>
        /// Listeners match these strings against property names, so a renamed property needs its
        /// constant renamed too.
        /// </summary>
        public const string UpgradeNumberProperty = "UpgradeNumber";
        public const string UpgradeVersionProperty = "UpgradeVersion";
        public const string UpgradeTypeProperty = "UpgradeType";

        private uint upgradeNumber;
        private uint upgradeVersion;
        private string upgradeType;

        public virtual uint UpgradeNumber
        {
            get { return upgradeNumber; }
            set
            {
                if (value == upgradeNumber) return;
                upgradeNumber = value;
                RaisePropertyChanged(UpgradeNumberProperty);
            }
        }

        public virtual uint UpgradeVersion
        {
            get { return upgradeVersion; }
            set
            {
                if (value == upgradeVersion) return;
                upgradeVersion = value;
                RaisePropertyChanged(UpgradeVersionProperty);
            }
        }

        public virtual string UpgradeType
        {
            get { return upgradeType; }
            set
            {
                // Strings compare by value here, so assigning an equal text raises no notice.
                if (value == upgradeType) return;
                upgradeType = value;
                RaisePropertyChanged(UpgradeTypeProperty);
            }
        }

        /// <summary>
        /// These raise no change notice, so a view bound to them does not update when they are set.
        /// </summary>
        public virtual uint TypePriority { get; set; }

        public virtual bool ForceNewVersion { get; set; }

        public virtual bool IsEnabled { get; set; }
    }
}
