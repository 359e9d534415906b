using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendGroupMessage : ContentPage
    {
        HttpClient client;

        public SendGroupMessage()
        {
            // Loads the XAML layout; x:Class must name this exact type.
            InitializeComponent();
        }

        void OnBtnSendClicked(object sender, EventArgs e)
        {
            lblMessage.Text = "";
            if ((EditorMessage.Text ?? "").Trim().Length == 0)
            {
                lblMessage.Text = "Enter Message";
            }
            else
            {
                string uri = "http://api.schoolservice.example/api/SELLEVOCylenex/SendGroupMessage/" + Uri.EscapeDataString(EditorMessage.Text.Trim());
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
                lblMessage.Text = t == "1" ? "Message Sent" : "Message Not Sent";
            }
            catch (Exception)
            {
                lblMessage.Text = "Sending Failed";
            }
        }
    }
}
