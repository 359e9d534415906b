/*
 * Fetches the academic calendar as one delimited text response when the page is built. It turns
 * each entry into an HTML table row, with row colours alternating, and replaces the page content
 * with a WebView showing that table. The constructor sets up the shared client field and then
 * starts Get without awaiting it, so the page appears first and its content is swapped once the
 * request finishes. A failure in fetching or trimming shows a "Not Available" alert instead.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcademicCalendarPage : ContentPage
    {
        /// <summary>
        /// Created in the constructor before Get is called; Get reads it and would fail if it were
        /// still null.
        /// </summary>
        HttpClient client;
        public AcademicCalendarPage()
        {
            InitializeComponent();

            var uri = "http://api.schoolportal.example/api/TorvoDex/GetAcademicCalendar";
            client = new HttpClient();
            client.BaseAddress = new Uri(uri);
            // A response larger than 256000 bytes makes GetAsync throw, which ends in the alert.
            client.MaxResponseContentBufferSize = 256000;
            // Get is async void, so the constructor returns before the response arrives; errors
            // are caught inside Get.
            Get(uri);
        }

        public async void Get(string uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();
                byte[] content = response.Content.ReadAsByteArrayAsync().Result;
                string result = System.Text.Encoding.UTF8.GetString(content);

                // Drops the first character and the last five characters; a body under six
                // characters makes Substring throw, ending in the alert.
                result = result.Substring(1);
                result = result.Substring(0, result.Length - 5);

                string[] itemstoken = new string[] { "+##+" };
                string[] innertoken = new string[] { "-!!-" };
                // For example "Exam-!!-May 5+##+Break-!!-Jun 1" gives two entries, each split
                // below into text and date.
                string[] items = result.Split(itemstoken, StringSplitOptions.None);
                
                string tables = "";
                bool colorFlip = true;
                for (int i = 0; i < items.Length; i++)
                {
                    try
                    {
                        // An entry with no "-!!-" makes innerItem[1] throw; the empty catch then
                        // skips that entry, and any parts after the second are ignored.
                        string[] innerItem = items[i].Split(innertoken, StringSplitOptions.None);
                        // Encoding keeps characters such as < and & in the feed showing as text
                        // rather than markup.
                        string itemText = WebUtility.HtmlEncode(innerItem[0]);
                        string itemDate = WebUtility.HtmlEncode(innerItem[1]);
                        // Rows alternate pink and white starting with pink; a skipped entry does
                        // not advance the alternation.
                        if (colorFlip)
                        {
                            tables += "<tr><td style='background-color:#ffc9d2; padding-left:5px; padding-top:5px; padding-bottom:5px;'>" + itemText + "<br/><span style='color:red; font-weight:bold;'>" + itemDate + "</span></td></tr>";
                            colorFlip = false;
                        }
                        else
                        {
                            tables += "<tr><td style='background-color:#ffffff; padding-left:5px; padding-top:5px; padding-bottom:5px;'>" + itemText + "<br/><span style='color:red; font-weight:bold;'>" + itemDate + "</span></td></tr>";
                            colorFlip = true;
                        }


                    }
                    catch (Exception)
                    {

                    }
                }

                var webview = new WebView();
                var source = new HtmlWebViewSource();
                StringBuilder resultString = new StringBuilder("");
                resultString.Append("<html><body style='background-color:white;'><table>");
                resultString.Append("<table width='100%' height='20%' Border='1px solid white'>");
                resultString.Append("<tr><td style='background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:5px; padding-bottom:5px;'>Academic Calendar</td></tr>");
                resultString.Append(tables);
                resultString.Append("</table></body></html>");
                source.Html = resultString.ToString();
                webview.Source = source;

                // Replaces whatever the XAML put on the page with the generated view.
                Content = webview;
            }
            catch (Exception)
            {
                await DisplayAlert("Academic Calendar", "Not Available", "OK");
            }


        }
    }
}
