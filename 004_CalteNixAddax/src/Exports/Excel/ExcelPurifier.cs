using System.Text.RegularExpressions;

namespace CalteNix.Addax.Exports.Excel
{
    public class ExcelPurifier
    {
        #region Constants

        private const int SheetNameMaxLength = 31;
        private const string DefaultSheetName = "Sheet1";
        private const string SheetNameInvalidCharsRegexp = @"[\[\]\\/\?:\*]";

        #endregion

        #region Public methods

        /// <summary>
        /// Funkcja czyści podaną nazwę arkusza z niedozwolonych znaków oraz ewentualnie skraca jego długość limitu.
        /// Jeżeli wprowadzona zostanie pusta nazwa, zostanie zwrócona domyślna nazwa arkusza - "Sheet1".
        /// </summary>
        /// <param name="requestedName">Preferowana nazwa arkusza</param>
        /// <returns>Nazwa arkusza w formacie przyjaznym dla Excelowej metody Workbook.Sheets.Add()</returns>
        public string CreateSheetName(string requestedName)
        {
            // Null or empty falls back to "Sheet1". Otherwise the characters [ ] \ / ? : * are
            // removed and the result is cut to 31 characters, so a 40-character title keeps its
            // first 31.
            if (string.IsNullOrEmpty(requestedName))
            {
                return DefaultSheetName;
            }

            var sheetNameWithoutCharacters = Regex.Replace(requestedName, SheetNameInvalidCharsRegexp, "");
            return sheetNameWithoutCharacters.Length > SheetNameMaxLength ? sheetNameWithoutCharacters.Substring(0, SheetNameMaxLength) : sheetNameWithoutCharacters;
        }

        #endregion
    }
}
