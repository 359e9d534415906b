/*
 * Posts a notice from a title and a text. The click handler rejects blank fields and otherwise
 * starts Send, an async void method, so the click returns before the reply and the label changes
 * only once it arrives.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class sendnotice : ContentPage
    {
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
                Send(uri);
            }
        }

        public async void Send(string uri)
        {
            try
            {
                // Only a reply that is exactly 1 once its quotes are cut counts as sent. A failed
                // request or a non-success status throws in SchoolRequest instead and lands in the
                // catch.
                lblMessage.Text = await SchoolRequest.GetReplyAsync(uri) == "1" ? "Notice Sent" : "Notice Not Sent";
            }
            catch (Exception)
            {
                lblMessage.Text = "Sending Failed";
            }
        }
    }
}
