using System;

namespace CalteNix.Addax.InnerClasses
{
    /// <summary>
    /// How many objects of one kind a backup holds that are new or modified against the database
    /// </summary>
    public class ImportSummary
    {
        public string ObjectsName { get; set; }

        public ulong NewAmount { get; set; }

        public ulong ModifiedAmount { get; set; }

        public Type ObjectType { get; set; }
    }
}
