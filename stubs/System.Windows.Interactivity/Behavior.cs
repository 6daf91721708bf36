// Stand-in for the Blend SDK's Behavior<T> (System.Windows.Interactivity): holds the object it is
// attached to and calls OnAttached from Attach.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(T associatedObject)
        {
            AssociatedObject = associatedObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }
}
