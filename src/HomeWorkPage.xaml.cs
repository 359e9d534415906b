/*
 * Shows a student's homework for a chosen date. The constructor stores the ID and class. The
 * submit button builds a request URL from the ID and the picked date, creates a new HttpClient,
 * and hands the URL to Get. Get downloads the reply, cuts it into records and fields, and turns
 * them into an HTML table. A new WebView showing that table then replaces the page's content. Get
 * reads the client field, so the button handler must assign it before calling Get.
 */
namespace MySchoolApp
{
    using System;
    using System.Globalization;
    using System.Net;
    using System.Text;
    using System.Net.Http;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeWorkPage : ContentPage
    {
        
        /// <summary>
        /// Replaced on every submit; Get reads this field rather than taking a client argument.
        /// </summary>
        private HttpClient client;
        
        private string gID = "";
        
        private string gClass = "";

        public HomeWorkPage(string idNo, string Class)
        {
            // Creates the XAML controls, such as dpDateTime and lblMessage, that the handler and
            // Get use later.
            InitializeComponent();
            gID = idNo;
            gClass = Class;
        }

        private void OnBtnSubmitClicked(object sender, EventArgs e)
        {
            // The date goes into the URL path as, for example, "05-Mar-2019", in any device language.
            string strDate = dpDateTime.Date.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            var uri = "http://api.homework.example/api/School/GetHomeWork/"+gID+"/"+strDate;
            // Each click makes a new client, and this assignment has to come before the Get call
            // on the next line.
            client = new HttpClient();
            client.BaseAddress = new Uri(uri);
            // A reply larger than 256000 bytes makes GetAsync throw, so it ends in Get's catch
            // like any other failure.
            client.MaxResponseContentBufferSize = 256000;
            Get(uri);
        }

        /// <summary>
        /// async void: callers cannot await this, and every failure, including a non-success
        /// status, ends in the catch, which says the homework is not available.
        /// </summary>
        public async void Get(string uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();   //Throw if not a success code
                // Result blocks until the body has been read; the body was already buffered by
                // GetAsync.
                var bytes = response.Content.ReadAsByteArrayAsync().Result;
                var content = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                // Drops the first character of the reply and then the last five; a reply shorter
                // than six characters makes Substring throw, and the outer catch then leaves the
                // page unchanged but for its message.
                content = content.Substring(1);
                content = content.Substring(0, content.Length - 5);
                var sep = new[] { "+##+" };
                var sep1 = new[] { "-!!-" };
                // Records are separated by "+##+" and fields by "-!!-". For example,
                // "3-!!-Maths-!!-Page 12" gives a "(3) Maths" row followed by a "Page 12" row.
                string[] strData = content.Split(sep, StringSplitOptions.None);
                string strTable = "";
                for (int i = 0; i < strData.Length; i++)
                {
                    // A record with fewer than three fields throws when it is indexed, and the
                    // empty catch moves on to the next record. Rows already appended for that
                    // record stay in strTable.
                    try
                    {
                        string[] strDetails = strData[i].Split(sep1, StringSplitOptions.None);
                        strTable = strTable + "<tr>";
                        // Encoding the fields stops any angle brackets or ampersands in the reply
                        // from being read as markup.
                        strTable = strTable + "<td style='background-color:#fee2e7;'>(" + WebUtility.HtmlEncode(strDetails[0]) + ") " + WebUtility.HtmlEncode(strDetails[1]) + "</td>";
                        strTable = strTable + "</tr>";
                        strTable = strTable + "<tr>";
                        // A blank or whitespace-only homework field gets a non-breaking space
                        // instead, so its row still shows at full height.
                        if (strDetails[2].Trim().Length > 0)
                        {
                            strTable = strTable + "<td style='background-color:white; padding-left:3px; padding-top:3px; padding-bottom:3px;'>" + WebUtility.HtmlEncode(strDetails[2]) + "</td>";
                        }
                        else
                        {
                            strTable = strTable + "<td style='background-color:white; padding-left:3px; padding-top:3px; padding-bottom:3px;'>&nbsp;</td>";
                        }
                        strTable = strTable + "</tr>";
                    }
                    catch (Exception) { }
                }
                var webView = new WebView();
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                StringBuilder strHtmlData = new StringBuilder("");
                strHtmlData.Append("<html><body style='background-color:white;'>");
                strHtmlData.Append("<table width='100%' height='20%' Border='1px solid white'>");
                strHtmlData.Append("<tr>");
                // This heading date uses the device's current culture, unlike the
                // invariant-culture date placed in the URL.
                strHtmlData.Append("<td style='background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:5px; padding-bottom:5px;'> Homework Assigned for " + dpDateTime.Date.ToString("dd-MMM-yyyy") + ", " + dpDateTime.Date.DayOfWeek.ToString() + "</td>");
                strHtmlData.Append("</tr>");

                strHtmlData.Append("<tr>");
                strHtmlData.Append("<td style='background-color:#fee2e7; text-align:center; padding-top:3px; padding-bottom:3px;'> (Period) Subject </td>");
                strHtmlData.Append("</tr>");
                

                strHtmlData.Append("<tr>");
                strHtmlData.Append("<td style='background-color:#fefefe; text-align:center; padding-top:3px; padding-bottom:3px;'> Homework Given </td>");
                strHtmlData.Append("</tr>");

                strHtmlData.Append(strTable);
                strHtmlData.Append("</table></body></html>");
                htmlSource.Html = strHtmlData.ToString();
                webView.Source = htmlSource;
                // Replacing Content takes the date picker, the button and the message label off
                // the screen.
                Content = webView;
            }
            catch (Exception){ lblMessage.Text = "Homework Not Available"; }
        }
    }
}
