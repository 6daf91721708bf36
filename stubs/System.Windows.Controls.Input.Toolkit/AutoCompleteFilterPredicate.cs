// Stand-in for the WPF Toolkit's AutoCompleteFilterPredicate<T>: decides whether an item matches
// the text typed into an AutoCompleteBox.
namespace System.Windows.Controls
{
    public delegate bool AutoCompleteFilterPredicate<T>(string search, T item);
}
