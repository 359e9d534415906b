/*
 * Shows one student's profile. The constructor builds an HTTP client for that student's record and
 * starts an asynchronous fetch. The fetch trims the response, splits it on "-!!-" into fields and
 * renders them as HTML rows in a web view. The telephone field goes to a label instead, which the
 * call button dials. Request or trimming failures show an alert, while a bad field only cuts the
 * rows short.
 */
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
            // A response larger than this many bytes makes the request fail, which Get reports as
            // "Not Available".
            client.MaxResponseContentBufferSize = 256000;

            // Get is async void, so the constructor returns before the data arrives and the page
            // first shows empty.
            Get(gURL);
        }

        public async void Get(string uri)
        {
            try
            {
                var response = await client.GetAsync(uri);


                response.EnsureSuccessStatusCode();

                var bytes = response.Content.ReadAsByteArrayAsync().Result;

                var strRecords = System.Text.Encoding.UTF8.GetString(bytes);

                // Drops one leading and five trailing characters, so a 10-character body keeps
                // characters 1 to 4. A body under six characters throws here.
                strRecords = strRecords.Substring(1);
                strRecords = strRecords.Substring(0, strRecords.Length - 5);

                // The code reads indices 0 to 7, with the telephone at 5 and the mother at 6.
                string[] fields = strRecords.Split(new[] { "-!!-" }, StringSplitOptions.None);
                string rows = "";
                // A missing field or unparsable date throws partway, which keeps the rows already
                // added and leaves the telephone label unset.
                try
                {
                    // The ID is URL-escaped for the image path, then HTML-encoded for the
                    // attribute.
                    rows += "<tr><td style='text-align:center;'><img style='border-radius:50%;' src='http://school-site.example/students/"+ System.Net.WebUtility.HtmlEncode(Uri.EscapeDataString(fields[0].Trim())) + ".jpg' /></td></tr>";
                    rows += "<tr><td>Id No: " + System.Net.WebUtility.HtmlEncode(fields[0]) + "</td></tr>";
                    rows += "<tr><td>Name: " + System.Net.WebUtility.HtmlEncode(fields[1]) + "</td></tr>";
                    rows += "<tr><td>Class: " + System.Net.WebUtility.HtmlEncode(fields[2]) + "</td></tr>";
                    rows += "<tr><td>Father: " + System.Net.WebUtility.HtmlEncode(fields[3]) + "</td></tr>";
                    rows += "<tr><td>Mother: " + System.Net.WebUtility.HtmlEncode(fields[6]) + "</td></tr>";
                    rows += "<tr><td>Address: " + System.Net.WebUtility.HtmlEncode(fields[4]) + "</td></tr>";
                    // For example, "2010-03-07" becomes "07-Mar-2010"; parsing reads it the same in any
                    // device culture.
                    rows += "<tr><td>Date of Birth: " + DateTime.Parse(fields[7], System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy") + "</td></tr>";

                    lblTelephoneNo.Text = fields[5];
                }
                catch (Exception)
                {

                }

                var htmlSource = new HtmlWebViewSource();
                StringBuilder str = new StringBuilder("");
                str.Append("<html><body style='background-color:white;'><table>");
                str.Append("<table width='100%' height='20%' Border='1px solid white'>");
                str.Append("<tr><td style='background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:5px; padding-bottom:5px;'>" + "Profile" + "</td></tr>");
                
                str.Append(rows);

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
            // Dials whatever the label holds.
            Device.OpenUri(new Uri(string.Format("tel:{0}", lblTelephoneNo.Text)));
        }
    }
}
