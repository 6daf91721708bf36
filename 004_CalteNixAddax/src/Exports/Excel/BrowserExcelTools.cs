/*
 * Maps content counts to 1-based worksheet positions for a grid export: row 1 holds column
 * captions, and data starts at row 2, column 1. The last-position helpers return a valid cell even
 * for zero items.
 */
namespace CalteNix.Addax.Exports.Excel
{
    internal static class BrowserExcelTools
    {
        #region Constants

        public const int FirstColumnNumber = 1;

        #endregion

        #region Public methods

        /// <summary>
        /// For n columns the last column is n, e.g. 5 → 5; zero columns still gives 1.
        /// </summary>
        public static int GetLastColumnNumber(int contentColumnsNumber)
        {
            if (contentColumnsNumber == 0)
            {
                return 1;
            }

            return 1 + contentColumnsNumber - 1;
        }

        /// <summary>
        /// Data starts at row 2, so n rows end at row n+1, e.g. 3 → 4; zero rows gives 2.
        /// </summary>
        public static int GetLastRowNumber(int rowsNumber)
        {
            if (rowsNumber == 0)
            {
                return 2;
            }

            return 2 + rowsNumber - 1;
        }

        #endregion

        #region Nested types

        internal static class Header
        {
            #region Constants

            public const int TitleRowNumber = 1;
            public const int DateRowNumber = 2;
            public const int ColumnHeadersRowNumber = 1;

            #endregion
        }

        internal static class Content
        {
            #region Constants

            public const int StartingRowNumber = 2;

            #endregion
        }

        #endregion
    }
}
