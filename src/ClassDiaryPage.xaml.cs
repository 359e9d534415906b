/*
 * Fetches a pupil's class work for the date chosen in the date picker and shows it as an HTML
 * table in a WebView. The constructor stores the ID, and the submit handler builds the request URL
 * from that ID and the date. It then creates the shared HttpClient before calling Get, which uses
 * it. Get strips the body's wrapper characters, splits it into records and fields, and encodes
 * each field into table rows. It then replaces the whole page content with the rendered view, or
 * shows a message on any failure.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClassDiaryPage : ContentPage
    {
        HttpClient client;

        private string gID = "";
        private string gClass = "";

        /// <summary>
        /// idNo becomes a path segment of the request URL built in OnBtnSubmitClicked.
        /// </summary>
        public ClassDiaryPage(string idNo, string Class)
        {
            InitializeComponent();
            gID = idNo;
            gClass = Class;
        }

        void OnBtnSubmitClicked(object sender, EventArgs e)
        {
            // This format must match what the service path expects, for example 05-Mar-2024, in any
            // device language.
            string myDate = dpDateTime.Date.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            string myUri = "http://api.schooldiary.example/api/SELLEVOCylenex/GetClassWork/" + gID + "/" + myDate;
            client = new HttpClient();
            client.BaseAddress = new Uri(myUri);
            // A response larger than 256000 bytes makes the GetAsync call fail, which lands in
            // Get's outer catch.
            client.MaxResponseContentBufferSize = 256000;
            Get(myUri);
        }

        /// <summary>
        /// Declared async void, so the caller does not wait for it; every error is caught here
        /// rather than passed back.
        /// </summary>
        public async void Get(string uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                // A non-success status throws here and ends in the "Not Available" message.
                response.EnsureSuccessStatusCode();
                byte[] buf = response.Content.ReadAsByteArrayAsync().Result;
                string str = UTF8Encoding.UTF8.GetString(buf, 0, buf.Length);
                // Drops the first character of the body.
                str = str.Substring(1);
                // Removes the last five characters. A body shorter than six characters throws here
                // and the catch below leaves the page unchanged but for its message.
                str = str.Substring(0, str.Length - 5);
                // Records are separated by "+##+", and each record's fields by "-!!-": period,
                // subject, then topics.
                string[] records = str.Split(new string[] { "+##+" }, StringSplitOptions.None);
                string htmlStr = "";
                for (int i = 0; i < records.Length; i++)
                {
                    // A record with fewer than three fields throws inside this block, so the rest
                    // of its markup is skipped and the loop continues with the next record.
                    try
                    {
                        string[] fields = records[i].Split(new string[] { "-!!-" }, StringSplitOptions.None);
                        htmlStr += "<tr>";
                        // Fields are HTML-encoded so service text is shown as text, not markup;
                        // for example "3" and "Maths" give "(3) Maths".
                        htmlStr += "<td style='background-color:#fee2e7;'>(" + WebUtility.HtmlEncode(fields[0]) + ") " + WebUtility.HtmlEncode(fields[1]) + "</td>";
                        htmlStr += "</tr>";
                        htmlStr += "<tr>";
                        // A blank topics field gets a non-breaking space so the cell still renders
                        // with height.
                        if (fields[2].Trim().Length > 0)
                        {
                            htmlStr += "<td style='background-color:white; padding-left:3px; padding-top:3px; padding-bottom:3px;'>" + WebUtility.HtmlEncode(fields[2]) + "</td>";
                        }
                        else
                        {
                            htmlStr += "<td style='background-color:white; padding-left:3px; padding-top:3px; padding-bottom:3px;'>&nbsp;</td>";
                        }
                        htmlStr += "</tr>";
                    }

                    catch (Exception)
                    {
                        // Do nothing
                    }
                }
                WebView webView = new WebView();
                HtmlWebViewSource htmlWebViewSource = new HtmlWebViewSource();
                StringBuilder sbHtml = new StringBuilder("");
                sbHtml.Append("<html><body style='background-color:white;'>");
                sbHtml.Append("<table width='100%' height='20%' Border='1px solid white'>");

                sbHtml.Append("<tr>");
                // Unlike the request date, this heading formats the month with the device's
                // current culture.
                sbHtml.Append("<td style='background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:5px; padding-bottom:5px;'> Class Diary for " + dpDateTime.Date.ToString("dd-MMM-yyyy") + ", " + dpDateTime.Date.DayOfWeek.ToString() + "</td>");
                sbHtml.Append("</tr>");

                sbHtml.Append("<tr>");
                sbHtml.Append("<td style='background-color:#fee2e7; text-align:center; padding-top:3px; padding-bottom:3px;'> (Period) Subject </td>");
                sbHtml.Append("</tr>");

                sbHtml.Append("<tr>");
                sbHtml.Append("<td style='background-color:#fefefe; text-align:center; padding-top:3px; padding-bottom:3px;'> Topics Covered </td>");
                sbHtml.Append("</tr>");

                sbHtml.Append(htmlStr);

                sbHtml.Append("</table></body></html>");
                htmlWebViewSource.Html = sbHtml.ToString();
                webView.Source = htmlWebViewSource;
                // Replacing Content removes the date picker, button and label, so the page shows
                // only the diary from here on.
                Content = webView;
            }
            catch (Exception)
            {
                lblMessage.Text = "Class Diary Not Available";
            }
        }
    }
}
