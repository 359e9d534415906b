/*
 * Logs a user in by checking that both entries are filled, then sending a GET request with the
 * escaped username and password as the last two path segments. A username containing "admin" goes
 * to the admin endpoint and any other goes to the student endpoint. The reply body comes back
 * wrapped in double quotes, which are stripped. A usable reply opens AdminMainPage or MainPage as
 * a modal page. A failed request or an unusable reply shows a message in lblMessage instead.
 */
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
        /// <summary>
        /// Replaced on each login click, and read by GetAdminInfo and Get, so it must be set before
        /// either is called.
        /// </summary>
        HttpClient client = null;

        public LoginPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Return in the username entry moves focus to the password entry, and from there to the
        /// login button.
        /// </summary>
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
            // The "?? \"\"" treats an untouched entry, whose Text is null, the same as blank
            // input.
            if((EntryUsername.Text ?? "").Trim().Length > 0)
            {
                if ((EntryPassword.Text ?? "").Trim().Length > 0)
                {
                    string username, password, uri;
                    // Escaped, so a '/', '?' or '#' stays part of its path segment.
                    username = Uri.EscapeDataString(EntryUsername.Text.Trim());
                    password = Uri.EscapeDataString(EntryPassword.Text.Trim());

                    // Tests the raw text, case-sensitively: "myadmin" takes the admin path, but
                    // "Admin" takes the student path.
                    if (EntryUsername.Text.Contains("admin"))
                    {
                        uri = "http://api.school-portal.example/api/School/GetAdminInfo/" + username + "/" + password;
                        client = new HttpClient();
                        client.BaseAddress = new Uri(uri);
                        // A body over 256000 bytes makes GetAsync throw, which ends in "Login
                        // Denied".
                        client.MaxResponseContentBufferSize = 256000;
                        // The call is async void, so this handler returns at the first await,
                        // before any reply arrives.
                        GetAdminInfo(uri);
                    }
                    else
                    {                        
                       uri = "http://api.school-portal.example/api/School/GetStudentByIdNo/" + username + "/" + password;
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

                byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
                string reply = Encoding.UTF8.GetString(bytes);
                reply = reply.Substring(1); // Remove the first double-quote character
                reply = reply.Substring(0, reply.Length - 1); // Remove the last double-quote character

                // A reply that is empty or whitespace after unquoting counts as an invalid login.
                if(reply.Trim().Length > 0)
                {
                    await Navigation.PushModalAsync(new AdminMainPage(reply));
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

                byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
                string reply = Encoding.UTF8.GetString(bytes);
                reply = reply.Substring(1); // Remove the first double-quote character
                reply = reply.Substring(0, reply.Length - 1); // Remove the last double-quote character
                string[] fields;
                // None keeps empty fields, so positions stay fixed: "A-!!--!!-C" gives an empty
                // second field and leads to "Invalid Login".
                fields = reply.Split(new[] { "-!!-" }, StringSplitOptions.None);

                // A reply with fewer than three fields throws when indexed and ends in "Login
                // Denied".
                if (fields[1].Trim().Length > 0)
                {
                    await Navigation.PushModalAsync(new MainPage(fields[0], fields[1], fields[2]));
                }
                else
                {
                    lblMessage.Text = "Invalid Login";
                }
            }
            catch (Exception)
            {
                // Network errors, non-success status codes and parsing errors all show this same
                // message.
                lblMessage.Text = "Login Denied";
            }
            
        }
    }
}
