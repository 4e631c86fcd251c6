// Stand-in for Behavior<T> of the Blend SDK's System.Windows.Interactivity, which no registry serves
// for Silverlight. Only what CameraView calls: Attach hands the element to the behaviour and calls OnAttached.
namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }
}
