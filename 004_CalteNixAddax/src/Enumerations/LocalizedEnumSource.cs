using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.Enumerations
{
    /// <summary>
    /// Items source for a combo box over an enum: Values pairs each member (Key) with its
    /// localized text (Value) in the culture of the given LanguageManager.
    /// </summary>
    public class LocalizedEnumSource<T>
    {
        public LocalizedEnumSource(LanguageManager languageManager)
            : this(languageManager, new T[0], true)
        {
        }

        public LocalizedEnumSource(LanguageManager languageManager, bool sortByText)
            : this(languageManager, new T[0], sortByText)
        {
        }

        public LocalizedEnumSource(LanguageManager languageManager, T[] excludedValues)
            : this(languageManager, excludedValues, true)
        {
        }

        /// <summary>
        /// Members in excludedValues are left out. Without sortByText the members keep their
        /// declaration order.
        /// </summary>
        public LocalizedEnumSource(LanguageManager languageManager, T[] excludedValues, bool sortByText)
        {
            // The LanguageManager resource may be missing; the UI culture is used then.
            var culture = languageManager != null ? languageManager.CurrentCulture : CultureInfo.CurrentUICulture;

            var values = Enum.GetValues(typeof(T)).Cast<T>()
                .Where(value => !excludedValues.Contains(value))
                .Select(value => new KeyValuePair<T, string>(value, ((Enum)(object)value).GetEnumDisplayString(culture)));
            if (sortByText)
                values = values.OrderBy(pair => pair.Value, StringComparer.Create(culture, true));

            Values = values.ToList();
        }

        public IList<KeyValuePair<T, string>> Values { get; private set; }

        /// <summary>
        /// The resource text an attribute names, in the UI culture.
        /// </summary>
        public static string GetStringResource(LocalizedDescriptionAttribute description)
        {
            return new ResourceManager(description.ResourceType).GetString(description.Key);
        }
    }
}
