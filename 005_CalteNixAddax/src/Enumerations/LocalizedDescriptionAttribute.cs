using System;

namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Names the resource text that describes an enum member or a property: the resource class
    /// and the key inside it. Order sets the column order of exported properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class LocalizedDescriptionAttribute : Attribute
    {
        public LocalizedDescriptionAttribute(Type resourceType, string key)
        {
            ResourceType = resourceType;
            Key = key;
        }

        public Type ResourceType { get; private set; }

        public string Key { get; private set; }

        public int Order { get; set; }
    }
}
