/*
 * Sends a direct message to one student. The click handler checks that both the ID and the text
 * hold more than whitespace, builds a GET URL with them as escaped path segments and hands it to
 * Send, which shows the server's answer in lblMessage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendDirectMessage : ContentPage
    {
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
                // EscapeDataString turns a text like "Come at 9/10" into Come%20at%209%2F10, so a
                // slash in the message can't add a path segment.
                string uri = "http://api.schoolservice.example/api/SELLEVOCylenex/SendDirectMessage/" + Uri.EscapeDataString(EntryIDNo.Text.Trim()) + "/" + Uri.EscapeDataString(EditorMessage.Text.Trim());
                Send(uri);
            }
        }

        public async void Send(string uri)
        {
            try
            {
                // The reply is 0 when no student has that ID.
                lblMessage.Text = await SchoolRequest.GetReplyAsync(uri) == "1" ? "Message Sent" : "No Student with ID No " + EntryIDNo.Text.Trim();
            }
            catch (Exception)
            {
                lblMessage.Text = "Sending Failed";
            }
        }
    }
}
