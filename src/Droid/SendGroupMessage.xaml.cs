using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendGroupMessage : ContentPage
    {
        public SendGroupMessage()
        {
            // Loads the XAML layout; x:Class must name this exact type.
            InitializeComponent();
        }
    }
}
