/*
 * Tests the site's sign-in paths and the pages around them. Most tests drive the site over
 * requests with Browser, fetching a page before posting it back. The licence check stops staff
 * sign-ins over the wire, so some tests instead build a session and run a page's Page_Load in
 * process with InProcess, reading its controls by reflection. Sql changes seed rows for one test,
 * and that test restores them in a finally block so later tests see the seed data again.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Npgsql;
using Xunit;

namespace CAP.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Signs in through one of the numbered boxes on Default.aspx: box picks the txtId/txtPwd
        /// pair and button names the image button that is clicked. In these tests box 1 with
        /// imgBtn1 is staff, 2 with imgBtn2 is student and 3 with imgBtn3 is parent. The page is
        /// fetched first so the post goes back from it, and the returned browser sits wherever the
        /// sign-in left it.
        /// </summary>
        private static Browser SignIn(string box, string id, string password, string button)
        {
            var browser = new Browser();
            browser.Get("Default.aspx");
            browser.Post("Default.aspx", new Dictionary<string, string> { { "txtId" + box, id }, { "txtPwd" + box, password } }, button);
            return browser;
        }

        /// <summary>
        /// Signs in with the management account on adminlogin.aspx. The permissions test uses the
        /// resulting session, which ends on Mgmt/mgmtaccount.aspx.
        /// </summary>
        private static Browser Chairman()
        {
            var browser = new Browser();
            browser.Get("adminlogin.aspx");
            browser.Post("adminlogin.aspx", new Dictionary<string, string> { { "txtId", "chairman" }, { "txtPwd", "chair123" } }, "imgBtn");
            return browser;
        }

        private static void Sql(string sql, params object[] values)
        {
            using (var con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAP"].ConnectionString))
            using (var cmd = new NpgsqlCommand(sql, con))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, values[i]);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads a non-public instance field, such as a control declared on a page, by reflection.
        /// A misspelt name makes GetField return null, and the GetValue call then throws.
        /// </summary>
        private static T Field<T>(object page, string name)
        {
            return (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        /// <summary>Runs a staff home's Page_Load with the session imgBtn1_Click leaves behind the licence for that sign-in.</summary>
        private static T StaffHome<T>(string code, string password) where T : Page, new()
        {
            // A fresh in-process request for the page's own .aspx with an empty session, which the
            // lines below then fill.
            InProcess.Context(typeof(T).Name + ".aspx", "", new Dictionary<string, object>());
            T page = InProcess.Create<T>();
            DataTable dt = null;
            // CheckLogIn answers an empty string when the code and encrypted password match, and
            // it fills dt by reference with the employee row that the session values come from.
            Assert.Equal("", new NsCAPDAL.CAPAdminDAL().CheckLogIn(code, General.EncryptFromBase64String(password), ref dt));
            DataRow dr = dt.Rows[0];
            var session = HttpContext.Current.Session;
            session["DepartmentId"] = dr["DepartmentId"];
            session["UserId"] = (int)Convert.ToInt16(dr["EmployeeId"]);
            session["UserName"] = dr["EmployeeName"];
            session["UserCode"] = code;
            session["EmpCode"] = dr["EmployeeCode"];
            session["LevelId"] = dr["LevelId"];
            session["DOB"] = dr["DOB"];
            session["IsHod"] = 0;
            // Page_Load then reads the session built above, just as it would after a real staff
            // sign-in.
            InProcess.Run(page, "Page_Load");
            return page;
        }

        /// <summary>
        /// Runs getuserpermissions.aspx in process with a chosen query and session and returns the
        /// text it wrote. This reaches staff sessions that a sign-in over the wire can't produce
        /// because of the licence check.
        /// </summary>
        private static string Permissions(string query, IDictionary<string, object> session)
        {
            InProcess.Context("getuserpermissions.aspx", query, session);
            InProcess.Run(InProcess.Create<getuserpermissions>(), "Page_Load");
            return InProcess.Answer();
        }

        [Fact]
        public void StudentSignsInToStudentMaster()
        {
            Browser browser = SignIn("2", "10A01", "student1", "imgBtn2");
            Assert.EndsWith("/StudentMaster.aspx", browser.Location.AbsolutePath);
            Assert.Contains("Hi...", browser.Element("lblUser"));

            // The student box checks the student's own password, so the parent password for the
            // same roll number is refused there.
            browser = SignIn("2", "10A01", "parent1", "imgBtn2");
            Assert.EndsWith("/Default.aspx", browser.Location.AbsolutePath);
            Assert.Equal("Invalid roll number/password", browser.Element("lblError1"));
        }

        [Fact]
        public void ParentSignsInToStudentMaster()
        {
            Browser browser = SignIn("3", "10A02", "parent2", "imgBtn3");
            Assert.EndsWith("/StudentMaster.aspx", browser.Location.AbsolutePath);
            Assert.Equal("Hi...Priya Sharma", browser.Element("lblUser"));

            // The parent box in turn refuses the student password, and it reports the error in its
            // own label, lblError2.
            browser = SignIn("3", "10A02", "student2", "imgBtn3");
            Assert.Equal("Invalid roll number/password", browser.Element("lblError2"));
        }

        [Fact]
        public void StaffSignInEndsAtTheLicenceAndItsSessionOpensTheHomes()
        {
            // A valid staff pair gets past the credential check and stops at the licence. The
            // staff code with another user's password is refused earlier, with the login message.
            Assert.Equal("Invalid license.", SignIn("1", "ADMIN", "admin123", "imgBtn1").Element("lblError"));
            Assert.Equal("Invalid login id/password", SignIn("1", "EMP001", "admin123", "imgBtn1").Element("lblError"));

            Assert.Equal("Welcome System Administrator", Field<Label>(StaffHome<AdminMaster1>("ADMIN", "admin123"), "lblUser").Text);
            // StaffHome leaves its session on HttpContext.Current, so the level read here is the
            // one Page_Load saw: 1 for the administrator and 2 for the staff member below.
            Assert.Equal(1, HttpContext.Current.Session["LevelId"]);
            Assert.Equal("Welcome Ravi Kumar", Field<Label>(StaffHome<main>("EMP001", "staff123"), "lblUser").Text);
            Assert.Equal(2, HttpContext.Current.Session["LevelId"]);
        }

        /// <summary>A sign-in posted from elsewhere carries the hex-encoded password in the form, not in the URL.</summary>
        [Fact]
        public void PostedSignInRunsTheSameHandlers()
        {
            // Encodes text as UTF-16 little-endian bytes, each written as two upper-case hex
            // digits with BitConverter's dashes removed. For example "a" gives bytes 61 00, which
            // become "61-00" and then "6100".
            Func<string, string> hex = text => BitConverter.ToString(Encoding.Unicode.GetBytes(text)).Replace("-", "");
            var browser = new Browser();
            // Category S sends the posted code and password to the student sign-in without any
            // click on the page.
            browser.PostContent("Default.aspx", new FormUrlEncodedContent(new Dictionary<string, string>
                { { "Usercode", "10B01" }, { "Password", hex("student3") }, { "Category", "S" } }));
            Assert.EndsWith("/StudentMaster.aspx", browser.Location.AbsolutePath);
            Assert.Equal("Hi...Kiran Rao", browser.Element("lblUser"));

            browser = new Browser();
            // Category E is the staff path, which ends at the same licence check as the staff box.
            browser.PostContent("Default.aspx", new FormUrlEncodedContent(new Dictionary<string, string>
                { { "Usercode", "ADMIN" }, { "Password", hex("admin123") }, { "Category", "E" } }));
            Assert.Equal("Invalid license.", browser.Element("lblError"));

            browser = new Browser();
            // The same values in the query string sign nobody in, and the browser stays on
            // Default.aspx.
            browser.Get("Default.aspx?Usercode=10B01&Password=" + hex("student3") + "&Category=S");
            Assert.EndsWith("/Default.aspx", browser.Location.AbsolutePath);
        }

        [Fact]
        public void DefaultListsTheNewsNewestFirst()
        {
            string html = new Browser().Get("Default.aspx");
            // Singleline lets "." cross line breaks. Because the regex names the three news items
            // in order, a different order fails the match, and the first item must also be
            // followed by its own news feed div.
            Assert.Matches(new Regex("id=\"divNews\".*<b>20-02-2026 : Semester examinations</b><br><div class='divnewsFeed' id='div_1'>The I Year I Semester"
                + ".*<b>10-02-2026 : Fee payment</b>.*<b>25-01-2026 : Annual sports meet</b>", RegexOptions.Singleline), html);
        }

        [Fact]
        public void EnterInTheStaffPasswordBoxClicksTheStaffSignIn()
        {
            var browser = new Browser();
            string html = browser.Get("Default.aspx");
            // Enter is key code 13. The staff password box's keypress handler turns it into a
            // jQuery click on imgBtn1, so the script file it needs must also be served.
            Assert.Matches("<input type=\"password\" name=\"txtPwd1\" id=\"txtPwd1\"[^>]* onkeypress=\"_onPwdKeyPress\\(\\)\"", html);
            Assert.Matches("function _onPwdKeyPress\\(\\) {\\s+if \\(event.keyCode == 13\\)\\s+\\$\\(\"#\" \\+ \"imgBtn1\"\\).click\\(\\);", html);
            Assert.Contains("<script type=\"text/javascript\" src=\"javascript/jquery/jquery.min.js\"></script>", html);
            Assert.Contains("jQuery", browser.Get("javascript/jquery/jquery.min.js"));
        }

        [Fact]
        public void DefaultDeletesTempPhotosNotMadeToday()
        {
            string old = Path.Combine(InProcess.SiteRoot, "TempPhotos", "signin-old.jpg");
            string today = Path.Combine(InProcess.SiteRoot, "TempPhotos", "signin-today.jpg");
            File.WriteAllText(old, "x");
            File.WriteAllText(today, "x");
            try
            {
                // Only the old file is aged, two days back; the other keeps today's time.
                File.SetLastWriteTime(old, DateTime.Now.AddDays(-2));
                Assert.Equal(DateTime.Now.AddDays(-2).Date, File.GetCreationTime(old).Date);
                // Loading Default.aspx runs the cleanup of TempPhotos, which must remove the aged
                // file and keep today's.
                new Browser().Get("Default.aspx");
                Assert.False(File.Exists(old));
                Assert.True(File.Exists(today));
            }
            finally
            {
                // File.Delete doesn't throw for a missing file, so this cleanup also works after
                // the page has already removed the old file.
                File.Delete(old);
                File.Delete(today);
            }
        }

        [Fact]
        public void AdminLoginGoesToTheManagementAccount()
        {
            var browser = new Browser();
            browser.Get("adminlogin.aspx");
            browser.Post("adminlogin.aspx", new Dictionary<string, string> { { "txtId", "chairman" }, { "txtPwd", "chair12" } }, "imgBtn");
            Assert.Equal("Invalid login id/password", browser.Element("lblError"));

            // A correct management sign-in goes to the management account page rather than
            // StudentMaster.
            Assert.EndsWith("/Mgmt/mgmtaccount.aspx", Chairman().Location.AbsolutePath);
        }

        [Fact]
        public void StudentMasterShowsTheStudentsHomeAndLogsOut()
        {
            Browser browser = SignIn("2", "10A01", "student1", "imgBtn2");
            Assert.Equal("Hi...Arjun Reddy", browser.Element("lblUser"));
            Assert.Contains("Semester examinations", browser.Element("divNews"));
            // divGreetings stays empty unless the date of birth matches today.
            Assert.Equal("", browser.Element("divGreetings"));
            Assert.Contains("CAP.StudentMaster.FillScreens(function (res)", browser.Html);
            Assert.Contains("<iframe name=\"capIframe\"", browser.Html);

            // The page's script fetches the menu through this Ajax method. Each link opens in the
            // capIframe frame, and the student's menu doesn't offer FIX ATTENDANCE.
            string menu = (string)browser.Ajax("StudentMaster", "FillScreens");
            Assert.Contains("<a class='menuLink' href='Student/profile.aspx' target='capIframe'>MY PROFILE</a>", menu);
            Assert.Contains("<a class='menuLink' href='Student/marks.aspx' target='capIframe'>MARKS</a>", menu);
            Assert.DoesNotContain("FIX ATTENDANCE", menu);
            // The photo path is built from the signed-in roll number.
            Assert.Equal("Photos/10A01.jpg", browser.Ajax("StudentMaster", "GetPhotoPath"));

            browser.Get("StudentMaster.aspx");
            // A postback with lnkLogOut as __EVENTTARGET runs its click handler. Afterwards
            // GetPhotoPath answers empty because the session no longer holds the student.
            browser.Post("StudentMaster.aspx", new Dictionary<string, string> { { "__EVENTTARGET", "lnkLogOut" } });
            Assert.EndsWith("/Default.aspx", browser.Location.AbsolutePath);
            Assert.Equal("", browser.Ajax("StudentMaster", "GetPhotoPath"));
        }

        [Fact]
        public void StudentMasterGreetsOnTheBirthday()
        {
            // Uses today's date in the site's Indian time, so the stored birthday falls on the day
            // the page checks even when the machine's local date differs.
            DateTime today = General.ConvertUTCTimeToIndianTime();
            // The birth year is fixed while month and day come from today, which makes the date of
            // birth an anniversary.
            Sql("UPDATE students SET dob = @p0 WHERE rollno = '10B01'", new DateTime(2007, today.Month, today.Day));
            try
            {
                Browser browser = SignIn("2", "10B01", "student3", "imgBtn2");
                Assert.Contains("Happy Birthday, Kiran Rao!", browser.Element("divGreetings"));
                Assert.Matches("id=\"divGreetings\" style=\"[^\"]*display:\\s*block", browser.Html);
                // Showing the greeting records the current year for the roll number in the
                // greeting-viewed table.
                Assert.Equal(today.Year.ToString(), new General().getGreetingViewedStatus("10B01").Rows[0]["Year"].ToString());

                // Seen this year already: shown again only on the day itself.
                Assert.Contains("Happy Birthday", SignIn("2", "10B01", "student3", "imgBtn2").Element("divGreetings"));
            }
            finally
            {
                // Puts back the seed date of birth and clears the viewed record so that other runs
                // start without a birthday.
                Sql("UPDATE students SET dob = '2007-07-25' WHERE rollno = '10B01'");
                Sql("DELETE FROM greetingviewed WHERE usercode = '10B01'");
            }
        }

        [Fact]
        public void GetUserPermissionsAnswersEachKindOfSession()
        {
            // Without any sign-in, the permissions page answers the expiry message instead of
            // flags.
            Assert.Equal("Session has expired", new Browser().Get("getuserpermissions.aspx"));
            // The management session gets seven flags, all set.
            Assert.Equal("1,1,1,1,1,1,1", Chairman().Get("getuserpermissions.aspx"));

            Browser student = SignIn("2", "10A01", "student1", "imgBtn2");
            // A student session answers six flags. Screen 2 allows only the first flag, and screen
            // 17 allows none.
            Assert.Equal("1,0,0,0,0,0", student.Get("getuserpermissions.aspx?ScreenId=2"));
            Assert.Equal("0,0,0,0,0,0", student.Get("getuserpermissions.aspx?ScreenId=17"));

            // A staff session with UserId 2 and LevelId 2 gets different flags per screen. The
            // page also accepts scrid as the key for the screen, and a user id above 32767 with no
            // rights gets all zeros.
            var staff = new Dictionary<string, object> { { "UserId", 2 }, { "LevelId", 2 } };
            Assert.Equal("1,1,1,0,1,0,0", Permissions("ScreenId=3", staff));
            Assert.Equal("1,1,1,1,1,1,1", Permissions("scrid=4", staff));
            Assert.Equal("0,0,0,0,0,0,0", Permissions("ScreenId=2", staff));
            Assert.Equal("0,0,0,0,0,0,0", Permissions("ScreenId=3", new Dictionary<string, object> { { "UserId", 40000 }, { "LevelId", 2 } }));
        }

        [Fact]
        public void NoAccessSignsOutAndScrollRenders()
        {
            Browser browser = SignIn("2", "10A01", "student1", "imgBtn2");
            // Showing noaccess.aspx ends the session, as the expiry answer from the permissions
            // page that follows proves.
            Assert.Contains("Log in again", browser.Get("noaccess.aspx"));
            Assert.Equal("Session has expired", browser.Get("getuserpermissions.aspx"));

            Assert.Contains("<marquee", browser.Get("scroll.aspx"));
            Assert.Equal(System.Net.HttpStatusCode.OK, browser.Status);
        }
    }
}
