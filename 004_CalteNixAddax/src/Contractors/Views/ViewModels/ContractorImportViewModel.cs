/*
 * Maps columns of an imported DataTable onto Contractor fields and saves the resulting contractors
 * through IContractorService. For each field the user types a semicolon-separated list of 1-based
 * column numbers. CreateContractor turns a row into a Contractor by parsing each list with
 * GetColumnstFromInput and joining the cell values with GetValueFromRow. PreviewCommand shows one
 * parsed row in an editor window. PerformImport first parses every row as a dry run, then saves,
 * replacing or skipping contractors whose NIP already exists. _currentlyParsedRow is shared state
 * that both commands reset and advance so messages can name the row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using log4net;
using Microsoft.Expression.Interactivity.Core;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Enumerations;
using CalteNix.Addax.Helpers;
using CalteNix.Addax.InterfaceTools;
using CalteNix.Addax.Service;
using Addax = CalteNix.Addax;

namespace CalteNix.Addax.Contractors.Views.ViewModels
{
    public class ContractorImportViewModel : EntityViewModel<Contractor>
    {
        /// <summary>
        /// Each constant equals its property's name and is the argument passed to
        /// RaisePropertyChanged by that property's setter.
        /// </summary>
        public const string CityColumnsProperty = "CityColumns";
        public const string ContactCityColumnsProperty = "ContactCityColumns";
        public const string ContactPostCodeColumnsProperty = "ContactPostCodeColumns";
        public const string ContactStreetColumnsProperty = "ContactStreetColumns";
        public const string CountryColumnsProperty = "CountryColumns";
        public const string DiscountColumnsProperty = "DiscountColumns";
        public const string EmailColumnsProperty = "EmailColumns";
        public const string ImportedDataProperty = "ImportedData";
        public const string NameColumnsProperty = "NameColumns";
        public const string NipColumnsProperty = "NipColumns";
        public const string PostCodeColumnsProperty = "PostCodeColumns";
        public const string RegonNumberColumnsProperty = "RegonNumberColumns";
        public const string StreetColumnsProperty = "StreetColumns";
        public const string Telephone1ColumnsProperty = "Telephone1Columns";
        public const string Telephone2ColumnsProperty = "Telephone2Columns";
        public const string SkipRowProperty = "SkipRow";
        public const string ContractorTypeProperty = "ContractorType";
        public const string ContactPersonNameColumnsProperty = "ContactPersonNameColumns";
        public const string RemarksColumnsProperty = "RemarksColumns";

        /// <summary>
        /// Records the exceptions caught in CreateContractor before the user is shown the
        /// field-specific message.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(ContractorImportViewModel));
        
        /// <summary>
        /// Each *Columns string holds one field's mapping, such as "3;4", which means columns 3 and
        /// 4 joined by a space. Null or empty means the field is left as an empty string.
        /// </summary>
        private string _cityColumns;
        private string _contactCityColumns;
        private string _contactPostCodeColumns;
        private string _contactStreetColumns;
        private string _countryColumns;
        private string _discountColumns;
        private string _emailColumns;
        private DataTable _importedData;
        private string _nameColumns;
        private string _nipColumns;
        private string _postCodeColumns;
        private string _regonNumberColumns;
        private string _streetColumns;
        private string _telephone1Columns;
        private string _telephone2Columns;
        private string _contactPersonNameColumns;
        
        private readonly IContractorService _contractorService;
        /// <summary>
        /// Called once per preview, so each preview gets a fresh editor window.
        /// </summary>
        private readonly Func<ContractorEditorView> _createClientEditorView;
        private bool _skipRow;
        /// <summary>
        /// Row number as the user sees it: 1-based and counting a skipped header row. With SkipRow
        /// on, the first data row (table index 1) is reported as row 2.
        /// </summary>
        private int _currentlyParsedRow;
        private ContractorTypes _contractorType;
        private string _remarksColumns;

        public ContractorImportViewModel(IContractorService contractorService,
            Func<ContractorEditorView> createClientEditorView)
        {
            _contractorService = contractorService;
            _createClientEditorView = createClientEditorView;
            // New imports default to the Klient type and assume the first row is a header.
            ContractorType = ContractorTypes.Klient;
            SkipRow = true;
        }

        /// <summary>
        /// A new ActionCommand is built on every read of the property; both commands hold no state
        /// of their own.
        /// </summary>
        public ICommand PerformImport { get { return new ActionCommand(PerformImportAction); } }
        public ICommand PreviewCommand { get { return new ActionCommand(PreviewCommandAction); } }

        /// <summary>
        /// Parses only the first data row to let the user check the column mapping before
        /// importing.
        /// </summary>
        private void PreviewCommandAction()
        {
            DataRow previewRow = ImportedData.Rows[0];
            _currentlyParsedRow = 1;
            // When SkipRow is set, the header at index 0 is passed over, so the preview uses index
            // 1 and reports row 2.
            if (SkipRow)
            {
                previewRow = ImportedData.Rows[1];
                _currentlyParsedRow++;
            }
            Contractor inport = CreateContractor(previewRow);
            // CreateContractor has already shown its message when it returns null, so there is
            // nothing more to do.
            if (inport == null) return;
            // The parsed contractor goes to a new editor with InEditMode false. The editor
            // registers its Save button with InEditMode and a BoolToVisibilityConverter.
            var editorView = _createClientEditorView();
            ((ContractorEditorViewModel)editorView.DataContext).SetEntityForEdit(inport);
            ((ContractorEditorViewModel)editorView.DataContext).InEditMode = false;
            editorView.ShowDialog();
        }

        /// <summary>
        /// Runs in two passes over the same rows. The dry run parses every row and stops at the
        /// first one CreateContractor rejects, so nothing is saved. The second pass saves each row
        /// or resolves a NIP conflict with the user, then shows a save status and closes the window
        /// through CloseAction.
        /// </summary>
        private void PerformImportAction()
        {
            var rows = ImportedData.Rows.GetEnumerator();
            _currentlyParsedRow = 1;
            if (SkipRow)
            {
                // Moves past the header row, keeping the counter in step with the row the user
                // sees.
                rows.MoveNext();
                _currentlyParsedRow++;
            }

            //dry run
            while (rows.MoveNext())
            {
                var testImport = CreateContractor((DataRow)rows.Current);
                // One bad row aborts the whole import here, before any contractor is written.
                if (testImport == null) return;
                _currentlyParsedRow++;
            }
            
            // The first enumerator is exhausted, so a fresh one and a reset counter are needed for
            // the saving pass.
            rows = ImportedData.Rows.GetEnumerator();
            _currentlyParsedRow = 1;

            if (SkipRow)
            {
                rows.MoveNext();
                _currentlyParsedRow++;
            }
            while (rows.MoveNext())
            {
                var import = CreateContractor((DataRow)rows.Current);
                // Only contractors with a non-empty NIP are checked for duplicates; rows without
                // one are always saved as new.
                var existingContractor = string.IsNullOrEmpty(import.Nip) ? null : _contractorService.GetActiveContractorByNip(import.Nip);
                if (existingContractor != null)
                {
                    // A row matching the stored contractor by BusinessEquals is skipped without
                    // asking.
                    if (import.BusinessEquals(existingContractor))
                    {
                        _currentlyParsedRow++;
                        continue;
                    }
                    // For a differing contractor, the user is asked whether to replace it.
                    // Declining leaves the stored record untouched and moves on.
                    if (!InteractionHelper.ShowConfirmationQuestion(string.Format("Kontrahent o numerze NIP: {0} już istnieje w bazie. Czy należy go zastąpić?", import.Nip), InteractionHelper.ConfirmationType.Custom))
                    {
                        _currentlyParsedRow++;
                        continue;
                    }
                    // Replacing does not delete the old record: it is switched to Archiwalny and
                    // saved together with the new one in a single SaveUpdateContractors call.
                    existingContractor.ContractorType = ContractorTypes.Archiwalny;

                    _contractorService.SaveUpdateContractors(import, existingContractor);

                    // Listeners get an add for the new contractor and an edit for the archived
                    // one, so open lists can refresh both.
                    UpdatesNotifier.PublishAdd(import);
                    UpdatesNotifier.PublishEdit(existingContractor);
                }
                else
                {
                    _contractorService.SaveContractor(import);
                    UpdatesNotifier.PublishAdd(import);
                }
                // Every branch advances the counter, so later messages still name the correct row.
                _currentlyParsedRow++;
            }

            InteractionHelper.ShowStatusWindow(DisplayingWindow, InteractionHelper.ConfirmationType.Save);
            CloseAction();
        }

        /// <summary>
        /// Builds a Contractor from one row, or returns null after showing a message. The
        /// errorMessage variable is set just before each field is read, so a FormatException from a
        /// bad mapping or an IndexOutOfRangeException from a missing column reports the field being
        /// read. For example, NIP mapped to "x" fails in int.Parse and reports the NIP field with
        /// the current row.
        /// </summary>
        private Contractor CreateContractor(DataRow row)
        {
            string errorMessage = "";
            Contractor import = new Contractor();
            try
            {
                errorMessage = "Niepoprawna wartość w polu Nazwa";
                import.Name = GetValueFromRow(row, GetColumnstFromInput(NameColumns));
                // After reading, dashes are stripped from the NIP, so "12-34" is stored as "1234".
                // This stripped value is the one used for duplicate lookup.
                errorMessage = string.Format("Niepoprawna wartość w polu NIP wiersz {0}", _currentlyParsedRow);
                import.Nip = GetValueFromRow(row, GetColumnstFromInput(NipColumns));
                import.Nip = import.Nip.Replace("-", "");
                errorMessage = string.Format("Niepoprawna wartość w polu REGON wiersz {0}", _currentlyParsedRow);
                import.RegonNumber = GetValueFromRow(row, GetColumnstFromInput(RegonNumberColumns));
                errorMessage = string.Format("Niepoprawna wartość w polu Miasto wiersz {0}", _currentlyParsedRow);
                import.City = GetValueFromRow(row, GetColumnstFromInput(CityColumns));
                errorMessage = string.Format("Niepoprawna wartość w polu Ulica wiersz {0}", _currentlyParsedRow);
                import.Street = GetValueFromRow(row, GetColumnstFromInput(StreetColumns));
                errorMessage = string.Format("Niepoprawna wartość w polu Kod pocztowy wiersz {0}", _currentlyParsedRow);
                import.PostCode = GetValueFromRow(row, GetColumnstFromInput(PostCodeColumns));
                // Post codes longer than 10 characters are rejected with a warning instead of an
                // exception; the contact post code below follows the same rule.
                if (import.PostCode.Length > 10)
                {
                    InteractionHelper.ShowWarningMessage(string.Format("Kod pocztowy musi mieć długość mniejszą od 11. Wiersz {0}", _currentlyParsedRow));
                    return null;
                }
                errorMessage = string.Format("Niepoprawna wartość w polu Kraj wiersz {0}", _currentlyParsedRow);
                import.Country = GetValueFromRow(row, GetColumnstFromInput(CountryColumns));
                errorMessage = string.Format("Niepoprawna wartość w polu Rabat wiersz {0}", _currentlyParsedRow);
                // An empty discount cell leaves the discount at 0. Text that is not a whole number
                // within short's range fails TryParse and rejects the row.
                var discount = (short)0;
                string discountText = GetValueFromRow(row, GetColumnstFromInput(DiscountColumns));
                if (!string.IsNullOrEmpty(discountText) && !short.TryParse(discountText, out discount))

                {
                    InteractionHelper.ShowErrorMessage(string.Format("W kolumnie przypisanej do pola rabat muszą znajdować się liczby całkowite dodatnie. Wiersz {0}", _currentlyParsedRow));
                    return null;
                }
                import.Discount = discount;
                errorMessage = string.Format("Niepoprawna wartość w polu Miasto kontaktowe wiersz {0}", _currentlyParsedRow);
                import.ContactCity = GetValueFromRow(row, GetColumnstFromInput(ContactCityColumns));
                errorMessage = string.Format("Niepoprawna wartość w polu Ulica kontaktowa wiersz {0}", _currentlyParsedRow);
                import.ContactStreet = GetValueFromRow(row, GetColumnstFromInput(ContactStreetColumns));
                errorMessage = string.Format("Niepoprawna wartość w polu Kod pocztowy kontaktowy wiersz {0}", _currentlyParsedRow);
                import.ContactPostCode = GetValueFromRow(row, GetColumnstFromInput(ContactPostCodeColumns));
                if (import.ContactPostCode.Length > 10)
                {
                    InteractionHelper.ShowWarningMessage(string.Format("Kontaktowy kod pocztowy musi mieć długość mniejszą od 11. Wiersz {0}", _currentlyParsedRow));
                    return null;
                }
                errorMessage = string.Format("Niepoprawna wartość w polu Telefon1 wiersz {0}", _currentlyParsedRow);
                import.Telephone1 = GetValueFromRow(row, GetColumnstFromInput(Telephone1Columns));
                errorMessage = string.Format("Niepoprawna wartość w polu Telefon2 wiersz {0}", _currentlyParsedRow);
                import.Telephone2 = GetValueFromRow(row, GetColumnstFromInput(Telephone2Columns));
                errorMessage = string.Format("Niepoprawna wartość w polu E-mail wiersz {0}", _currentlyParsedRow);
                import.Email = GetValueFromRow(row, GetColumnstFromInput(EmailColumns));
                errorMessage = string.Format("Niepoprawna wartość w polu Osoba kontaktowa wiersz {0}", _currentlyParsedRow);
                import.ContactPersonName = GetValueFromRow(row, GetColumnstFromInput(ContactPersonNameColumns));
                errorMessage = string.Format("Niepoprawna wartość w polu Uwagi kontrahenta wiersz {0}", _currentlyParsedRow);
                import.Remarks = GetValueFromRow(row, GetColumnstFromInput(RemarksColumns));
                import.ContractorType = ContractorType;
            }
            catch (FormatException exception)
            {
                // Both handlers log the exception and show the message for the field being read,
                // returning null so callers stop.
                Log.Error(exception);
                InteractionHelper.ShowErrorMessage(errorMessage);
                return null;
            }
            catch (IndexOutOfRangeException exception)
            {
                Log.Error(exception);
                InteractionHelper.ShowErrorMessage(errorMessage);
                return null;
            }
            return import;
        }

        /// <summary>
        /// Joins the cells at the given 1-based column numbers with single spaces, in the order
        /// listed. For columns [3, 4] with cells "Main" and "5", the result is "Main 5". An empty
        /// list yields "".
        /// </summary>
        public string GetValueFromRow(DataRow row, List<int> columns)
        {
            var builder = new System.Text.StringBuilder();

            if (columns.Count == 0)
                return "";
            for (int i = 0; i < columns.Count; i++)
            {
                if (i > 0) builder.Append(" ");
                // User column numbers are 1-based, so column 1 reads index 0. A number of 0 or
                // beyond the row's width throws IndexOutOfRangeException, which CreateContractor
                // catches.
                int columnNumber = columns[i] - 1;
                builder.Append(row[columnNumber]);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Parses a mapping such as " 3 ; 4 " into [3, 4]. Null or empty text gives an empty list,
        /// which GetValueFromRow turns into an empty value.
        /// </summary>
        private List<int> GetColumnstFromInput(string text)
        {
            if (string.IsNullOrEmpty(text)) return new List<int>();
            // All whitespace is removed first, so spaces around numbers or separators do not reach
            // int.Parse.
            text = System.Text.RegularExpressions.Regex.Replace(text, @"\s+", "");
            string[] splited = text.Split(';');
            // A non-numeric part, including the empty part left by a trailing ';', throws
            // FormatException here.
            return splited.Select(int.Parse).ToList();
        }

        public virtual string CityColumns
        {
            get
            {
                return _cityColumns;
            }
            set
            {
                // Each mapping setter ignores an unchanged value, so no redundant change
                // notification is raised.
                if (value == _cityColumns) return;
                _cityColumns = value;
                RaisePropertyChanged(CityColumnsProperty);
            }
        }
        /// <summary>
        /// A new LocalizedEnumSource is built on every read, from the "LanguageManager" application
        /// resource, with ContractorTypes.All passed as the excluded set.
        /// </summary>
        public LocalizedEnumSource<ContractorTypes> ContractorComboTypes
        {
            get
            {
                return new LocalizedEnumSource<ContractorTypes>(Application.Current.Resources["LanguageManager"] as Addax.Tools.LanguageManager,
                         new[] { ContractorTypes.All });
            }
        }
        public virtual ContractorTypes ContractorType
        {
            get
            {
                return _contractorType;
            }
            set
            {
                // Unlike the mapping setters, this raises a notification even when the value is
                // unchanged.
                _contractorType = value;
                RaisePropertyChanged(ContractorTypeProperty);
            }
        }
        public virtual string ContactCityColumns
        {
            get
            {
                return _contactCityColumns;
            }
            set
            {
                if (value == _contactCityColumns) return;
                _contactCityColumns = value;
                RaisePropertyChanged(ContactCityColumnsProperty);
            }
        }
        /// <summary>
        /// When true, both commands treat table index 0 as a header and skip it.
        /// </summary>
        public virtual bool SkipRow
        {
            get
            {
                return _skipRow;
            }
            set
            {
                if (value == _skipRow) return;
                _skipRow = value;
                RaisePropertyChanged(SkipRowProperty);
            }
        }
        public virtual string ContactPostCodeColumns
        {
            get
            {
                return _contactPostCodeColumns;
            }
            set
            {
                if (value == _contactPostCodeColumns) return;
                _contactPostCodeColumns = value;
                RaisePropertyChanged(ContactPostCodeColumnsProperty);
            }
        }

        public virtual string ContactStreetColumns
        {
            get
            {
                return _contactStreetColumns;
            }
            set
            {
                if (value == _contactStreetColumns) return;
                _contactStreetColumns = value;
                RaisePropertyChanged(ContactStreetColumnsProperty);
            }
        }

        public virtual string CountryColumns
        {
            get
            {
                return _countryColumns;
            }
            set
            {
                if (value == _countryColumns) return;
                _countryColumns = value;
                RaisePropertyChanged(CountryColumnsProperty);
            }
        }

        public virtual string ContactPersonNameColumns
        {
            get
            {
                return _contactPersonNameColumns;
            }
            set
            {
                if (value == _contactPersonNameColumns) return;
                _contactPersonNameColumns = value;
                RaisePropertyChanged(ContactPersonNameColumnsProperty);
            }
        }

        public virtual string DiscountColumns
        {
            get
            {
                return _discountColumns;
            }
            set
            {
                if (value == _discountColumns) return;
                _discountColumns = value;
                RaisePropertyChanged(DiscountColumnsProperty);
            }
        }

        public virtual string EmailColumns
        {
            get
            {
                return _emailColumns;
            }
            set
            {
                if (value == _emailColumns) return;
                _emailColumns = value;
                RaisePropertyChanged(EmailColumnsProperty);
            }
        }

        /// <summary>
        /// Setting the data also resets five mappings to a default layout; the other mappings keep
        /// their current values.
        /// </summary>
        public DataTable ImportedData
        {
            get
            {
                return _importedData;
            }
            set
            {
                _importedData = value;
                // Defaults: name in column 1, NIP in column 2, street from columns 3 and 4 joined,
                // post code in column 5, city in column 6.
                NameColumns = "1";
                NipColumns = "2";
                StreetColumns = "3;4";
                PostCodeColumns = "5";
                CityColumns = "6";
                RaisePropertyChanged(ImportedDataProperty);
            }
        }

        public virtual string NameColumns
        {
            get
            {
                return _nameColumns;
            }
            set
            {
                if (value == _nameColumns) return;
                _nameColumns = value;
                RaisePropertyChanged(NameColumnsProperty);
            }
        }
        public virtual string RemarksColumns
        {
            get
            {
                return _remarksColumns;
            }
            set
            {
                if (value == _remarksColumns) return;
                _remarksColumns = value;
                RaisePropertyChanged(RemarksColumnsProperty);
            }
        }
        public virtual string NipColumns
        {
            get
            {
                return _nipColumns;
            }
            set
            {
                if (value == _nipColumns) return;
                _nipColumns = value;
                RaisePropertyChanged(NipColumnsProperty);
            }
        }

        public virtual string PostCodeColumns
        {
            get
            {
                return _postCodeColumns;
            }
            set
            {
                if (value == _postCodeColumns) return;
                _postCodeColumns = value;
                RaisePropertyChanged(PostCodeColumnsProperty);
            }
        }

        public virtual string RegonNumberColumns
        {
            get
            {
                return _regonNumberColumns;
            }
            set
            {
                if (value == _regonNumberColumns) return;
                _regonNumberColumns = value;
                RaisePropertyChanged(RegonNumberColumnsProperty);
            }
        }

        public virtual string StreetColumns
        {
            get
            {
                return _streetColumns;
            }
            set
            {
                if (value == _streetColumns) return;
                _streetColumns = value;
                RaisePropertyChanged(StreetColumnsProperty);
            }
        }

        public virtual string Telephone1Columns
        {
            get
            {
                return _telephone1Columns;
            }
            set
            {
                if (value == _telephone1Columns) return;
                _telephone1Columns = value;
                RaisePropertyChanged(Telephone1ColumnsProperty);
            }
        }

        public virtual string Telephone2Columns
        {
            get
            {
                return _telephone2Columns;
            }
            set
            {
                if (value == _telephone2Columns) return;
                _telephone2Columns = value;
                RaisePropertyChanged(Telephone2ColumnsProperty);
            }
        }
    }
}
