/*
 * Admin home screen whose button handlers each push a newly built page onto the navigation stack,
 * while logout closes the modal layer this page was shown in.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminHomePage : ContentPage

    {
        public AdminHomePage(string name)
        {
            // Builds the layout declared in the paired XAML file.
            InitializeComponent();
           
        }

        

        private void StudentList_Clicked(object sender, EventArgs e)
        {
            // PushAsync needs this page to be hosted in a NavigationPage; each tap creates a fresh
            // page instance.
            Navigation.PushAsync(new StudentListPage());
        }

        private void Notice_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new sendnotice());
        }

        private void DirectMessage_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new SendDirectMessage());
        }

        private void GroupMessage_Clicked(object sender, EventArgs e)
        {
            // Unlike the other targets, this page comes from the Droid namespace.
            Navigation.PushAsync(new Droid.SendGroupMessage());
        }

        private void PhotoUpload_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PhotoPage());
           
        }

        private void VideoUpload_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AdminVideoPage());
        }

        private void Logout_Clicked(object sender, EventArgs e)
        {
            // Pops the topmost modal page, returning to whatever screen presented this home page
            // modally.
            Navigation.PopModalAsync();
        }
    }
}
