/*
 * Loads the messages for one id and shows them as a two-column HTML table in a WebView that
 * replaces the page content. The constructor builds the address from the id and starts Get without
 * awaiting it. The response is trimmed and split on "+##+" into records and "-!!-" into fields,
 * and each record becomes a table row. Any failure outside a single record shows an alert instead.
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
	public partial class DirectPage : ContentPage
    {
        HttpClient client;
        /// <summary>
        /// idNo is appended to the path as given; a null value concatenates as empty, leaving the
        /// path ending in its slash.
        /// </summary>
        public DirectPage(string idNo)
        {
            InitializeComponent();
            var uri = "http://api.talvafen.com/api/SELLEVOCylenex/GetDirectMessage/" + idNo;
            client = new HttpClient();
            client.BaseAddress = new Uri(uri);
            // Larger responses make GetAsync throw and end in the alert.
            client.MaxResponseContentBufferSize = 256000;
            Get(uri);
        }
        public async void Get(string uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();
                var data = response.Content.ReadAsByteArrayAsync().Result;
                var jsonData = System.Text.Encoding.UTF8.GetString(data);
                // Drops the first character and the last five; a body under six characters throws
                // into the alert.
                jsonData = jsonData.Substring(1);
                jsonData = jsonData.Substring(0, jsonData.Length - 5);

                string[] recordSeparator = { "+##+" };
                string[] fieldSeparator = { "-!!-" };
                string[] records = jsonData.Split(recordSeparator, StringSplitOptions.None);

                var html = "";
                 
                for (int i = 0; i < records.Length; i++)
                {
                    try
                    {
                        string[] fields = records[i].Split(fieldSeparator, StringSplitOptions.None);
                        // The second field fills the Time column and the first fills Message Text;
                        // a record without "-!!-" throws at fields[1] and adds no row.
                        html = html + "<tr><td style='background-color:#fcecae;'>" + System.Net.WebUtility.HtmlEncode(fields[1]) + "</td><td style='background-color:#fcecae;'>" + System.Net.WebUtility.HtmlEncode(fields[0]) + "</td></tr>";
                    }
                    catch (Exception)
                    {
                    }
                }

                WebView webView = new WebView();
                HtmlWebViewSource htmlWebViewSource = new HtmlWebViewSource();
                StringBuilder stringBuilder = new StringBuilder("");

                stringBuilder.Append("<html><body style='background-color:#fdd023;'><table>");
                stringBuilder.Append("<table width='100%' height='20%' Border='1px solid white'>");
                stringBuilder.Append("<tr>");
                // Header row; the rows built in the loop follow it.
                stringBuilder.Append("<td style='background-color:#fcecae; text-align:center;'> Time </td>");
                stringBuilder.Append("<td style='background-color:#fcecae; text-align:center;'> Message Text </td></tr>");
                stringBuilder.Append(html);
                stringBuilder.Append("</table></body></html>");
                htmlWebViewSource.Html = stringBuilder.ToString();
                webView.Source = htmlWebViewSource;
                this.Content = webView;
            }catch(Exception)
            {
                // Shown for network, status, size and trimming failures alike.
                await DisplayAlert("Direct Msg", "Not Available", "OK");
            }
        }
    }
}
