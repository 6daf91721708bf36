/*
 * Maps column types to style formats registered per type, and converts cell values per DataColumn.
 */
using System;
using System.Data;

namespace CalteNix.Addax.Exports.Helpers
{
    public interface IBrowserCellsFormatter
    {
        string GetColumnStyleFormat(Type columnType);

        object GetCellValue(object cellValue, DataColumn column);

        void RegisterColumnStyleFormat<T>(Func<string> formatProvider);
    }
}
