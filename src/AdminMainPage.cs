/*
 * Builds an admin master-detail shell labelled with the given name, opening on the admin home
 * page.
 */
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    public partial class AdminMainPage : MasterDetailPage
    {
        public AdminMainPage(string name)
        {
            InitializeComponent();
            lblName.Text = name;
            // Wrapping in a NavigationPage gives the detail area a stack for pushing further
            // pages.
            Detail = new NavigationPage(new AdminHomePage(name));
            // Starts with the menu pane hidden.
            IsPresented = false;
        }
    }
}
