/*
 * Selects all text of a non-read-only TextBox when it gets keyboard focus and again when it loses
 * mouse capture, so a click that would place the caret still leaves the whole text selected.
 */
namespace CalteNix.Addax.Views.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;

    public class SelectTextOnFocusBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            AssociatedObject.GotFocus += SelectAllText;
            AssociatedObject.LostMouseCapture += SelectAllText2;
        }

        public void SelectAllText(object sender, EventArgs args)
        {
            var textBox = sender as TextBox;
            // Read-only boxes, and senders that are not a TextBox, are left as they are.
            if (textBox == null || textBox.IsReadOnly)
                return;

            textBox.SelectAll();
        }
        public void SelectAllText2(object sender, EventArgs args)
        {
            var textBox = sender as TextBox;
            if (textBox == null || textBox.IsReadOnly)
                return;

            textBox.SelectAll();
        }

    }
}
