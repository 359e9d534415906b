/*
 * Lets the user take a photo with the camera or pick one from the device. It then only shows the
 * file's path in an alert and disposes the file, so no image is kept or displayed. Both handlers
 * check the media plugin's capability flags first. They return quietly when the user cancels and a
 * null file comes back, and they write any exception's full text into lblMessage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoPage : ContentPage
    {
        public PhotoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes a photo with the device camera and only reports where it was saved.
        /// </summary>
        async void takePhotoClicked(object sender, EventArgs e)
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await DisplayAlert("No Camera", ":( No camera available.", "OK");
                    return;
                }

                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Name = "photo.jpg",
                    Directory = "DefaultPhotos",
                });
                // A null file means the camera was closed without a shot, so nothing is reported.
                if (file == null)
                    return;

                await DisplayAlert("Photo Taken", "Location: " + file.Path, "OK");

                file.Dispose();
            }
            catch (Exception ex)
            {
                // An async void handler has no caller to pass an exception to, so its whole text,
                // stack trace included, is put on the page.
                lblMessage.Text = ex.ToString();
            }
        }

        async void pickPhotoClicked(object sender, EventArgs e)
        {
            try
            {
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                    return;
                }
                var file = await CrossMedia.Current.PickPhotoAsync();

                if (file == null)
                    return;

                await DisplayAlert("Photo Selected", "Location: " + file.Path, "OK");
                file.Dispose();
            }
            catch (Exception ex)
            {
                lblMessage.Text = ex.ToString();
            }
        }
    }
}
