using System.Windows;
using CameraView.LoginPageBehaviours;
using CydaTra;

namespace CameraView
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // запрос configex не передаёт организацию серверу, поэтому её поле на странице входа скрыто
            PlatformDependentCreator.Instance.RegisterInterfaceRealization(typeof(LoginPageOrganizationBehaviour), typeof(OrganizationCollapsedBehaviour));
            // Registered before MainPage is created, so whatever it resolves from the start
            // already gets the collapsed realization.
            RootVisual = new MainPage();
        }
    }
}
