using System.Windows;
using System.Windows.Interactivity;

namespace CameraView.LoginPageBehavours
{
    public abstract class LoginPageOrganizationBehaviour : Behavior<FrameworkElement>
    {

    }

    public class OrganizationVisibleBehavour : LoginPageOrganizationBehaviour
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Visibility = Visibility.Visible;
        }
    }

    public class OrganizationColapsedBehavour : LoginPageOrganizationBehaviour
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Visibility = Visibility.Collapsed;
        }
    }
}
