/*
 * These tests log in as one of three students and check the text of each student page. Most of
 * them show that data is filtered to the logged-in student's own class or ID. DatePage fills in a
 * page's date picker and requests that day, and InFrench runs the same steps under fr-FR to show
 * that the results do not change with the current culture. All of them run through Phone in the
 * App collection.
 */
using System;
using System.Globalization;

namespace MySchoolApp.Tests
{
    [Collection("App")]
    public class StudentTests
    {
        static Phone LoggedIn(string id, string password)
        {
            var phone = new Phone();
            phone.LogIn(id, password);
            return phone;
        }

        /// <summary>
        /// On the date pages the picker is item 1 and the show button is item 2; the date is given
        /// as yyyy-MM-dd.
        /// </summary>
        static string DatePage(string id, string password, string menuItem, string date)
        {
            var phone = LoggedIn(id, password);
            phone.Open(menuItem);
            return phone.Do("date 1 " + date, "tap 2");
        }

        // Runs the app on a device set to French, as the app's thread takes its culture.
        static string InFrench(Func<string> run)
        {
            // CurrentCulture belongs to the thread, so it is restored in finally; otherwise later
            // tests on that thread would run in French.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                return run();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EveryHomeButtonAndMenuItem_OpensItsPage()
        {
            // The two arrays line up by index: the home buttons are numbered 1 to 14 in this
            // order, and each menu label opens the page with the matching title, even where the
            // wording differs, as with Notice and Home Work.
            var titles = new[]
            {
                "Notice Board", "Time Table", "Academic Calendar", "Class Diary", "Homework", "Exam Schedule", "Exam Result",
                "Contact Us", "Direct Msg", "Group Msg", "Fees", "Photo Gallery", "Video Gallery", "Profile",
            };
            var menu = new[]
            {
                "Notice", "Time Table", "Academic Calendar", "Class Diary", "Home Work", "Exam Schedule", "Exam Result",
                "Contact Us", "Direct Msg", "Group Msg", "Fees", "Photo Gallery", "Video Gallery", "Profile",
            };
            var phone = LoggedIn("S101", "maple7");
            for (int i = 0; i < titles.Length; i++)
            {
                Assert.StartsWith("== " + titles[i] + ", SELLEVO ==", phone.Do("tap " + (i + 1)));
                // "back" must return to the home page before the next button number is tapped, or
                // that number would be read against the wrong screen.
                Assert.StartsWith("== Sample International School", phone.Do("back"));
            }
            for (int i = 0; i < titles.Length; i++)
                Assert.StartsWith("== " + titles[i] + ", SELLEVO ==", phone.Open(menu[i]));
        }

        [Fact]
        public void Logout_FromHomeOrMenu_ReturnsToLogin()
        {
            var phone = LoggedIn("S101", "maple7");
            // Button 15 comes right after the fourteen page buttons and logs the student out.
            Assert.StartsWith("== Login ==", phone.Do("tap 15"));

            phone.LogIn("S101", "maple7");
            Assert.StartsWith("== Login ==", phone.Open("Logout"));
        }

        [Fact]
        public void Notice_ShowsEveryNotice_WithItsMarkupCharactersAsText()
        {
            var page = LoggedIn("S101", "maple7").Open("Notice");
            Assert.Contains("Winter Break (01-Dec-2026)", page);
            // The apostrophe, angle brackets and ampersand must appear as written.
            Assert.Contains("Parents' Meeting <Hall A> (05-Dec-2026)\nParents & guardians meet", page);
        }

        [Fact]
        public void TimeTable_ShowsTheStudentsClassOnly()
        {
            var page = LoggedIn("S201", "birch8").Open("Time Table");
            Assert.Contains("Class Time Table for 8B\nDays  |  1st  |  2nd  |  3rd  |  4th  |  5th\nTime | 08:00", page);
            Assert.Contains("Monday | Physics | Algebra | Literature | Chemistry | Civics", page);
            // Maths shows up in the 7A diary, so its absence here means the 8B timetable holds no
            // other class's subjects.
            Assert.DoesNotContain("Maths", page);
        }

        [Fact]
        public void AcademicCalendar_ShowsEachItemWithItsDate()
        {
            var page = LoggedIn("S101", "maple7").Open("Academic Calendar");
            Assert.Contains("Annual Sports Day\n12-Dec-2026\nWinter Break begins\n23-Dec-2026", page);
        }

        [Fact]
        public void ClassDiary_ShowsTheChosenDatesTopicsOfTheStudentsClass()
        {
            var page = DatePage("S102", "cedar7", "Class Diary", "2026-12-07");
            // The header shows the chosen day as dd-MMM-yyyy followed by its weekday name.
            Assert.Contains("Class Diary for 07-Dec-2026, Monday", page);
            Assert.Contains("(1) Maths\nFractions: adding unlike denominators\n(2) English", page);
            Assert.DoesNotContain("Letter writing", page);
            // Entries from other dates or classes must not appear.
            Assert.DoesNotContain("Newton", page);

            // The same day must give the same topics under fr-FR, so the date sent for the request
            // cannot follow the current culture's format.
            Assert.Contains("(1) Maths\nFractions", InFrench(() => DatePage("S102", "cedar7", "Class Diary", "2026-12-07")));
        }

        [Fact]
        public void HomeWork_ShowsTheChosenDatesHomeworkOfTheStudentsClass()
        {
            var page = DatePage("S201", "birch8", "Home Work", "2026-12-08");
            Assert.Contains("Homework Assigned for 08-Dec-2026, Tuesday", page);
            Assert.Contains("(1) Biology\nLabel the parts of a cell", page);
            Assert.DoesNotContain("worksheet", page);
            Assert.DoesNotContain("Exercise", page);

            Assert.Contains("(1) Biology\nLabel the parts of a cell", InFrench(() => DatePage("S201", "birch8", "Home Work", "2026-12-08")));
        }

        [Fact]
        public void ContactUs_ShowsNamesAndNumbers()
        {
            var page = LoggedIn("S101", "maple7").Open("Contact Us");
            Assert.Contains("School Office\n5550100\nTransport Desk\n5550111", page);
        }

        [Fact]
        public void DirectMsg_ShowsTheStudentsOwnMessagesOnly()
        {
            var page = LoggedIn("S101", "maple7").Open("Direct Msg");
            Assert.Contains("03-Dec-2026 09:15 | Please bring your library card on Monday.", page);
            // Another student's direct message must not appear on this page.
            Assert.DoesNotContain("sports teacher", page);
        }

        [Fact]
        public void GroupMsg_ShowsTheGroupMessages()
        {
            var page = LoggedIn("S201", "birch8").Open("Group Msg");
            Assert.Contains("05-Dec-2026 12:30 | Uniform check on Friday.", page);
        }

        [Fact]
        public void PhotoGallery_ShowsEachPhotoUnderItsTitleAndDate()
        {
            var page = LoggedIn("S101", "maple7").Open("Photo Gallery");
            // Each photo comes after a line holding its title and date.
            Assert.Contains("Science Fair, 20-Nov-2026\n[image http://school.example/gallery/science-fair.jpg]", page);
        }

        [Fact]
        public void Profile_ShowsTheStudentsOwnDetails()
        {
            var page = LoggedIn("S201", "birch8").Open("Profile");
            Assert.Contains("[image http://www.schoolsite.example/students/S201.jpg]\nId No: S201\nName: Chitra Nair\nClass: 8B", page);
            // Every field comes from the logged-in student's own record.
            Assert.Contains("Mother: Divya Nair\nAddress: 44 Mill Lane, Northshire\nDate of Birth: 30-Jan-2012\nContact No: 5550201", page);
        }
    }
}
