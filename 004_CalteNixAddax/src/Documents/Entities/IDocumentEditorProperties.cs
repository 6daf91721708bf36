using CalteNix.Addax.Documents.Views;

namespace CalteNix.Addax.Documents.Entities
{
	/// <summary>
	/// Describes common things for document editors objects.
	/// </summary>
    public interface IDocumentEditorProperties
    { 
		/// <summary>
		/// Occurs after some changes has been made. Let say that you have changed some values in your document editor.
		/// </summary>
		/// <param name="documentEditorView">Editor with its previous state.</param>
        void ChangeProperties(DocumentEditorView documentEditorView);
		
		/// <summary>
		/// Occurs before document editor control initialization. It Allows modifying default settings for editor.
		/// </summary>
		/// <param name="documentEditorView">The document editor view.</param>
        void ChangeInitialProperties(DocumentEditorView documentEditorView);
		
		/// <summary>
		/// Shows how many counters has been used for current editor. It is a certain counter number. You should
		/// deliver it to printer in cases like fax or email printout.	
		/// </summary>
		/// <value>Number of current used counter.</value>
		int HandledCounterNumber{ get; }
    }
}
