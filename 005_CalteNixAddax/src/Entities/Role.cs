/*
 * Holds a role's name and its rules text, raising PropertyChanged under the matching constant
 * whenever either one really changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// A role: a name and the access rules it grants
    /// </summary>
    [Serializable]
    public class Role : Entity
    {
        public const string NameProperty = "Name";
        public const string RulesProperty = "Rules";

        private string name;
        /// <summary>
        /// Rules starts as an empty string, so a new role reads "" rather than null, while Name
        /// starts null; the setter still accepts null.
        /// </summary>
        private string rules = "";

        public virtual string Name
        {
            get { return name; }
            set
            {
                if (value == name) return;
                name = value;
                RaisePropertyChanged(NameProperty);
            }
        }

        public virtual string Rules
        {
            get { return rules; }
            set
            {
                if (value == rules) return;
                rules = value;
                RaisePropertyChanged(RulesProperty);
            }
        }

    }
}

