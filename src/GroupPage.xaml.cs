/*
 * Downloads group messages when the page is created and shows them as an HTML table in a WebView.
 * The constructor sets up the shared client and starts Get without awaiting it. The XAML content
 * shows until Get replaces it. Get trims and splits the response text, builds the table, and falls
 * back to an alert on any failure.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupPage : ContentPage
    {
        /// <summary>
        /// Set in the constructor before Get runs, and then reused by Get for the request.
        /// </summary>
        HttpClient client;

        public GroupPage()
        {
            InitializeComponent();
            string uri = "http://api.schoolportal.example/api/SELLEVOCylenex/GetGroupMessage";
            client = new HttpClient();
            client.BaseAddress = new Uri(uri);
            // A response body over 256000 bytes makes GetAsync fail, which ends in the alert.
            client.MaxResponseContentBufferSize = 256000;
            // Not awaited, so the constructor returns before the request finishes.
            Get(uri);
        }


        // marked async to allow awaiting for async method calls
        public async void Get(string uri)
        {
            try
            {
                // await async call, when completed, results are stored in "response" variable
                HttpResponseMessage response = await client.GetAsync(uri);

                // throw an error if the request was not successful
                response.EnsureSuccessStatusCode();

                var bytes = response.Content.ReadAsByteArrayAsync().Result;
                string utf8String = System.Text.Encoding.UTF8.GetString(bytes);
                // Together with the next line this drops the first character and the last five.
                // For example, a 12-character body keeps original characters 1 through 6. A body
                // shorter than six characters throws and leads to the alert.
                utf8String = utf8String.Substring(1);
                utf8String = utf8String.Substring(0, utf8String.Length - 5);
                // An empty remainder still yields one empty row, which the row catch skips.
                string[] rows = utf8String.Split(new string[] { "+##+" }, StringSplitOptions.None);
                string messages = "";
                for (int row = 0; row < rows.Length; row++)
                {
                    try
                    {
                        string[] column = rows[row].Split(new string[] { "-!!-" }, StringSplitOptions.None);

                        // Field 1 goes under Time and field 0 under Message Text. Encoding keeps
                        // field text from being read as markup. A row with fewer than two fields
                        // throws and is skipped.
                        messages += "<tr><td style='background-color:#fcecae;'>" + System.Net.WebUtility.HtmlEncode(column[1]) + "</td><td style='background-color:#fcecae;'>" + System.Net.WebUtility.HtmlEncode(column[0]) + "</td></tr>";
                    }
                    catch (Exception)
                    { continue; }
                }
                WebView wb = new WebView();
                HtmlWebViewSource myHtml = new HtmlWebViewSource();
                StringBuilder HTML = new StringBuilder("");
                HTML.Append("<html><body style='background-color:#fdd023;'><table>");
                HTML.Append("<table width='100%' height='20%' Border='1px solid white'>");
                HTML.Append("<tr>");
                HTML.Append("<td style='background-color:#fcecae; text-align:center;'> Time </td>");
                HTML.Append("<td style='background-color:#fcecae; text-align:center;'> Message Text </td></tr>");
                HTML.Append(messages);
                HTML.Append("</table></body></html>");
                myHtml.Html = HTML.ToString();
                wb.Source = myHtml;
                this.Content = wb;
            }
            catch (Exception)
            {
                // Reached on network errors, non-success status codes, the buffer limit or a
                // too-short body.
                await DisplayAlert("Group Msg", "Not Available", "OK");
            }
        }
    }
}
