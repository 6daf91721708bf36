using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CalteNix.Addax.Entities
{
    /// <summary>
    /// One node of the settings tree stored in CONFIG_NODE. A node either groups child nodes
    /// (ConfigValueType is this class's name) or holds a value: SimpleValue keeps it as invariant
    /// text and ConfigValueType names its type, so GetValue gives back the typed value.
    /// Children are not mapped; they are rebuilt from each child's Parent when the nodes load.
    /// </summary>
    [Serializable]
    public class ConfigNode : Entity
    {
        public const string NameProperty = "Name";
        public const string SimpleValueProperty = "SimpleValue";
        public const string ExtendedValueProperty = "ExtendedValue";
        public const string ConfigValueTypeProperty = "ConfigValueType";
        public const string ModificationTimeProperty = "ModificationTime";
        public const string ParentProperty = "Parent";

        private string name;
        private string simpleValue;
        private byte[] extendedValue;
        private string configValueType;
        private DateTime modificationTime;
        private ConfigNode parent;
        private readonly IList<ConfigNode> children = new List<ConfigNode>();

        public virtual string Name
        {
            get { return name; }
            set
            {
                if (value == name) return;
                name = value;
                RequireSave = true;
                RaisePropertyChanged(NameProperty);
            }
        }

        public virtual string SimpleValue
        {
            get { return simpleValue; }
            set
            {
                if (value == simpleValue) return;
                simpleValue = value;
                RequireSave = true;
                RaisePropertyChanged(SimpleValueProperty);
            }
        }

        public virtual byte[] ExtendedValue
        {
            get { return extendedValue; }
            set
            {
                if (value == extendedValue) return;
                extendedValue = value;
                RequireSave = true;
                RaisePropertyChanged(ExtendedValueProperty);
            }
        }

        /// <summary>
        /// Full name of the value's type; typeof(ConfigNode).FullName for a node that only groups
        /// </summary>
        public virtual string ConfigValueType
        {
            get { return configValueType; }
            set
            {
                if (value == configValueType) return;
                configValueType = value;
                RequireSave = true;
                RaisePropertyChanged(ConfigValueTypeProperty);
            }
        }

        public virtual DateTime ModificationTime
        {
            get { return modificationTime; }
            set
            {
                if (value == modificationTime) return;
                modificationTime = value;
                RaisePropertyChanged(ModificationTimeProperty);
            }
        }

        /// <summary>
        /// The node above this one; setting it also moves this node into the parent's children
        /// </summary>
        public virtual ConfigNode Parent
        {
            get { return parent; }
            set
            {
                if (value == parent) return;
                if (parent != null)
                    parent.children.Remove(this);
                parent = value;
                if (parent != null && !parent.children.Contains(this))
                    parent.children.Add(this);
                RequireSave = true;
                RaisePropertyChanged(ParentProperty);
            }
        }

        public virtual IList<ConfigNode> Children
        {
            get { return children; }
        }

        /// <summary>
        /// The children that are not removed, by name
        /// </summary>
        public virtual IDictionary<string, ConfigNode> ChildrenDictionary
        {
            get { return children.Where(child => !child.Removed).ToDictionary(child => child.Name); }
        }

        public virtual ConfigNode this[string childName]
        {
            get { return ChildrenDictionary[childName]; }
        }

        private bool requireSave;

        /// <summary>
        /// True when the node is new or changed since it was last saved; a node that needs saving
        /// marks its parents too, since the save reaches it only through them
        /// </summary>
        public virtual bool RequireSave
        {
            get { return requireSave; }
            protected set
            {
                requireSave = value;
                if (value && parent != null)
                    parent.RequireSave = true;
            }
        }

        /// <summary>
        /// True when the node is to be deleted at the next save
        /// </summary>
        public virtual bool Removed { get; protected set; }

        public virtual bool HasChild(string childName)
        {
            return children.Any(child => !child.Removed && child.Name == childName);
        }

        public virtual void AddChild(ConfigNode child)
        {
            child.Parent = this;
        }

        /// <summary>
        /// Marks this node and the nodes below it for deletion at the next save
        /// </summary>
        public virtual void Remove()
        {
            Removed = true;
            RequireSave = true;
            foreach (var child in children)
                child.Remove();
        }

        /// <summary>
        /// Stores the value as invariant text together with its type; returns this node so a new
        /// node can be set up in one expression
        /// </summary>
        public virtual ConfigNode SetValue(object value)
        {
            ConfigValueType = value.GetType().FullName;
            SimpleValue = Convert.ToString(value, CultureInfo.InvariantCulture);
            return this;
        }

        /// <summary>
        /// The value converted back to the type named by ConfigValueType
        /// </summary>
        public virtual object GetValue()
        {
            Type valueType = FindType(ConfigValueType);
            if (valueType == null || valueType == typeof(string))
                return SimpleValue;
            if (SimpleValue == null)
                return null;
            if (valueType.IsEnum)
                return Enum.Parse(valueType, SimpleValue);
            return Convert.ChangeType(SimpleValue, valueType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Checks that the value of this node and of every node below converts to its declared
        /// type. The first one that does not raises an IOException whose message is the type name
        /// and whose source is the node's name.
        /// </summary>
        public virtual void CheckSimpleValue()
        {
            try
            {
                GetValue();
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
            {
                throw new System.IO.IOException(FindType(ConfigValueType).ToString()) { Source = Name };
            }
            foreach (var child in children)
                child.CheckSimpleValue();
        }

        /// <summary>
        /// Called after the tree was saved: nothing is pending any more and removed nodes leave it
        /// </summary>
        public virtual void Saved()
        {
            RequireSave = false;
            foreach (var child in children.ToList())
            {
                if (child.Removed)
                    children.Remove(child);
                else
                    child.Saved();
            }
        }

        private static Type FindType(string typeName)
        {
            if (string.IsNullOrEmpty(typeName)) return null;
            // Types of the suite's other assemblies are stored by full name only, so the loaded
            // assemblies are searched when the plain lookup fails.
            return Type.GetType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies()
                .Select(assembly => assembly.GetType(typeName)).FirstOrDefault(type => type != null);
        }
    }
}
