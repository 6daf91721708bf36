using System;
using System.Collections.Generic;
using CalteNix.Addax.Configuration;
using CalteNix.Addax.Controls;
using CalteNix.Addax.Entities;
using CalteNix.Addax.Factories;
using CalteNix.Addax.Helpers;

namespace CalteNix.Addax.Documents.Views.ViewModels
{
    /// <summary>
    /// Exposes the document type names by their numeric identifiers.
    /// </summary>
    public class DocumentTypeChooserViewModel : NotifyObjectBase
    {
        public const String DocumentTypesProperty = "DocumentTypes";

        public virtual Dictionary<int, string> DocumentTypes
        {
            get
            {
                // A new dictionary is built on every read.
                return DocumentHelpers.GetAllDocumentNames();
            }
        }
    }
}
