using Xamarin.Forms;

namespace MySchoolApp
{
    public partial class App : Application
    {

        public App()
        {
            InitializeComponent();

            // The app always starts on the login page, set as the root page without navigation
            // wrapping.
            MainPage = new LoginPage();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
