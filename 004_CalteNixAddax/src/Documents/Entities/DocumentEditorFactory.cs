/*
 * Creates a document editor view through the injected delegate. It then calls ModifyCurrentView on
 * the view's DocumentEditorViewModel with the given counter number before returning the view, so
 * every returned view has already been set up for that counter.
 */
namespace CalteNix.Addax.Documents.Entities
{
    using System;
    using CalteNix.Addax.Documents.Views;
    using CalteNix.Addax.Documents.Views.ViewModels;

    public class DocumentEditorFactory
    {
        private Func<DocumentEditorView> createDocumentEditorView;

        public DocumentEditorFactory(Func<DocumentEditorView> createDocumentEditorView)
        {
            this.createDocumentEditorView = createDocumentEditorView;
        }

        public DocumentEditorView GetViewForDocument(int counterNumber)
        {
            DocumentEditorView view = createDocumentEditorView();

            ((DocumentEditorViewModel)view.DataContext).ModifyCurrentView(counterNumber, true);

            return view;
        }
    }
}
