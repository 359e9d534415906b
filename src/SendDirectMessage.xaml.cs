using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendDirectMessage : ContentPage
    {
        HttpClient client;

        public SendDirectMessage()
        {
            InitializeComponent();
        }

        void OnBtnSendClicked(object sender, EventArgs e)
        {
            lblMessage.Text = "";
            if ((EntryIDNo.Text ?? "").Trim().Length == 0)
            {
                lblMessage.Text = "Enter Student ID No";
            }
            else if ((EditorMessage.Text ?? "").Trim().Length == 0)
            {
                lblMessage.Text = "Enter Message";
            }
            else
            {
                string uri = "http://api.schoolservice.example/api/SELLEVOCylenex/SendDirectMessage/" + Uri.EscapeDataString(EntryIDNo.Text.Trim()) + "/" + Uri.EscapeDataString(EditorMessage.Text.Trim());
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
                // The reply is 0 when no student has that ID.
                lblMessage.Text = t == "1" ? "Message Sent" : "No Student with ID No " + EntryIDNo.Text.Trim();
            }
            catch (Exception)
            {
                lblMessage.Text = "Sending Failed";
            }
        }
    }
}
