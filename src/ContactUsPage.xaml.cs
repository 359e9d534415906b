/*
 * Fetches a list of contact entries over HTTP when the page is built and replaces the page content
 * with a WebView that shows them as generated HTML. The constructor sets up the client and starts
 * Get without awaiting it. Get trims the response body, splits it into records on "+##+" and
 * fields on "-!!-", HTML-encodes each name and number, and wraps them in styled blocks with a tel:
 * link. A failure outside a single record shows an alert instead.
 */
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        /// <summary>
        /// Created once per page instance in the constructor and used by Get.
        /// </summary>
        HttpClient client;

        public ContactUsPage()
        {
            InitializeComponent();
            var uri = "http://api.talvafen.com/api/SELLEVOCylenex/GetContactDetails/";
            client = new HttpClient();
            client.BaseAddress = new Uri(uri);
            // A response larger than 256000 bytes makes GetAsync throw, which ends in the "Not
            // Available" alert.
            client.MaxResponseContentBufferSize = 256000;
            // Not awaited, so the constructor returns at once and the XAML content stays until the
            // content swap at the end of Get.
            Get(uri);
        }
        public async void Get(string uri)
        {
            try
            {
                // The uri passed is absolute, so BaseAddress is not combined with it.
                HttpResponseMessage response = await client.GetAsync(uri);
                // Any non-success status throws and goes straight to the alert.
                response.EnsureSuccessStatusCode();
                var data = response.Content.ReadAsByteArrayAsync().Result;
                var jsonData = System.Text.Encoding.UTF8.GetString(data);
                // Drops the first character and the last five, so a 20-character body leaves 14. A
                // body under six characters throws here and the page says it is not available.
                jsonData = jsonData.Substring(1);
                jsonData = jsonData.Substring(0, jsonData.Length - 5);

                string[] SepRecord = { "+##+" };
                string[] Sep = { "-!!-" };
                // With None, empty pieces are kept: "a-!!-1+##+b-!!-2" gives two records, and a
                // trailing "+##+" gives an empty last record that fails at fields[1].
                string[] records = jsonData.Split(SepRecord, StringSplitOptions.None);

                var html = "";

                for (int i = 0; i < records.Length; i++)
                {
                    try
                    {
                        // A record with no "-!!-" fails at fields[1] and is skipped on its own,
                        // before anything from it is appended.
                        string[] fields = records[i].Split(Sep, StringSplitOptions.None);
                        // Encoding stops characters such as < or ' in the data from breaking the
                        // markup, including the tel: attribute.
                        string name = System.Net.WebUtility.HtmlEncode(fields[0]);
                        string number = System.Net.WebUtility.HtmlEncode(fields[1]);
                        // Each record adds a light name bar followed by a dark bar that links the
                        // number; any fields after the second are ignored.
                        html = html + "<div style='display:block; width:100%; margin:5px; background-color:#ffc9d2; padding-left:15px; padding-top:5px; padding-bottom:5px;'>" + name + "</div>";
                        html = html + "<a href='tel:" + number + "'><div style='display:block; width:100%; margin:5px; background-color:#cb1433; color:white; font-weight:bold; padding-left:15px; padding-top:5px; padding-bottom:5px;'><i class='fa fa-phone' aria-hidden='true'></i>&nbsp;&nbsp;" + number + "</div></a>";
                    }
                    catch (Exception)
                    {
                    }
                }

                // Built after the loop, so zero usable records still show the header bar.
                WebView webView = new WebView();
                HtmlWebViewSource htmlWebViewSource = new HtmlWebViewSource();
                StringBuilder stringBuilder = new StringBuilder("");
                stringBuilder.Append("<html><head>");
                stringBuilder.Append("<meta name='viewport' content='width=device-width, initial-scale=1'>");
                // Supplies the icon font that the phone glyph in each number bar depends on.
                stringBuilder.Append("<link rel='stylesheet' href='https://cdnjs.cloudflare.com/ajax/libs/font-awesome/4.7.0/css/font-awesome.min.css'>");
                stringBuilder.Append("</head>");
                stringBuilder.Append("<body style='background-color:white;'>");
                stringBuilder.Append("<div width='100%'>");
                stringBuilder.Append("<div width='100%' Border='1px solid white' style='display:block; background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:10px; padding-bottom:10px;'>Contact Nos</div>");
                stringBuilder.Append(html);
                stringBuilder.Append("</div>");
                stringBuilder.Append("</body></html>");
                htmlWebViewSource.Html = stringBuilder.ToString();
                webView.Source = htmlWebViewSource;
                // Replaces whatever the XAML had set as the page content.
                this.Content = webView;
            }
            catch (Exception)
            {
                // The same alert covers network, status, size and trimming failures.
                await DisplayAlert("Contact Us", "Not Available", "OK");
            }
        }
    }
}
