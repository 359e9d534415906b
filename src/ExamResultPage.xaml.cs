/*
 * Shows only the content built from its XAML; the code adds no behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamResultPage : ContentPage
    {
        public ExamResultPage()
        {
            InitializeComponent();
        }
    }
}
