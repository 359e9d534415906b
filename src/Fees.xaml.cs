/*
 * Code-behind page that only builds its XAML-defined layout in the constructor; it holds no fee
 * logic or state here.
 */
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Color = System.Drawing.Color;
using System.Net.Http.Headers;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fees : ContentPage
    {

        public Fees()
        {

            InitializeComponent();


        }
    }
}
