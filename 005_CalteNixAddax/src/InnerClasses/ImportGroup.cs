using CalteNix.Addax.Entities;

namespace CalteNix.Addax.InnerClasses
{
    /// <summary>
    /// One group of objects the user can pick for importing from a backup
    /// </summary>
    public class ImportGroup : NotifyObjectBase
    {
        public const string EnabledProperty = "Enabled";
        public const string ImportProperty = "Import";
        public const string GroupNameProperty = "GroupName";

        /// <summary>
        /// The kinds of groups; each import handler acts only on the groups it knows.
        /// </summary>
        public enum ImportGroupType
        {
            All,
            Contractors,
            Documents,
            Products,
            OfferItems,
            PageProjects,
            LabelProjects,
            // Other names the import handlers use for the groups above.
            New = All,
            Universal = Contractors,
            HomeProject = Contractors,
            DocumentsGroup = Documents,
            WarehouseGroup = Documents
        }

        private bool enabled;
        private bool import;
        private string groupName;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (value == enabled) return;
                enabled = value;
                RaisePropertyChanged(EnabledProperty);
            }
        }

        /// <summary>
        /// Whether this group is the one chosen for import
        /// </summary>
        public bool Import
        {
            get { return import; }
            set
            {
                if (value == import) return;
                import = value;
                RaisePropertyChanged(ImportProperty);
            }
        }

        public string GroupName
        {
            get { return groupName; }
            set
            {
                if (value == groupName) return;
                groupName = value;
                RaisePropertyChanged(GroupNameProperty);
            }
        }

        public ImportGroupType GroupType { get; set; }
    }
}
