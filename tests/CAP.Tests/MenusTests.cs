/*
 * Tests the admin homes AdminMaster and AdminMaster1, updatescreenid.aspx and main.aspx. Some
 * tests go over HTTP through Browser; others run main's code in this process through InProcess
 * with a staff session built by StaffSession. Menu HTML returned by Ajax or GetLinks is matched
 * with regular expressions. The encrypted link tokens pulled out of it are passed back to
 * CheckAuthentication, which must map them to folder and page. Execute restores the screens rows
 * around each test. Chairman signs in as a level-one user, and Field reads the page's private
 * controls by reflection.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Npgsql;
using Xunit;

namespace CAP.Tests
{
    /// <summary>
    /// Admin and staff homes and their menus. updatescreenid.aspx encrypts whatever the screens table
    /// holds, so every test starts from the seed's plain screens and puts them back after.
    /// </summary>
    public class MenusTests : IDisposable
    {
        // The screens of db/seed.sql: id, name, link page.
        private static readonly object[][] SeedScreens =
        {
            new object[] { 1, "Users", "users.aspx" },
            new object[] { 2, "Masters", null },
            new object[] { 3, "Departments", "departments.aspx" },
            new object[] { 4, "Designations", "designations.aspx" },
            new object[] { 5, "Attendance", "attendance.aspx" },
            new object[] { 6, "Marks Entry", "marksentry.aspx?type=I" }
        };

        /// <summary>
        /// xUnit creates a new instance for every test, so the constructor runs before each test
        /// and Dispose runs after it.
        /// </summary>
        public MenusTests() { Execute(null); }

        public void Dispose() { Execute(null); }

        /// <summary>Puts the seed's screens back, then runs the given statement (its @code is EMP001) if any.</summary>
        private static void Execute(string sql)
        {
            // Uses the test configuration's CAP connection string, the same database the site
            // uses.
            using (var con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAP"].ConnectionString))
            {
                con.Open();
                foreach (object[] s in SeedScreens)
                {
                    using (var cmd = new NpgsqlCommand("UPDATE screens SET screenname = @name, linkpage = @link WHERE screenid = @id", con))
                    {
                        cmd.Parameters.AddWithValue("id", s[0]);
                        cmd.Parameters.AddWithValue("name", s[1]);
                        // A null link page is written as DBNull.Value so the column becomes SQL
                        // NULL, as it is for Masters.
                        cmd.Parameters.AddWithValue("link", s[2] ?? DBNull.Value);
                        cmd.ExecuteNonQuery();
                    }
                }
                // The extra statement runs after the reset on the same connection. Only @code is
                // bound, so it may use no other parameter.
                if (sql != null)
                {
                    using (var cmd = new NpgsqlCommand(sql, con))
                    {
                        cmd.Parameters.AddWithValue("code", "EMP001");
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>Signs in at adminlogin.aspx (level 1; its page after is outside the project) and runs updatescreenid.aspx.</summary>
        private static Browser Chairman(bool updateScreens)
        {
            var browser = new Browser();
            browser.Get("adminlogin.aspx");
            // Signs in with the seeded admin account by posting the form with the imgBtn image
            // button, so the session cookie stays in this Browser.
            browser.Post("adminlogin.aspx", new Dictionary<string, string> { { "txtId", "chairman" }, { "txtPwd", "chair123" } }, "imgBtn");
            if (updateScreens)
                Assert.StartsWith("Success", browser.Get("updatescreenid.aspx"));
            return browser;
        }

        private static Dictionary<string, object> StaffSession(string dob)
        {
            // Values as a level-two staff sign-in would leave them. dob is a parameter so the
            // birthday test can pass today's date.
            return new Dictionary<string, object>
            {
                { "UserId", 2 }, { "UserName", "Ravi Kumar" }, { "UserCode", "EMP001" }, { "EmpCode", "EMP001" },
                { "LevelId", 2 }, { "DOB", dob }, { "IsHod", 0 }, { "DepartmentId", 2 }
            };
        }

        private static T Field<T>(object page, string name)
        {
            // Reads a non-public instance field of the page's type and casts it to T, typically
            // one of its controls.
            return (T)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
        }

        [Fact]
        public void UpdateScreenIdWritesNameTildeIdAndEncryptedLinkPages()
        {
            // Before it runs, the plain names (such as "Designations", Base64 of no whole cipher block) show no screen.
            Assert.DoesNotContain("USERS", (string)new Browser().Ajax("AdminMaster1", "FillLinks", 1, "Admin", "Administration"));
            // A fresh Browser with no sign-in runs the update.
            Assert.StartsWith("Success", new Browser().Get("updatescreenid.aspx"));
            using (var con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAP"].ConnectionString))
            using (var da = new NpgsqlDataAdapter("SELECT screenid, screenname, linkpage FROM screens ORDER BY screenid", con))
            {
                var dt = new DataTable();
                da.Fill(dt);
                // With ORDER BY screenid and seed ids 1 to 6, row 2 is screen 3. Its name decrypts
                // to name, tilde, id: "Departments~3".
                Assert.Equal("Departments~3", General.DecryptFromBase64String(dt.Rows[2]["screenname"].ToString(), "SCREEN_NAME_KEY"));
                // Screen 6's link keeps its query string when encrypted and decrypted.
                Assert.Equal("marksentry.aspx?type=I", General.DecryptFromBase64String(dt.Rows[5]["linkpage"].ToString(), "LINK_PAGE_KEY"));
                // Screen 2 has no link page, and the update leaves it NULL.
                Assert.Equal(DBNull.Value, dt.Rows[1]["linkpage"]);
            }
        }

        [Fact]
        public void AdminMaster1MenuOpensScreensForLevelOneAndLogsOutToLogoutHtml()
        {
            Browser browser = Chairman(true);
            browser.Get("AdminMaster1.aspx");
            // The page's script loads the menu for level 1 through LoadLinks.
            Assert.Contains("LoadLinks(1,'Admin','Administration')", browser.Html);
            Assert.Contains("name=\"capIframe\"", browser.Html);

            // FillLinks writes screen names in capitals. Masters, which has no link page, becomes
            // a hover group: _OnMouseOver(2,this,2) opens div_2, which holds Departments and
            // Designations.
            string menu = (string)browser.Ajax("AdminMaster1", "FillLinks", 1, "Admin", "Administration");
            Assert.Contains("USERS</span>", menu);
            Assert.Contains("_OnMouseOver(2,this,2)", menu);
            Assert.Matches("<div id='div_2'.*DEPARTMENTS.*DESIGNATIONS.*</div>", menu);
            // Captures the encrypted token that the Users link passes to ChangeLinkColor.
            string users = Regex.Match(menu, "ChangeLinkColor\\(this,'Admin','([^']+)'\\)\" id='MenuLink").Groups[1].Value;
            // CheckAuthentication turns folder plus token back into the path "Admin/users.aspx".
            Assert.Equal("Admin/users.aspx", browser.Ajax("AdminMaster1", "CheckAuthentication", "Admin", users));

            // The page is fetched again so the logout postback carries that page's own hidden
            // fields.
            browser.Get("AdminMaster1.aspx");
            browser.Post("AdminMaster1.aspx", new Dictionary<string, string> { { "__EVENTTARGET", "lnkLogOut" } });
            Assert.EndsWith("/logout.html", browser.Location.AbsolutePath);
            Assert.Contains("href=\"Default.aspx\"", browser.Html);
            // After logout the same token is answered with "SE" instead of a path.
            Assert.Equal("SE", browser.Ajax("AdminMaster1", "CheckAuthentication", "Admin", users));
        }

        [Fact]
        public void AdminMasterMenuListsScreensAndLogsOutToDefault()
        {
            Browser browser = Chairman(true);
            browser.Get("AdminMaster.aspx");
            Assert.Contains("LoadLinks(1,'Admin','Administration')", browser.Html);

            string menu = (string)browser.Ajax("AdminMaster", "FillLinks", 1, "Admin", "Administration");
            // AdminMaster puts the plain folder/page path in the menu, with the element id
            // MenuLink followed by the screen id.
            Assert.Contains("ChangeLinkColor(this,'Admin/users.aspx')\" id='MenuLink1' class='leftMenu'>USERS</a>", menu);
            Assert.Contains("ChangeLinkColor(this,'Admin/departments.aspx')\" id='MenuLink3' class='leftMenu'>DEPARTMENTS</a>", menu);

            browser.Get("AdminMaster.aspx");
            browser.Post("AdminMaster.aspx", new Dictionary<string, string> { { "__EVENTTARGET", "lnkLogOut" } });
            Assert.EndsWith("/Default.aspx", browser.Location.AbsolutePath);
        }

        [Fact]
        public void MainShowsStaffModulesAndMenusAndOpensTheirPages()
        {
            // The screens must be encrypted before main builds its menus. The rest of the test
            // runs in this process.
            new Browser().Get("updatescreenid.aspx");
            // The context must be set before Create, because Create binds the page's fields to
            // HttpContext.Current.
            InProcess.Context("main.aspx", "", StaffSession("01-Jan-1980"));
            main page = InProcess.Create<main>();
            // With no arguments, Run calls Page_Load with (page, EventArgs.Empty).
            InProcess.Run(page, "Page_Load");
            Assert.Equal("Welcome Ravi Kumar", Field<Label>(page, "lblUser").Text);
            string modules = Field<HtmlGenericControl>(page, "divMenuLinks").InnerHtml;
            Assert.Contains("LoadLinks(1,'ADMIN','ADMIN','", modules);
            Assert.Contains("LoadLinks(2,'ACADEMICS','ACADEMICS','", modules);
            Assert.Contains("LoadLinks(1000)", modules);
            Assert.Contains("CORRESPONDENCE", Field<HtmlGenericControl>(page, "divLeftMenu").InnerHtml);
            Assert.Contains("Semester examinations", Field<HtmlGenericControl>(page, "divNews").InnerHtml);
            // The DOB is not today, so no greeting is written.
            Assert.Equal("", Field<HtmlGenericControl>(page, "divGreetings").InnerHtml);

            // The last argument is the level of the staff session.
            string academics = page.GetLinks(2, "ACADEMICS", "ACADEMICS", 2);
            Assert.Contains("name='ACADEMICS/attendance.aspx?scrid=5'", academics);
            Match marks = Regex.Match(academics, "ShowPage\\('ACADEMICS','([^']+)',this,'([^']*)'\\)\" id='MenuLink\\d+'>MARKS ENTRY<");
            // Screen 6's link "marksentry.aspx?type=I" yields the suffix "?scrid=6&type=I", while
            // its token decrypts to the path alone, "ACADEMICS/marksentry.aspx".
            Assert.Equal("?scrid=6&type=I", marks.Groups[2].Value);
            Assert.Equal("ACADEMICS/marksentry.aspx", page.CheckAuthentication("ACADEMICS", marks.Groups[1].Value));

            string admin = page.GetLinks(1, "ADMIN", "ADMIN", 2);
            Assert.Contains("_OnMouseOver(2,this,2)", admin);
            // Departments sits in Masters' hover div and gets an empty query suffix.
            Match departments = Regex.Match(admin, "<div id='div_2'.*ShowPage\\('ADMIN','([^']+)',this,''\\)\">Departments<");
            Assert.Equal("ADMIN/departments.aspx", page.CheckAuthentication("ADMIN", departments.Groups[1].Value));
            // The modules ADMINISTRATION and STAFF open pages in the folders Admin and Employee.
            Assert.Matches("ShowPage\\('Admin','[^']+',this,'\\?scrid=1'\\)", page.GetLinks(1, "ADMINISTRATION", "ADMINISTRATION", 2));
            Assert.Matches("ShowPage\\('Employee','[^']+',this,'\\?scrid=1'\\)", page.GetLinks(1, "STAFF", "STAFF", 2));
            Assert.Equal(0, page.CheckEmployeeDesignation());
            // The photo path is built from the session's employee code.
            Assert.Equal("Photos/EMP001.jpg", page.GetPhotoPath());
        }

        [Fact]
        public void MainGreetsOnTheBirthdayOnceAYear()
        {
            // Today's date in the zone General uses, formatted like StaffSession's DOB.
            string today = General.ConvertUTCTimeToIndianTime().ToString("dd-MMM-yyyy");
            try
            {
                InProcess.Context("main.aspx", "", StaffSession(today));
                main page = InProcess.Create<main>();
                InProcess.Run(page, "Page_Load");
                Assert.Contains("Happy Birthday, Ravi Kumar", Field<HtmlGenericControl>(page, "divGreetings").InnerHtml);

                InProcess.Context("main.aspx", "", StaffSession(today));
                page = InProcess.Create<main>();
                InProcess.Run(page, "Page_Load");
                // The second load on the same day shows no greeting, because the first load
                // recorded that the greeting was seen.
                Assert.Equal("", Field<HtmlGenericControl>(page, "divGreetings").InnerHtml);
            }
            finally
            {
                // Deletes the EMP001 rows in greetingviewed, so the next run greets again. Execute
                // also restores the screens first.
                Execute("DELETE FROM greetingviewed WHERE usercode = @code");
            }
        }

        [Fact]
        public void MainRefusesTheLevelOneSession()
        {
            // The screens are not updated, because main answers level-one sessions before reading
            // any menus.
            Browser browser = Chairman(false);
            // FillLinks, CheckAuthentication and CheckEmployeeDesignation each refuse the session
            // in their own form.
            Assert.Equal("Session Expired", browser.Ajax("main", "FillLinks", 2, "ACADEMICS", "ACADEMICS"));
            Assert.Equal("SE", browser.Ajax("main", "CheckAuthentication", "ACADEMICS", "x"));
            Assert.Equal(-1, browser.Ajax("main", "CheckEmployeeDesignation"));
        }
    }
}
