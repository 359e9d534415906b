/*
 * Home screen of a Xamarin.Forms app that keeps the id and class given at construction and opens a
 * new page on the navigation stack for each menu button. Some target pages receive the id, some
 * the id and class, and the rest are built with no arguments. The quit button pops the top modal
 * page instead of the stack the other buttons push onto.
 */
using System;
using Xamarin.Forms;
using MySchoolApp;

namespace MySchoolApp
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Both values are assigned only in the constructor and are passed along unchanged to the
        /// pages that need them.
        /// </summary>
        string gID = "";
        string gClass = "";
        public HomePage(string idNo,string Class)
        {
            // This must run before the handlers can fire, because it builds the XAML buttons they
            // are attached to.
            InitializeComponent();
            gID = idNo;
            gClass = Class;
        }

        private void NoticeButton_Clicked(object sender, EventArgs e)
        {
            // The returned task is not awaited, so the handler returns before the page transition
            // has finished.
            Navigation.PushAsync(new NoticePage());
        }

        private void TimeTableButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new TimeTablePage(gID, gClass));
        }

        private void AcademicCalendarButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new AcademicCalendarPage());
        }

        private void ClassDiaryButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ClassDiaryPage(gID, gClass));
        }

        private void HomeWorkButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new HomeWorkPage(gID, gClass));
        }

        private void ExamScheduleButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ExamSchedulePage());
        }

        private void ExamResultButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ExamResultPage());
        }

        private void ContactUsButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new ContactUsPage());
        }

        private void Direct_Clicked(object sender, EventArgs e)
        {
            // Only the id is forwarded here, without the class.
            Navigation.PushAsync(new DirectPage(gID));
        }

        private void Group_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new GroupPage());
        }

        private void Fees_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Fees());
        }

        private void PhotoGalleryClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new PhotoGallery());
        }

        private void VideoGalleryClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new VideoGallery());
        }

        private void ProfileClicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new Profile(gID));
        }

        private void QuitButton_Clicked(object sender, EventArgs e)
        {
            // This removes the top page of the modal stack, not a page pushed by the other
            // handlers.
            Navigation.PopModalAsync();
        }
    }
}
