using Plugin.Media;
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        HttpClient client = null;

        public LoginPage()
        {
            InitializeComponent();
        }

        void OnEntryUsernameCompleted(object sender, EventArgs args)
        {
            EntryPassword.Focus();
        }        

        void OnEntryPasswordCompleted(object sender, EventArgs args)
        {
            btnLogIn.Focus();
        }

        void OnButtonClicked(object sender, EventArgs args)
        {
            lblMessage.Text = "";
            if((EntryUsername.Text ?? "").Trim().Length > 0)
            {
                if ((EntryPassword.Text ?? "").Trim().Length > 0)
                {
                    string p1, p2, uri;
                    // Escaped, so a '/', '?' or '#' stays part of its path segment.
                    p1 = Uri.EscapeDataString(EntryUsername.Text.Trim());
                    p2 = Uri.EscapeDataString(EntryPassword.Text.Trim());

                    if (EntryUsername.Text.Contains("admin"))
                    {
                        uri = "http://api.school-portal.example/api/School/GetAdminInfo/" + p1 + "/" + p2;
                        client = new HttpClient();
                        client.BaseAddress = new Uri(uri);
                        client.MaxResponseContentBufferSize = 256000;
                        GetAdminInfo(uri);
                    }
                    else
                    {                        
                       uri = "http://api.school-portal.example/api/School/GetStudentByIdNo/" + p1 + "/" + p2;
                        client = new HttpClient();
                        client.BaseAddress = new Uri(uri);
                        client.MaxResponseContentBufferSize = 256000;
                        Get(uri);
                    }
                }
                else
                {
                    lblMessage.Text = "Enter Password";
                }
            }
            else
            {
                lblMessage.Text = "Enter Username";
            }
        }

        public async void GetAdminInfo(string uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();

                byte[] i = response.Content.ReadAsByteArrayAsync().Result;
                string t = Encoding.UTF8.GetString(i);
                t = t.Substring(1); // Remove the first double-quote character
                t = t.Substring(0, t.Length - 1); // Remove the last double-quote character

                if(t.Trim().Length > 0)
                {
                    await Navigation.PushModalAsync(new AdminMainPage(t));
                }
                else
                {
                    lblMessage.Text = "Invalid Login";
                }

                
            }
            catch (Exception)
            {
                lblMessage.Text = "Login Denied";
            }
        }

        public async void Get(string uri)
        {
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);
                response.EnsureSuccessStatusCode();

                byte[] i = response.Content.ReadAsByteArrayAsync().Result;
                string t = Encoding.UTF8.GetString(i);
                t = t.Substring(1); // Remove the first double-quote character
                t = t.Substring(0, t.Length - 1); // Remove the last double-quote character
                string[] tSplit;
                tSplit = t.Split(new[] { "-!!-" }, StringSplitOptions.None);

                if (tSplit[1].Trim().Length > 0)
                {
                    await Navigation.PushModalAsync(new MainPage(tSplit[0], tSplit[1], tSplit[2]));
                }
                else
                {
                    lblMessage.Text = "Invalid Login";
                }
            }
            catch (Exception)
            {
                lblMessage.Text = "Login Denied";
            }
            
        }
    }
}
