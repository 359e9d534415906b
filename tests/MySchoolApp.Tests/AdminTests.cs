/*
 * These tests drive the admin side of the app through Phone, and each one starts from a fresh
 * admin login. Anything the admin sends is then checked from a separate Phone that logs in as a
 * student, so the message has to travel through the school server and not stay inside one session.
 * Each form checks its prompts in field order: tapping Send names the first empty field, and only
 * a fully filled form is sent. Every test here joins the "App" collection, so the tests run one at
 * a time against the shared server fixture.
 */
using System;
using System.IO;

namespace MySchoolApp.Tests
{
    /// <summary>
    /// Joining this collection gives the class the SchoolServer fixture, whose constructor routes
    /// every HttpClient request to the server process, and it keeps these tests from running
    /// alongside other classes that share Forms statics.
    /// </summary>
    [Collection("App")]
    public class AdminTests
    {
        static Phone Admin()
        {
            var phone = new Phone();
            phone.LogIn("admin", "office1");
            return phone;
        }

        /// <summary>
        /// Uses a new Phone, so the student session is separate from the admin session that sent
        /// the data.
        /// </summary>
        static string StudentPage(string id, string password, string menuItem)
        {
            var phone = new Phone();
            phone.LogIn(id, password);
            return phone.Open(menuItem);
        }

        [Fact]
        public void StudentList_ShowsTheStudents_AndSelectingOneOpensTheProfileToCall()
        {
            var phone = Admin();
            var list = phone.Tap("Student List");
            Assert.Contains("3 records", list);
            // The bracketed number at the start of the row is the one that "select 2" uses below.
            Assert.Contains("[2] [image http://school-site.example/students/S102.jpg]  Ben Joseph (7A)  5550102", list);

            var profile = phone.Do("select 2");
            Assert.StartsWith("== Student Profile, SELLEVO ==", profile);
            Assert.Contains("Id No: S102\nName: Ben Joseph", profile);
            // Do puts console output ahead of the screen, so the opened tel address comes first in
            // the returned text.
            Assert.StartsWith("[open tel:5550102]", phone.Tap("Call"));
        }

        [Fact]
        public void Notice_AsksForTitleAndText_AndWhatItSendsShowsOnTheNoticeBoard()
        {
            var phone = Admin();
            phone.Tap("Notice");
            Assert.Contains("Enter Title", phone.Tap("Send"));
            // The ampersand, slash and angle brackets check that markup characters reach the board
            // as plain text.
            phone.Type("Title", "Trip to the Zoo & Park/Lake");
            Assert.Contains("Enter Notice", phone.Tap("Send"));
            phone.Type("Notice", "Bring <lunch>, 100% fun?");
            Assert.Contains("Notice Sent", phone.Tap("Send"));

            var board = StudentPage("S102", "cedar7", "Notice");
            // The board shows the title followed by the sending day's date in dd-MMM-yyyy form.
            Assert.Contains("Trip to the Zoo & Park/Lake (" + DateTime.Now.ToString("dd-MMM-yyyy") + ")\nBring <lunch>, 100% fun?", board);
        }

        [Fact]
        public void DirectMessage_ReachesThatStudentOnly_AndAnUnknownIdIsReported()
        {
            var phone = Admin();
            phone.Tap("Direct Message");
            Assert.Contains("Enter Student ID No", phone.Tap("Send"));
            phone.Type("Student ID No", "S999");
            Assert.Contains("Enter Message", phone.Tap("Send"));
            phone.Type("Message", "See me at 2/3 past noon");
            // An unknown ID is reported only once both fields are filled; retyping just the ID
            // then sends the message that is still in the entry.
            Assert.Contains("No Student with ID No S999", phone.Tap("Send"));
            phone.Type("Student ID No", "S201");
            Assert.Contains("Message Sent", phone.Tap("Send"));

            Assert.Contains("| See me at 2/3 past noon", StudentPage("S201", "birch8", "Direct Msg"));
            // A second student's page must not show it, so delivery is to the named ID only.
            Assert.DoesNotContain("See me", StudentPage("S101", "maple7", "Direct Msg"));
        }

        [Fact]
        public void GroupMessage_ShowsOnEveryStudentsGroupPage()
        {
            var phone = Admin();
            phone.Tap("Group Message");
            Assert.Contains("Enter Message", phone.Tap("Send"));
            phone.Type("Message", "Library closes early today");
            Assert.Contains("Message Sent", phone.Tap("Send"));

            Assert.Contains("| Library closes early today", StudentPage("S101", "maple7", "Group Msg"));
            // S101 (class 7A) and S201 (class 8B) both see it, so a group message is not limited
            // to one class.
            Assert.Contains("| Library closes early today", StudentPage("S201", "birch8", "Group Msg"));
        }

        [Theory]
        [InlineData("Photo Upload", "Photo")]
        [InlineData("Video Upload", "Video")]
        public void Upload_HasNoCamera_AndReportsWhereThePickedFileIs(string button, string kind)
        {
            var phone = Admin();
            phone.Tap(button);
            Assert.StartsWith("[alert] No Camera:", phone.Tap("Take " + kind));

            // The reader gives the picker a folder path line followed by an empty line as console
            // input.
            Console.SetIn(new StringReader("/sdcard/DCIM/sports-day\n\n"));
            Assert.Contains("[alert] " + kind + " Selected: Location: /sdcard/DCIM/sports-day [OK]", phone.Tap("Pick " + kind));
            // A second Pick on the same page must raise no further alert.
            Assert.DoesNotContain("[alert]", phone.Tap("Pick " + kind));
        }

        [Fact]
        public void Logout_ReturnsToLogin()
        {
            Assert.StartsWith("== Login ==", Admin().Tap("Logout"));
        }
    }
}
