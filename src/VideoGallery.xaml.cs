/*
 * Page whose constructor does nothing but load its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VideoGallery : ContentPage
	{
        public VideoGallery ()
		{
			InitializeComponent ();
        }
    }
}
