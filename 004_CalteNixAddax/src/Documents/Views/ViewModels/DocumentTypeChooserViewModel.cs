/*
 * Holds a map of integer keys to document names, filled once per instance from
 * DocumentHelpers.GetAllDocumentNames and exposed for binding.
 */
using System;
using System.Collections.Generic;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    public class DocumentTypeChooserViewModel : NotifyObjectBase
    {
        public const String DocumentTypesProperty = "DocumentTypes";

        // Built once, so a type removed from it stays removed.
        private readonly Dictionary<int, string> documentTypes = DocumentHelpers.GetAllDocumentNames();

        /// <summary>
        /// Hands out the one shared instance, so changes made through it persist for later readers.
        /// </summary>
        public virtual Dictionary<int, string> DocumentTypes
        {
            get
            {
                return documentTypes;
            }
        }
    }
}
