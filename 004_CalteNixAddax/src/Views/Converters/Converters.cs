/*
 * WPF value converters that turn bound data into controls, images, text, booleans or decimals.
 * TypeToEditorConverter builds an editor for a configuration node, choosing the control by
 * comparing a type-name string. The other converters map an offer state to an image resource, enum
 * or bool values to localized text, numbers to booleans, and decimals to and from display strings.
 * The converters share no state, and only StringToDecimalConverter implements ConvertBack; the
 * rest throw.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Tools;
using Xceed.Wpf.Toolkit;


namespace CalteNix.Addax.Views.Converters
{
    /// <summary>
    /// Each branch compares ConfigValueType against a type's full name, such as "System.Int32" for
    /// int, and binds the new control two-way to the node's SimpleValue. Any name not matched falls
    /// through to a single-line TextBox.
    /// </summary>
    class TypeToEditorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding source must be a non-null ConfigNode, since the cast and the property
            // reads below depend on it.
            var configItem = (ConfigNode)value;
            Binding b;


            if (configItem.ConfigValueType == typeof(string).FullName)
            {
                // AcceptsReturn allows multi-line text for string values. PropertyChanged pushes
                // each keystroke to SimpleValue, instead of waiting for the TextBox default of
                // LostFocus.
                var tb = new TextBox {
                                         DataContext = configItem,
                                         MinWidth = 150,
                                         AcceptsReturn = true
                                     };

                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                tb.SetBinding(TextBox.TextProperty, b);

                return tb;
            }

            if (configItem.ConfigValueType == typeof(int).FullName)
            {
                var numeric = new IntegerUpDown { DataContext = configItem };
                // The numeric, bool and enum editors keep the default UpdateSourceTrigger of their
                // bound property.
                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay };
                numeric.SetBinding(IntegerUpDown.ValueProperty, b);

                return numeric;
            }
            
            if (configItem.ConfigValueType == typeof(decimal).FullName)
            {
                var numeric = new DecimalUpDown { DataContext = configItem };
                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay };
                numeric.SetBinding(DecimalUpDown.ValueProperty, b);

                return numeric;
            }
            
            if (configItem.ConfigValueType == typeof(bool).FullName)
            {
                var check = new CheckBox { DataContext = configItem };
                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay };
                check.SetBinding(CheckBox.IsCheckedProperty, b);

                return check;
            }
            
            if (configItem.ConfigValueType == typeof(ResetType).FullName)
            {
                // The enum source takes the application resource "LanguageManager", and the
                // as-cast gives null if that resource has another type. The ComboBox displays each
                // entry's Value and writes its Key into SimpleValue. The three enum branches below
                // repeat this pattern for other enum types.
                var enumSource = new LocalizedEnumSource<ResetType>(Application.Current.Resources["LanguageManager"] as LanguageManager, false);
                var enumModel = new ComboBox { SelectedValuePath = "Key", DisplayMemberPath = "Value", DataContext = configItem };
                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay };

                enumModel.ItemsSource = enumSource.Values;
                enumModel.SetBinding(Selector.SelectedValueProperty, b);

                return enumModel;
            }
            
            if (configItem.ConfigValueType == typeof(CodeUsedInFilling).FullName)
            {
                var enumSource = new LocalizedEnumSource<CodeUsedInFilling>(Application.Current.Resources["LanguageManager"] as LanguageManager, false);
                var enumModel = new ComboBox { SelectedValuePath = "Key", DisplayMemberPath = "Value", DataContext = configItem };
                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay };

                enumModel.ItemsSource = enumSource.Values;
                enumModel.SetBinding(Selector.SelectedValueProperty, b);

                return enumModel;
            }
            
            if (configItem.ConfigValueType == typeof(OfferTypeUsedInFilling).FullName)
            {
                var enumSource = new LocalizedEnumSource<OfferTypeUsedInFilling>(Application.Current.Resources["LanguageManager"] as LanguageManager, false);
                var enumModel = new ComboBox { SelectedValuePath = "Key", DisplayMemberPath = "Value", DataContext = configItem };
                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay };

                enumModel.ItemsSource = enumSource.Values;
                enumModel.SetBinding(Selector.SelectedValueProperty, b);

                return enumModel;
            }

            if (configItem.ConfigValueType == typeof(VatRateTypes).FullName)
            {
                var enumSource = new LocalizedEnumSource<VatRateTypes>(Application.Current.Resources["LanguageManager"] as LanguageManager, false);
                var enumModel = new ComboBox { SelectedValuePath = "Key", DisplayMemberPath = "Value", DataContext = configItem };
                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay };

                enumModel.ItemsSource = enumSource.Values;
                enumModel.SetBinding(Selector.SelectedValueProperty, b);

                return enumModel;
            }


            if (configItem.ConfigValueType == typeof(DateTime).FullName)
            {
                // Unlike the other branches, this one sets no DataContext, so "SimpleValue"
                // resolves against whatever DataContext the picker inherits.
                var datepicker = new DatePicker();

                b = new Binding("SimpleValue") { Mode = BindingMode.TwoWay };
                datepicker.SetBinding(DatePicker.SelectedDateProperty, b);

                return datepicker;
            }
            else
            {
                // Fallback for every other type name. It matches the string editor except that it
                // does not accept Enter as a newline.
                var tb = new TextBox {
                                         DataContext = configItem,
                                         MinWidth = 150
                                     };

                b = new Binding { Path = new PropertyPath("SimpleValue"), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                tb.SetBinding(TextBox.TextProperty, b);

                return tb;            
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    class ActiveToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not an OfferActiveTypes, including null, is treated as Unknown and
            // gets the unknown image.
            var codeValue = value is OfferActiveTypes ? (OfferActiveTypes)value : OfferActiveTypes.Unknown;

            // FindResource throws if the image key is absent from application resources.
            if (codeValue == OfferActiveTypes.Active) return Application.Current.FindResource("OkImage");
            if (codeValue == OfferActiveTypes.Inactive) return Application.Current.FindResource("NotImage");
            return Application.Current.FindResource("UnknownImage");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        
        }
    }
   
    /// <summary>
    /// Value flow: a bool becomes the localized Yes or No. Null and non-enum values pass through
    /// unchanged, as do enum values with no named member or no LocalizedDescriptionAttribute. Only
    /// an enum field that carries the attribute is replaced by its resource text.
    /// </summary>
    public class EnumValueToLocalizedDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // jesli jeast Boolean - zwroc odpowiednie przetlumaczone Tak/Nie
            if (value is bool) return (bool)value ? SharedStrings.Yes : SharedStrings.No;

            // Sprawdzamy czy mamy enuma.
            if (value == null || !value.GetType().IsEnum) return value;

            Type type = value.GetType();

            // gdy enum nieokreslony
            string name = Enum.GetName(type, value);
            // GetName returns null for a value with no matching member, for example an int 99 cast
            // to the enum, so that value is returned as is.
            if (name == null) return value;

            FieldInfo fieldInfo = type.GetField(name);

            // gdy nie znaleziono atrybutu
            var attributes = fieldInfo.GetCustomAttributes(typeof(LocalizedDescriptionAttribute), false).OfType<LocalizedDescriptionAttribute>();
            var descriptionAttribute = attributes.FirstOrDefault();
            if (descriptionAttribute == null) return value;

            // zwracamy opis ze zrodla z odpowiedniego jezyka
            string text = GetResourceString(descriptionAttribute);
            return text;
        }

        private static string GetResourceString(LocalizedDescriptionAttribute localizedDescriptionAttribute)
        {
            // A ResourceManager is created on every call from the attribute's ResourceType. The
            // lookup uses the thread's CurrentUICulture, not the converter's culture argument, and
            // GetString yields null for a missing key.
            var manager = new ResourceManager(localizedDescriptionAttribute.ResourceType);

            string result = manager.GetString(localizedDescriptionAttribute.Key, Thread.CurrentThread.CurrentUICulture);

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("Converter doesn't support back conversion.");
        }
    }

    /// <summary>
    /// Zero maps to false and any other number to true; IsReversed inverts that, so 3 gives true,
    /// or false when reversed.
    /// </summary>
    public sealed class NumberToBooleanConverter : IValueConverter
    {
        public bool IsReversed { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var number = System.Convert.ToDouble(value);
            var result = number == 0 ? false : true;

            if (IsReversed)
            {
                result = !result;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class StringToDecimalConverter : IValueConverter
    {
        public bool WithFormat { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With WithFormat set, N2 formats with group separators and two decimals in the
            // current culture, so 1234.5 shows as "1,234.50" under an English culture. A null
            // value gives an empty string.
            return string.Format(WithFormat ? "{0:N2}" : "{0}", value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            decimal val;
            // TryParse uses the current culture. Empty, null or unparsable text yields 0m rather
            // than a binding error, and a non-string value fails the cast.
            if (decimal.TryParse((string)value, out val))
                return val;
            return 0m;
        }
    }
}
