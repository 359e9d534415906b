/*
 * Two button handlers let the user record a new video or pick an existing one through the
 * CrossMedia plugin, and show the resulting file path in an alert. Each checks the plugin's
 * support flags first, alerting and returning when unsupported. A null file ends the handler
 * silently, and any exception is written in full into lblMessage.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminVideoPage : ContentPage
    {
        public AdminVideoPage()
        {
            InitializeComponent();
        }

        async void takeVideoClicked(object sender, EventArgs e)
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakeVideoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera avaialble.", "OK");
                    return;
                }

                // The name and directory are passed to the plugin as storage options for the
                // recording.
                var file = await CrossMedia.Current.TakeVideoAsync(new Plugin.Media.Abstractions.StoreVideoOptions
                {
                    Name = "video.mp4",
                    Directory = "DefaultVideos",
                });
                if (file == null)
                    return;

                await DisplayAlert("Video Recorded", "Location: " + file.Path, "OK");

                // Disposed only after its path has been shown.
                file.Dispose();
            }
            catch (Exception ex)
            {
                // ToString includes the exception type and stack trace, not just the message.
                lblMessage.Text = ex.ToString();
            }
        }
        async void pickVideoClicked(object sender, EventArgs e)
        {
            try
            {
                if (!CrossMedia.Current.IsPickVideoSupported)
                {
                    await DisplayAlert("Videos Not Supported", ":( Permission not granted to videos.", "OK");
                    return;
                }
                var file = await CrossMedia.Current.PickVideoAsync();

                if (file == null)
                    return;

                await DisplayAlert("Video Selected", "Location: " + file.Path, "OK");
                file.Dispose();
            }
            catch (Exception ex)
            {
                lblMessage.Text = ex.ToString();
            }

        }
    }
   
    
}
