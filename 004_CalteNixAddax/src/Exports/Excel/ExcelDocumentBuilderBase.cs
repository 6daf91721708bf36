/*
 * Template for producing an Excel file as a stream. A subclass writes into a fresh package through
 * CreateDocumentContent, and GetExcelDocumentStream saves that package into memory and returns the
 * stream. Errors in either step are logged and rethrown.
 */
using System;
using System.IO;
using log4net;
using OfficeOpenXml;

namespace CalteNix.Addax.Exports.Excel
{
    public abstract class ExcelDocumentBuilderBase<TSource, TParam>
    {
        #region Protected methods

        protected abstract void CreateDocumentContent(ExcelPackage document, TSource source, TParam parameter);

        #endregion

        #region Public methods

        public virtual Stream GetExcelDocumentStream(TSource source, TParam parameter)
        {
            try
            {
                // The package is disposed when the block ends, after its bytes have been saved
                // into the MemoryStream. The returned stream is not disposed here; it belongs to
                // the caller.
                using (var tempDocument = new ExcelPackage())
                {
                    CreateDocumentContent(tempDocument, source, parameter);
                    var documentStream = new MemoryStream();
                    tempDocument.SaveAs(documentStream);
                    // Rewound so the caller reads the file from its first byte rather than from
                    // the end.
                    documentStream.Position = 0;

                    return documentStream;
                }
            }
            catch (Exception exception)
            {
                logger.Error("Error occured during creation of Excel file", exception);
                // Bare throw keeps the original exception and stack trace.
                throw;
            }
        }

        #endregion

        #region Private fields

        private readonly ILog logger = LogManager.GetLogger(typeof(ExcelDocumentBuilderBase<,>));

        #endregion

        #region Constructors

        /// <summary>
        /// Kept for subclasses, which use it to turn titles into sheet names.
        /// </summary>
        protected ExcelDocumentBuilderBase(ExcelPurifier excelPurifier)
        {
            this.ExcelPurifier = excelPurifier;
        }

        #endregion

        #region Protected properties

        protected ExcelPurifier ExcelPurifier { get; private set; }

        #endregion
    }
}
