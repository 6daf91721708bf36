/*
 * Turns a data column's type into a spreadsheet-style cell format string and turns raw cell values
 * into display values. The constructor registers the default formats, keyed by the type's full
 * name. Any type with no registration falls back to the text format. GetCellValue returns null for
 * null or DBNull, a localized yes/no string for boolean columns, and a localized description for
 * enum columns whose member carries a LocalizedDescriptionAttribute. Every other value comes back
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Users;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Tools;

namespace CalteNix.Addax.Exports.Helpers
{
    public class BrowserCellsFormatter : IBrowserCellsFormatter
    {
        private const string IntegerFormat = @"# ###";
        private const string FloatingPointFormat = @"# ##0.00";
        private const string TextFormat = @"@";
        private const string DateTimeFormat = @"yyyy-mm-dd, HH:mm:ss";
        /// <summary>
        /// Keys are Type.FullName. A nullable type's full name differs from its underlying type's,
        /// so int and int? need separate entries. The provider is called on every lookup rather
        /// than once, so the format it returns can change between calls.
        /// </summary>
        private readonly Dictionary<string, Func<string>> cellFormatProviders = new Dictionary<string, Func<string>>();

        public BrowserCellsFormatter()
        {
            InitializeDefaultFormats();
        }

        /// <summary>
        /// Types with no registration, such as string or Guid, get the text format "@".
        /// </summary>
        public string GetColumnStyleFormat(Type columnType)
        {
            Func<string> format;
            return cellFormatProviders.TryGetValue(columnType.FullName, out format) ? format() : TextFormat;
        }

        /// <summary>
        /// Registering the same type again replaces the earlier provider, so callers can override a
        /// default after construction.
        /// </summary>
        public void RegisterColumnStyleFormat<T>(Func<string> formatProvider)
        {
            cellFormatProviders[typeof(T).FullName] = formatProvider;
        }

        public object GetCellValue(object cellValue, DataColumn column)
        {
            if (cellValue == null || cellValue == DBNull.Value)
                return null;
            // The boxed bool unboxes into bool?, so both column types share one branch. The
            // culture comes from the LanguageManager stored in the current WPF application's
            // resources, which means an Application instance must exist here.
            if (column.DataType == typeof(bool) || column.DataType == typeof(bool?))
            {
                var resourceManager = new ResourceManager(typeof(SharedStrings));
                var currentCulture = ((LanguageManager)(Application.Current.Resources[@"LanguageManager"])).CurrentCulture;
                string key = (((bool?)cellValue) == true) ? @"Boolean_Yes" : @"Boolean_No";
                return resourceManager.GetString(key, currentCulture);
            }
            if (column.DataType.IsEnum)
            {
                // The value is parsed from its ToString, so the cell can hold either an enum value
                // or its name. An undefined numeric value such as 7 parses, but its name is "7",
                // GetField finds no member, and the raw value is returned.
                var value = Enum.Parse(column.DataType, cellValue.ToString());
                var enumName = value.ToString();
                FieldInfo fi = column.DataType.GetField(enumName);
                if (fi == null)
                    return cellValue;
                var localizedDescriptionAttributes = fi.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false);
                var attribute = localizedDescriptionAttributes.OfType<LocalizedDescriptionAttribute>().FirstOrDefault();
                if (attribute == null)
                    return cellValue;
                // Unlike the boolean branch, this branch uses the resource type named on the
                // attribute and the culture from ApplicationContext.
                var rm = new ResourceManager(attribute.ResourceType);
                var culture = ApplicationContext.CurrentCulture;
                var result = rm.GetString(attribute.Key, culture);
                return result;
            }
            return cellValue;
        }
        #region helpers

        /// <summary>
        /// One shared provider per family covers signed and unsigned 16-, 32- and 64-bit integers,
        /// float/double/decimal, and DateTime, each in both plain and nullable form.
        /// </summary>
        private void InitializeDefaultFormats()
        {
            Func<string> integer = () => IntegerFormat;
            Func<string> floatingPointNumber = () => FloatingPointFormat;
            Func<string> dateTime = () => DateTimeFormat;
            RegisterColumnStyleFormat<int>(integer);
            RegisterColumnStyleFormat<short>(integer);
            RegisterColumnStyleFormat<long>(integer);
            RegisterColumnStyleFormat<uint>(integer);
            RegisterColumnStyleFormat<ushort>(integer);
            RegisterColumnStyleFormat<ulong>(integer);
            RegisterColumnStyleFormat<int?>(integer);
            RegisterColumnStyleFormat<short?>(integer);
            RegisterColumnStyleFormat<long?>(integer);
            RegisterColumnStyleFormat<uint?>(integer);
            RegisterColumnStyleFormat<ushort?>(integer);
            RegisterColumnStyleFormat<ulong?>(integer);
            RegisterColumnStyleFormat<float>(floatingPointNumber);
            RegisterColumnStyleFormat<double>(floatingPointNumber);
            RegisterColumnStyleFormat<decimal>(floatingPointNumber);
            RegisterColumnStyleFormat<float?>(floatingPointNumber);
            RegisterColumnStyleFormat<double?>(floatingPointNumber);
            RegisterColumnStyleFormat<decimal?>(floatingPointNumber);
            RegisterColumnStyleFormat<DateTime>(dateTime);
            RegisterColumnStyleFormat<DateTime?>(dateTime);
        }

        #endregion
    }
}
