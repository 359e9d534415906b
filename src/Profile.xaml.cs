/*
 * Loads one student's details by appending the given id to the request path and shows them as a
 * single-column HTML table in a WebView that replaces the page content. Unlike the list pages, the
 * reply is one record: its -!!- fields are read by fixed index, and field 0 also names the photo
 * file. Get runs unawaited from the constructor, and any request or framing failure shows an alert
 * instead.
 */
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net;
using System.Net.Http;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Profile : ContentPage
    {
        HttpClient client;

        public Profile(String idNo)
        {
            InitializeComponent();

            // idNo is appended as given, as the final path segment.
            String url = "http://api.schoolservice.example/api/SELLEVOCylenex/GetStudentInformation/" + idNo;
            client = new HttpClient();
            client.BaseAddress = new Uri(url);
            client.MaxResponseContentBufferSize = 256000;

            Get(url);
        }

        // Get request.
        public async void Get(String uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();

                byte[] dta = response.Content.ReadAsByteArrayAsync().Result;
                String result = System.Text.Encoding.UTF8.GetString(dta);

                result = result.Substring(1);
                // Strips one leading and five trailing characters, so a reply under six characters
                // throws into the outer catch.
                result = result.Substring(0, result.Length - 5);

                String[] delim1 = { "-!!-" };
                // Expected field order is 0 id, 1 name, 2 class, 3 father, 4 address, 5 contact, 6
                // mother and 7 date of birth; the rows below are emitted in a different order.
                String[] fields = result.Split(delim1, StringSplitOptions.None);
                String Msg = "";

                // One try covers all rows, so the first missing field or bad date stops the list,
                // and rows appended before it remain. With seven fields, for example, every row
                // through Address appears and the date row is left open.
                try
                {
                    Msg += "<tr>";
                    Msg += "<td style='text-align:center;'>";
                    // The trimmed id followed by .jpg forms the photo address on the student image
                    // host.
                    Msg += "<img style='border-radius:50%;' src='http://www.schoolsite.example/students/"+WebUtility.HtmlEncode(fields[0].Trim())+".jpg' />";
                    Msg += "</td>";
                    Msg += "</tr>";
                    Msg += "<tr>";
                    Msg += "<td>";
                    Msg += "Id No: "+WebUtility.HtmlEncode(fields[0]);
                    Msg += "</td>";
                    Msg += "</tr>";
                    Msg += "<tr>";
                    Msg += "<td>";
                    Msg += "Name: " + WebUtility.HtmlEncode(fields[1]);
                    Msg += "</td>";
                    Msg += "</tr>";
                    Msg += "<tr>";
                    Msg += "<td>";
                    Msg += "Class: " + WebUtility.HtmlEncode(fields[2]);
                    Msg += "</td>";
                    Msg += "</tr>";
                    Msg += "<tr>";
                    Msg += "<td>";
                    Msg += "Father: " + WebUtility.HtmlEncode(fields[3]);
                    Msg += "</td>";
                    Msg += "</tr>";
                    Msg += "<tr>";
                    Msg += "<td>";
                    Msg += "Mother: " + WebUtility.HtmlEncode(fields[6]);
                    Msg += "</td>";
                    Msg += "</tr>";
                    Msg += "<tr>";
                    Msg += "<td>";
                    Msg += "Address: " + WebUtility.HtmlEncode(fields[4]);
                    Msg += "</td>";
                    Msg += "</tr>";
                    Msg += "<tr>";
                    Msg += "<td>";
                    // The date is parsed with invariant rules but formatted with the device
                    // culture. For example, a value of 2010-03-05 shows as 05-Mar-2010 under
                    // English month names.
                    Msg += "Date of Birth: "+DateTime.Parse(fields[7], System.Globalization.CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy");
                    Msg += "</td>";
                    Msg += "</tr>";
                    Msg += "<tr>";
                    Msg += "<td>";
                    Msg += "Contact No: " + WebUtility.HtmlEncode(fields[5]);
                    Msg += "</td>";
                    Msg += "</tr>";
                }
                catch (Exception)
                {

                }

                var webView = new WebView();
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();

                StringBuilder html = new StringBuilder("");
                html.Append("<html><body style='background-color:white;'><table>");

                html.Append("<table width='100%' height='20%' Border='1px solid white'>");
                html.Append("<tr>");
                html.Append("<td style='background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:5px; padding-bottom:5px;'>Profile</td>");
                html.Append("</tr>");
                html.Append(Msg);
                html.Append("</table>");


                html.Append("</body></html>");

                htmlSource.Html = html.ToString();
                webView.Source = htmlSource;
                this.Content = webView;
            }
            catch (Exception)
            {
                // Reached on a network failure, a non-success status or a too-short reply.
                await DisplayAlert("Profile", "Not Available", "OK");
            }
        }
    }
}
