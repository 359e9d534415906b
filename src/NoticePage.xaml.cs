/*
 * Fetches the notice list over HTTP when the page is built, parses the delimited text reply into
 * records of fields, and shows them as an HTML table in a WebView that replaces the page content.
 * The constructor configures the HttpClient field and starts Get without awaiting it. The XAML
 * content stays visible until the reply arrives or an alert reports failure.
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
	public partial class NoticePage : ContentPage
	{
        HttpClient client;

        public NoticePage()
        {
            InitializeComponent();

            String url = "http://api.schoolservice.example/api/SELLEVOCylenex/GetNoticeInformation";
            client = new HttpClient();
            client.BaseAddress = new Uri(url);
            // Caps the buffered reply at 256000 bytes; a larger body makes the request throw and
            // ends in the alert.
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

                // Drops the first character and the last five; a reply shorter than six characters
                // throws here and ends in the alert.
                result = result.Substring(1);
                result = result.Substring(0, result.Length - 5);

                String[] delim = { "+##+" };
                String[] delim1 = { "-!!-" };
                // Records are separated by +##+ and fields within a record by -!!-.
                String[] records = result.Split(delim, StringSplitOptions.None);
                String Msg = "";

                for (int ix = 0; ix < records.Length; ix++)
                {
                    try
                    {
                        String[] data = records[ix].Split(delim1, StringSplitOptions.None);
                        Msg += "<tr>";
                        Msg += "<td style='background-color:#ffe1e6; color:#cb1433; padding-top:5px; padding-bottom:5px;'>";
                        // Field 1 is shown bold with field 0 in parentheses, and field 2 fills the
                        // row below. A record with fewer than three fields throws, its already
                        // appended opening tags stay in Msg, and the loop moves on.
                        Msg += "<b>" + WebUtility.HtmlEncode(data[1]) + "</b> (" + WebUtility.HtmlEncode(data[0]) + ")</td></tr>";
                        Msg += "<tr>";
                        Msg += "<td style='background-color:#fff; padding-top:5px; padding-bottom:5px;'>" + WebUtility.HtmlEncode(data[2]) + "</td>";
                        Msg += "</tr>";
                    }
                    catch(Exception)
                    {

                    }
                }

                var webView = new WebView();
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            
                StringBuilder html = new StringBuilder("");
                html.Append("<html><body style='background-color:white;'><table>");

                html.Append("<table width='100%' height='20%' Border='1px solid white'>");
                html.Append("<tr>");
                html.Append("<td style='background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:5px; padding-bottom:5px;'>Notice Board</td>");
                html.Append("</tr>");
                html.Append(Msg);
                html.Append("</table>");


                html.Append("</body></html>");

                htmlSource.Html = html.ToString();
                webView.Source = htmlSource;
                this.Content = webView;
            }
            catch(Exception)
            {
                await DisplayAlert("Notice Board", "Not Available", "OK");
            }
        }
    }
}
