/*
 * Two behaviours set their attached element's visibility once, on attach: one shows the element
 * and the other collapses it.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace CameraView.LoginPageBehaviours
{
    public abstract class LoginPageOrganizationBehaviour : Behavior<FrameworkElement>
    {

    }

    public class OrganizationVisibleBehaviour : LoginPageOrganizationBehaviour
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // Detaching does not restore the earlier visibility.
            AssociatedObject.Visibility = Visibility.Visible;
        }
    }

    public class OrganizationCollapsedBehaviour : LoginPageOrganizationBehaviour
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Visibility = Visibility.Collapsed;
        }
    }
}
