/*
 * Describes one column of an imported table: its 1-based position and the data type chosen for it.
 * Each setter raises a change notification only when the value really changes, and a localized
 * list of data types is offered to pick from.
 */
using System.Windows;
using CalteNix.Addax.AccessRights;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Tools;
using CalteNix.Addax.Users;

namespace CalteNix.Addax.Documents.Import
{
    public class ColumnDataType : NotifyObjectBase
    {
        public const string ColumnNumberProperty = "ColumnNumber";

        private int columnNumber;

        public virtual int ColumnNumber
        {
            get { return columnNumber; }

            set
            {
                // Returning early on an equal value keeps PropertyChanged listeners, such as the
                // preview refresh hooked up during import, from running for no change.
                if (value == columnNumber)
                {
                    return;
                }

                columnNumber = value;
                RaisePropertyChanged(ColumnNumberProperty);
            }
        }

        public LocalizedEnumSource<DocumentPositionDataType> AvailableDataTypes
        {
            get
            {
                // A new source is built on every read from the LanguageManager in application
                // resources; the as cast gives null if that entry is absent or of another type.
                return new LocalizedEnumSource<DocumentPositionDataType>(
                    Application.Current.Resources["LanguageManager"] as LanguageManager, false);
            }
        }

        public const string DataTypeProperty = "DataType";

        private DocumentPositionDataType dataType;

        public virtual DocumentPositionDataType DataType
        {
            get { return dataType; }

            set
            {
                if (value == dataType)
                    return;
                dataType = value;
                RaisePropertyChanged(DataTypeProperty);
            }
        }
    }
}
