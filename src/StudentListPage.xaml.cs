/*
 * Fetches a delimited text list of students over HTTP when the page is built, splits it into
 * records and fields, and binds the resulting StudentInformation objects to the list view;
 * selecting an item opens that student's profile by idno.
 */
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
			// Get is not awaited, so the constructor returns before the list and label are filled.
			Get(httpBaseUrl);	
		}

		public async void Get(string uri)
		{
			try
			{
				HttpResponseMessage response = await client.GetAsync(uri);
				response.EnsureSuccessStatusCode();
				byte[] bytes = response.Content.ReadAsByteArrayAsync().Result;
				string content = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				// Drops the body's first and last five characters; a body shorter than six
				// characters throws and shows the unavailable message.
				content = content.Substring(1);
				content = content.Substring(0, content.Length - 5);
				string[] recordSeparator = { "+##+" };
				string[] fieldSeparator = { "-!!-" };
				string[] records = content.Split(recordSeparator, StringSplitOptions.None);
				StudentInformation[] students = new StudentInformation[records.Length];
				lblMessage.Text = records.Length + " records";
				for (int i = 0; i < records.Length; i++)
				{
					try
					{
						string[] fields = records[i].Split(fieldSeparator, StringSplitOptions.None);
						// A record with fewer than four fields throws and is skipped, leaving a
						// null entry that the record count still includes.
						students[i] = new StudentInformation(fields[0], fields[1], fields[2], fields[3]);
					}
					catch (Exception)
					{

					}
				}									

				lstStudents.ItemsSource = students;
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
			// For example, "Ana" and "7b" give "Ana (7B)".
			this.StudentInfo = Name+" ("+ClassName.ToUpper()+")";
			this.ContactNo = ContactNo;
			this.photoidno = "http://school-site.example/students/" + idno + ".jpg";
		}
	}
}
