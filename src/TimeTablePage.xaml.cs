/*
 * Downloads the timetable for the given id and renders it as an HTML grid in a WebView that
 * replaces the page content. Get is started unawaited from the constructor. It strips fixed
 * framing characters from the reply, splits it into records on +##+ and fields on -!!-, and builds
 * one table row per record. The field count of the first record drives both the title row's
 * colspan and how many heading cells are generated. Two flags make the heading row and the
 * first-row styling happen once, and any request or framing failure shows an alert.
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
	public partial class TimeTablePage : ContentPage
	{
        /// <summary>
        /// Created in the constructor before Get is started, so Get can rely on it being set.
        /// </summary>
        HttpClient client;
        /// <summary>
        /// Class label from the caller, shown HTML-encoded in the title row; the request URL does
        /// not use it.
        /// </summary>
        private String gClass = "";

        public TimeTablePage(String idNo, String Class)
        {
            InitializeComponent();

            // Stored before Get starts so the title row can read it once the reply arrives.
            gClass = Class;

            // The id is appended as given as the last path segment; the class label is not sent.
            String url = "http://api.schoolservice.example/api/SELLEVOCylenex/GetClassTimeTable/"+idNo;
            client = new HttpClient();
            client.BaseAddress = new Uri(url);
            // Replies larger than 256000 bytes make the request throw, which the outer catch turns
            // into the alert.
            client.MaxResponseContentBufferSize = 256000;

            // Not awaited: the constructor returns at once, and the page keeps its XAML content
            // until Get swaps in the WebView.
            Get(url);
        }

        // Get request.
        public async void Get(String uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();

                // The whole body is read as bytes and decoded as UTF-8 before any parsing.
                byte[] dta = response.Content.ReadAsByteArrayAsync().Result;
                String result = System.Text.Encoding.UTF8.GetString(dta);

                // Removes one leading and five trailing characters; a 10-character body, for
                // example, keeps its second through fifth characters. A reply under six characters
                // throws into the outer catch.
                result = result.Substring(1);
                result = result.Substring(0, result.Length - 5);

                String[] delim = { "+##+" };
                String[] delim1 = { "-!!-" };
                // Split always yields at least one element, so records[0] below exists even for an
                // empty payload.
                String[] records = result.Split(delim, StringSplitOptions.None);
                // Set once the heading row is emitted, so the heading is produced a single time,
                // from the first record.
                Boolean headerShown = false;
                // Tracks whether the first record's row has been drawn; that row gets a uniform
                // pink fill.
                Boolean firstRowShown = false;
                // The title spans as many columns as the first record has fields. For example,
                // Mon-!!-Math-!!-English splits into 3 fields, giving colspan='3'.
                String Msg = "<tr><td colspan='"+ records[0].Split(delim1, StringSplitOptions.None).Length + "' style='background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:5px; padding-bottom:5px;'>Class Time Table for "+WebUtility.HtmlEncode(gClass)+"</td></tr>";

                for (int ix = 0; ix < records.Length; ix++)
                {
                    try
                    {
                        // Each record becomes one row, with one cell per -!!- field in order.
                        String[] data = records[ix].Split(delim1, StringSplitOptions.None);

                        // The first record always reaches this block, since nothing before
                        // headerShown is set can throw, and its field count picks the heading
                        // branch.
                        if (headerShown == false)
                        {
                            Msg += "<tr>";
                            // Eleven fields give a Days cell followed by ten period headings, 1st
                            // to 10th. There is one heading per field, so the heading row matches
                            // the first data row.
                            if (data.Length == 11)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 3rd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 4th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 5th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 6th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 7th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 8th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 9th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 10th ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 10)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 3rd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 4th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 5th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 6th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 7th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 8th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 9th ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 9)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 3rd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 4th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 5th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 6th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 7th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 8th ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 8)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 3rd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 4th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 5th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 6th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 7th ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 7)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 3rd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 4th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 5th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 6th ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 6)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 3rd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 4th ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 5th ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 5)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 3rd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 4th ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 4)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 3rd ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 3)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 2nd ";
                                Msg += "</td>";
                            }
                            else if (data.Length == 2)
                            {
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " Days ";
                                Msg += "</td>";
                                Msg += "<td style='background-color:#cb1433; color:white; text-align:center;'>";
                                Msg += " 1st ";
                                Msg += "</td>";
                            }
                            // The row is closed whichever branch ran, so the row tags stay
                            // balanced even when no heading cells were added.
                            Msg += "</tr>";
                            // From here on, later records go straight to their data rows
                            // regardless of their field count.
                            headerShown = true;
                        }

                        Msg += "<tr>";
                        // Cells are written for every field of this record, not for the heading
                        // count, so a row can be wider or narrower than the heading.
                        for (int j = 0; j < data.Length; j++) {
                            if (firstRowShown == false)
                            {
                                // The first record's row is pink in every cell, including the
                                // column under Days.
                                Msg += "<td style='background-color:#fed2da;'>" + WebUtility.HtmlEncode(data[j]) + "</td>";
                            }
                            else if (j == 0){
                                // On later rows, the column under the Days heading gets a pale
                                // yellow fill.
                                Msg += "<td style='background-color:#fcfed2;'>" + WebUtility.HtmlEncode(data[j]) + "</td>";
                            }
                            else
                            {
                                // Remaining cells of later rows are white; every value is
                                // HTML-encoded before insertion.
                                Msg += "<td style='background-color:white;'>" + WebUtility.HtmlEncode(data[j]) + "</td>";
                            }
                        }
                        Msg +="</tr>";
                        // Flipped after the row is closed, so the pink styling applies to exactly
                        // one row.
                        if (firstRowShown == false)
                        {
                            firstRowShown = true;
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                }

                var webView = new WebView();
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();

                StringBuilder html = new StringBuilder("");
                html.Append("<html>");
                html.Append("<body style='background-color:white;'>");
                // The whole grid, title included, sits in one table 99% wide.
                html.Append("<table width='99%' height='20%' Border='1px solid white'>");
                html.Append(Msg);
                html.Append("</table>");
                html.Append("</body>");
                html.Append("</html>");

                
                htmlSource.Html = html.ToString();
                webView.Source = htmlSource;
                // Assigning Content drops the XAML layout in favour of the WebView.
                this.Content = webView;
            }
            catch (Exception)
            {
                // Network errors, non-success status codes and framing failures all end here, with
                // the page content unchanged.
                await DisplayAlert("Time Table", "Not Available", "OK");
            }
        }
    }
}
