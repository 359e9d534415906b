/*
 * Requests the photo gallery listing when the page is constructed and renders each record as a
 * caption bar over its image inside a WebView that becomes the page content. Get runs unawaited
 * from the constructor using the HttpClient field. It parses the reply by trimming fixed
 * characters and splitting on two delimiter strings, and falls back to an alert on any failure.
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
	public partial class PhotoGallery : ContentPage
	{
        HttpClient client;

        public PhotoGallery ()
		{
			InitializeComponent ();

            String url = "http://api.schoolservice.example/api/SELLEVOCylenex/getPhotoGallery/";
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

                // One leading and five trailing characters are removed, as on the other pages, and
                // replies under six characters throw into the alert.
                result = result.Substring(1);
                result = result.Substring(0, result.Length - 5);

                String[] delim = { "+##+" };
                String[] delim1 = { "-!!-" };
                String[] records = result.Split(delim, StringSplitOptions.None);
                String Msg = "";

                for (int ix = 0; ix < records.Length; ix++)
                {
                    try
                    {
                        // Each record needs at least three -!!- fields; fields past index 2 are
                        // ignored.
                        String[] data = records[ix].Split(delim1, StringSplitOptions.None);
                        Msg += "<div width='100%' Border='1px solid white' style='display:block; background-color:#ffc9d2; padding-top:5px; padding-bottom:5px; text-align:center;'>";
                        // The caption is fields 0 and 1 joined by a comma. If either is missing,
                        // the empty catch swallows the error, leaving the already opened div in
                        // Msg.
                        Msg += WebUtility.HtmlEncode(data[0]) + ", " + WebUtility.HtmlEncode(data[1]);
                        Msg += "</div>";
                        Msg += "<div width='100%' Border='1px solid white' style='display:block; background-color:#cb1433; padding-top:5px; padding-bottom:5px; text-align:center;'>";
                        // Field 2 becomes the image source; HtmlEncode keeps quotes and angle
                        // brackets from breaking out of the attribute.
                        Msg += String.Concat("<img src='", WebUtility.HtmlEncode(data[2]), "' />");
                        Msg += "</div>";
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
                html.Append("<div width='100%'>");

                html.Append("<div width='100%' Border='1px solid white' style='display:block; background-color:#cb1433; color:white; font-weight:bold; text-align:center; padding-top:10px; padding-bottom:10px;'>");
                html.Append("Photo Gallery");
                html.Append("</div>");
                html.Append(Msg);
                html.Append("</div>");


                html.Append("</body></html>");

                htmlSource.Html = html.ToString();
                webView.Source = htmlSource;
                this.Content = webView;
            }
            catch (Exception)
            {
                // Network errors, non-success status codes and framing failures all land here, and
                // the page content is left unchanged.
                await DisplayAlert("Photo Gallery", "Not Available", "OK");
            }
        }
    }
}
