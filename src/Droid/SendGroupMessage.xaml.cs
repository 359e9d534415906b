/*
 * Sends the editor's text as a group message: the button handler validates it, puts the trimmed,
 * escaped text in the request path and calls Send, which shows the server's reply in lblMessage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp.Droid
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendGroupMessage : ContentPage
    {
        public SendGroupMessage()
        {
            InitializeComponent();
        }

        void OnBtnSendClicked(object sender, EventArgs e)
        {
            lblMessage.Text = "";
            // Null text counts as empty, so whitespace-only input is rejected too.
            if ((EditorMessage.Text ?? "").Trim().Length == 0)
            {
                lblMessage.Text = "Enter Message";
            }
            else
            {
                string uri = "http://api.schoolservice.example/api/SELLEVOCylenex/SendGroupMessage/" + Uri.EscapeDataString(EditorMessage.Text.Trim());
                Send(uri);
            }
        }

        public async void Send(string uri)
        {
            try
            {
                // Only a reply of exactly "1" counts as sent; any other reply reports not sent.
                lblMessage.Text = await SchoolRequest.GetReplyAsync(uri) == "1" ? "Message Sent" : "Message Not Sent";
            }
            catch (Exception)
            {
                lblMessage.Text = "Sending Failed";
            }
        }
    }
}
