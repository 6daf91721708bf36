using System;
using System.Globalization;
using System.Linq;
using System.Resources;
using CalteNix.Addax.Enumerations;

namespace CalteNix.Addax.Tools
{
    /// <summary>
    /// Display texts of enum values and the VAT multipliers.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// The resource text named by the member's LocalizedDescriptionAttribute, in the given
        /// culture; a member without the attribute shows its name.
        /// </summary>
        public static string GetEnumDisplayString(this Enum value, CultureInfo culture)
        {
            var attribute = GetDescriptionAttribute(value);
            if (attribute == null) return value.ToString();

            return new ResourceManager(attribute.ResourceType).GetString(attribute.Key, culture);
        }

        /// <summary>
        /// The short form of the display text: the resource text under the attribute's key with
        /// "_Short" appended, or the full display text when there is no short one.
        /// </summary>
        public static string GetEnumDisplayShortString(this Enum value, CultureInfo culture)
        {
            var attribute = GetDescriptionAttribute(value);
            if (attribute == null) return value.ToString();

            return new ResourceManager(attribute.ResourceType).GetString(attribute.Key + "_Short", culture)
                   ?? value.GetEnumDisplayString(culture);
        }

        private static LocalizedDescriptionAttribute GetDescriptionAttribute(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field == null ? null : field.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false)
                .OfType<LocalizedDescriptionAttribute>().FirstOrDefault();
        }

        /// <summary>
        /// Net price times this gives the gross price.
        /// </summary>
        public static decimal GetVatRateMultiplier(this VatRateTypes vatRate)
        {
            switch (vatRate)
            {
                case VatRateTypes.Vat5Perc:
                    return 1.05m;
                case VatRateTypes.Vat7Perc:
                    return 1.07m;
                case VatRateTypes.Vat8Perc:
                    return 1.08m;
                case VatRateTypes.Vat23Perc:
                    return 1.23m;
                default:
                    // VAT free and 0%.
                    return 1m;
            }
        }
    }
}
