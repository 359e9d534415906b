using System;
using System.Linq;
using System.Text;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentProfile : ContentPage
    {
        System.Net.Http.HttpClient client;
        string gID = "";
        public StudentProfile(string idNo)
        {
            InitializeComponent();
            gID = idNo;
            string gURL = "http://api.schooldata.example/api/SELLEVOCylenex/GetStudentInformation/" + gID;

            client = new System.Net.Http.HttpClient();
            client.BaseAddress = new Uri(gURL);
            client.MaxResponseContentBufferSize = 256000;

            Get(gURL);
        }

        public async void Get(string uri)
        {
            try
            {
                var response = await client.GetAsync(uri);


                response.EnsureSuccessStatusCode();

                var byteVariable = response.Content.ReadAsByteArrayAsync().Result;

                var strRecords = System.Text.Encoding.UTF8.GetString(byteVariable);

                // The body is expected to be one quoted string: the first character and the last
                // five are dropped before splitting. A body shorter than five characters after
                // this throws, and the outer catch leaves the page blank.
                strRecords = strRecords.Substring(1);
                strRecords = strRecords.Substring(0, strRecords.Length - 5);

                // Fields by index: 0 id, 1 name, 2 class, 3 father, 4 address, 5 telephone, 6
                // mother, 7 birth date. Mother is printed before address, so display order differs
                // from field order.
                string[] lineRecords = strRecords.Split(new[] { "-!!-" }, StringSplitOptions.None);
                string gg = "";
                // A missing field or an unparsable date stops the rows here, but the rows built so
                // far are still rendered with the header.
                try
                {
                    // The id is escaped for the URL path first, then HTML-encoded for the
                    // attribute value.
                    gg += "<tr><td style='text-align:center;'><img style='border-radius:50%;' src='http://school-site.example/students/"+ System.Net.WebUtility.HtmlEncode(Uri.EscapeDataString(lineRecords[0].Trim())) + ".jpg' /></td></tr>";
                    gg += "<tr><td>Id No: " + System.Net.WebUtility.HtmlEncode(lineRecords[0]) + "</td></tr>";
                    gg += "<tr><td>Name: " + System.Net.WebUtility.HtmlEncode(lineRecords[1]) + "</td></tr>";
                    gg += "<tr><td>Class: " + System.Net.WebUtility.HtmlEncode(lineRecords[2]) + "</td></tr>";
                    gg += "<tr><td>Father: " + System.Net.WebUtility.HtmlEncode(lineRecords[3]) + "</td></tr>";
                    gg += "<tr><td>Mother: " + System.Net.WebUtility.HtmlEncode(lineRecords[6]) + "</td></tr>";
                    gg += "<tr><td>Address: " + System.Net.WebUtility.HtmlEncode(lineRecords[4]) + "</td></tr>";
                    // For example, "2010-03-07" becomes "07-Mar-2010"; parsing reads it the same in any
                    // device culture.
                    gg += "<tr><td>Date of Birth: " + DateTime.Parse(lineRecords[7], System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy") + "</td></tr>";

                    lblTelephoneNo.Text = lineRecords[5];
                }
                catch (Exception)
                {

                }

                var htmlSource = new HtmlWebViewSource();
                StringBuilder str = new StringBuilder("");
                str.Append("<html><body style='background-color:white;'><table>");
                str.Append("<table width='100%' height='20%' Border='1px solid white'>");
                str.Append("<tr><td style='background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:5px; padding-bottom:5px;'>" + "Profile" + "</td></tr>");
                
                str.Append(gg);

                str.Append("</table></body></html>");
                htmlSource.Html = str.ToString();
                Browser.Source = htmlSource;
            }
            catch (Exception)
            {
                await DisplayAlert("Student Profile", "Not Available", "OK");
            }
        }




        private void btnCall(object sender, EventArgs e)
        {
            // The label text goes into the tel: URI unchanged, so it dials whatever field 5 held;
            // if it is empty, the URI is just "tel:".
            Device.OpenUri(new Uri(string.Format("tel:{0}", lblTelephoneNo.Text)));
        }
    }
}
