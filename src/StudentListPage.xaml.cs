using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StudentListPage : ContentPage
	{
		HttpClient client;
		public StudentListPage()
		{
			InitializeComponent();
			string httpBaseUrl = "http://api.school-portal.example/api/TorvoDex/GetStudentList/allstudents/allstudents";
			client = new HttpClient();
			client.BaseAddress = new Uri(httpBaseUrl);
			client.MaxResponseContentBufferSize = 256000;
			Get(httpBaseUrl);	
		}

		public async void Get(string uri)
		{
			try
			{
				HttpResponseMessage response = await client.GetAsync(uri);
				response.EnsureSuccessStatusCode();
				byte[] content3 = response.Content.ReadAsByteArrayAsync().Result;
				string conent = Encoding.UTF8.GetString(content3, 0, content3.Length);
				conent = conent.Substring(1);
				conent = conent.Substring(0, conent.Length - 5);
				string[] s = { "+##+" };
				string[] s2 = { "-!!-" };
				string[] rawContent = conent.Split(s, StringSplitOptions.None);
				StudentInformation[] studentinformation = new StudentInformation[rawContent.Length];
				lblMessage.Text = rawContent.Length + " records";
				for (int i = 0; i < rawContent.Length; i++)
				{
					try
					{
						string[] childraw = rawContent[i].Split(s2, StringSplitOptions.None);
						studentinformation[i] = new StudentInformation(childraw[0], childraw[1], childraw[2], childraw[3]);
					}
					catch (Exception)
					{

					}
				}									

				lstOrgList.ItemsSource = studentinformation;
			}
			catch (Exception)
			{
				lblMessage.Text = "Student List Not Available";
			}
		}

		void OnListViewItemSelected(object sender, SelectedItemChangedEventArgs args)
		{
			if (args.SelectedItem != null)
			{
				StudentInformation si = (StudentInformation)args.SelectedItem;
				Navigation.PushAsync(new StudentProfile(si.idno));
			}
		}
	}

	public class StudentInformation
	{
		public string idno { get; set; }
		public string StudentInfo { get; set; }
		public string ContactNo { get; set; }
		public string photoidno { get; set; }
		public StudentInformation(string idno,string Name,string ClassName,string ContactNo)
		{
			this.idno = idno;
			this.StudentInfo = Name+" ("+ClassName.ToUpper()+")";
			this.ContactNo = ContactNo;
			this.photoidno = "http://school-site.example/students/" + idno + ".jpg";
		}
	}
}
