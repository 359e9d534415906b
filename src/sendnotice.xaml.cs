using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sendnotice : ContentPage
    {
        HttpClient client;

        public sendnotice()
        {
            InitializeComponent();
        }

        void OnBtnSendClicked(object sender, EventArgs e)
        {
            lblMessage.Text = "";
            if ((EntryTitle.Text ?? "").Trim().Length == 0)
            {
                lblMessage.Text = "Enter Title";
            }
            else if ((EditorNotice.Text ?? "").Trim().Length == 0)
            {
                lblMessage.Text = "Enter Notice";
            }
            else
            {
                // The title and the text travel as path segments, escaped.
                string uri = "http://api.schoolservice.example/api/SELLEVOCylenex/SendNotice/" + Uri.EscapeDataString(EntryTitle.Text.Trim()) + "/" + Uri.EscapeDataString(EditorNotice.Text.Trim());
                client = new HttpClient();
                client.BaseAddress = new Uri(uri);
                client.MaxResponseContentBufferSize = 256000;
                Send(uri);
            }
        }

        public async void Send(string uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();
                string t = await response.Content.ReadAsStringAsync();
                t = t.Substring(1); // Remove the first double-quote character
                t = t.Substring(0, t.Length - 1); // Remove the last double-quote character
                lblMessage.Text = t == "1" ? "Notice Sent" : "Notice Not Sent";
            }
            catch (Exception)
            {
                lblMessage.Text = "Sending Failed";
            }
        }
    }
}
