/*
 * Acts as the menu-and-content shell for one student after sign-in. The constructor writes the
 * student's ID, name and class into the side-menu labels, keeps the ID and class in fields, and
 * shows the home page as the detail. Each menu handler replaces Detail with a new NavigationPage
 * around the chosen page, passing the stored ID and/or class to the pages that take them, then
 * hides the menu. The quit handler pops the modal page on top of the stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MySchoolApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Set once by the constructor and read by later handlers to pass the student's ID and
        /// class on to the pages that take them.
        /// </summary>
        private string gID = "";
        private string gClass = "";

        public MainPage(string idNo, string name, string Class)
        {
            // Must run first, because it creates the named labels that the next lines write to.
            InitializeComponent();

            // Builds the header from the name and class, so name "Name" and class "5B" give "Name,
            // 5B".
            lblStudentInformation.Text = name + ", " + Class;
            gID = idNo;
            gClass = Class;
            lblIDNo.Text = idNo;
            lblName.Text = name;
            lblClass.Text = Class;

            // The home page is the first detail, and the menu starts closed.
            Detail = new NavigationPage(new HomePage(gID, gClass));
            IsPresented = false;
        }

        private void NoticeButton_Clicked(object sender, EventArgs e)
        {
            // Every visit builds a fresh page, so no page state is carried over between visits.
            Detail = new NavigationPage(new NoticePage());

            IsPresented = false;
        }

        private void TimeTableButton_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new TimeTablePage(gID, gClass));

            IsPresented = false;
        }

        private void AcademicCalendarButton_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new AcademicCalendarPage());

            IsPresented = false;
        }

        private void ClassDiaryButton_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new ClassDiaryPage(gID, gClass));

            IsPresented = false;
        }

        private void HomeWorkButton_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new HomeWorkPage(gID, gClass));

            IsPresented = false;
        }

        private void ExamScheduleButton_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new ExamSchedulePage());

            IsPresented = false;
        }

        private void ExamResultButton_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new ExamResultPage());

            IsPresented = false;
        }

        private void ContactUsButton_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new ContactUsPage());

            IsPresented = false;
        }

        private void Direct_Clicked(object sender, EventArgs e)
        {
            // Direct and Profile receive only the ID, not the class.
            Detail = new NavigationPage(new DirectPage(gID));

            IsPresented = false;
        }

        private void Group_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new GroupPage());

            IsPresented = false;
        }

        private void Fees_Clicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new Fees());

            IsPresented = false;
        }

        private void PhotoGalleryClicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new PhotoGallery());

            IsPresented = false;
        }

        private void VideoGalleryClicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new VideoGallery());

            IsPresented = false;
        }

        private void ProfileClicked(object sender, EventArgs e)
        {
            Detail = new NavigationPage(new Profile(gID));

            IsPresented = false;
        }

        private void QuitButton_Clicked(object sender, EventArgs e)
        {
            // The returned task is not awaited, so this handler returns before the pop finishes.
            Navigation.PopModalAsync();
        }
    }
}
