/*
 * A compiled XAML content page whose constructor only loads its markup, adding no behaviour of its
 * own.
 */
using Android.Content;
using Android.OS;
using Android.Widget;
using Java.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPage : ContentPage
    {
        public VideoPage()
        {
            InitializeComponent();
        }
    }
}
