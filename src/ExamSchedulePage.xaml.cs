/*
 * Code-behind page whose constructor only builds its XAML-defined layout and adds no behavior of
 * its own.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamSchedulePage : ContentPage
    {
        public ExamSchedulePage()
        {
            InitializeComponent();
        }
    }
}
