/*
 * Checks each user control on controls.aspx and on empsearch.aspx by comparing its rendered HTML
 * and the option lists or JSON its Ajax methods return with seed data. A test that needs extra
 * rows deletes any leftovers before inserting them, and it deletes them again in finally. One test
 * loads the controls in process under a hand-made session, so that an id outside the signed-in
 * seed users can be used. Execute is internal because the printing tests call it as well.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using Npgsql;
using Xunit;

namespace CAP.Tests
{
    /// <summary>
    /// The user controls on their example page controls.aspx, and empsearch.aspx: each page as it
    /// renders, then the Ajax methods its script calls. The chairman's sign-in (UserId -1, LevelId 1)
    /// gives the session that the controls fill their lists from.
    /// </summary>
    public class UserControlsTests
    {
        /// <summary>
        /// Signs in as the chairman and then loads controls.aspx, so the Ajax calls that follow are
        /// made from that page with the chairman's session.
        /// </summary>
        private static Browser SignedIn()
        {
            var browser = new Browser();
            browser.Get("adminlogin.aspx");
            browser.Post("adminlogin.aspx", new Dictionary<string, string> { { "txtId", "chairman" }, { "txtPwd", "chair123" } }, "imgBtn");
            browser.Get("controls.aspx");
            return browser;
        }

        /// <summary>
        /// Turns an Ajax result into JSON text so that its keys and values can be searched as plain
        /// strings.
        /// </summary>
        private static string Json(object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }

        [Fact]
        public void ReportHeadShowsTheCollege()
        {
            var browser = new Browser();
            browser.Get("controls.aspx");
            // Control ids on the page carry the master page prefix ctl00_CapPlaceHolder_ before
            // the control's own id. The report head fills even without a sign-in.
            Assert.Equal("Hillcrest College", browser.Element("ctl00_CapPlaceHolder_reportHead1_lblCollege"));
            Assert.Equal("HC01", browser.Element("ctl00_CapPlaceHolder_reportHead1_lblCode"));
        }

        [Fact]
        public void CourseBranchSemesterFillsBranchesAndSections()
        {
            Browser browser = SignedIn();
            Assert.Contains("Computer Science and Engineering", browser.Element("ctl00_CapPlaceHolder_courseBranchSemester1_ddlBranch"));
            Assert.Contains("onchange=\"CBSCourseOnChange();\"", browser.Html);
            // For course 2 the answer holds both the branches and the semesters, which is why the
            // JSON has both BranchName and SemesterId keys.
            string mba = Json(browser.Ajax("CourseBranchSemester", "CBSGetBranches", 2));
            Assert.Contains("\"BranchName\":\"Finance\"", mba);
            Assert.Contains("\"SemesterId\":9", mba);
            Assert.Equal(3, browser.Ajax("CourseBranchSemester", "GetNoOfSections", 1, 1, 2025));
        }

        [Fact]
        public void ExamTypesListsInternalExams()
        {
            Browser browser = SignedIn();
            // &#39; is the encoded apostrophe inside the rendered attribute. Internal exams are
            // filled on load with the argument 'I'.
            Assert.Contains("FillInternalExams(&#39;I&#39;);", browser.Html);
            // The internal exams answer leaves out the lab internal exam.
            string exams = Json(browser.Ajax("ExamTypes", "GetInternalExams", 1, 3));
            Assert.Contains("{\"ExamId\":1,\"ExamName\":\"Mid Term - I\"}", exams);
            Assert.DoesNotContain("Lab Internal", exams);

            browser.Get("controls.aspx");
            // Choosing the internal radio button posts back, and the page again registers the
            // control's script object under CAP["ExamTypes"].
            browser.Post("controls.aspx", new Dictionary<string, string> { { "ctl00$CapPlaceHolder$examTypes1$RadExam", "radInternal" } });
            Assert.Contains("CAP[\"ExamTypes\"] = {", browser.Html);
        }

        [Fact]
        public void CourseBatchControlFillsBranchesBatchesAndSubjects()
        {
            Browser browser = SignedIn();
            Assert.Contains("onchange=\"_uctl_fillBatchAndBranch()\"", browser.Html);
            // The answer is three HTML strings: a branch select, the batch options and the
            // semester options. A batch option carries its semester id as value, the semester name
            // as title and the regulation as name, while the 2021 batch comes back with value -1
            // and an empty title.
            var lists = (object[])browser.Ajax("CourseBatchControl", "FillBatchesAndBranches", 1, "", "", "-Select-", true);
            Assert.Contains("<select id='utclddlBranch' onchange='fillUCTLSubjects()'><option value='0'>-Select-</option><option value='1'>Computer Science and Engineering</option>", (string)lists[0]);
            Assert.Contains("<option value='3' title='II Year I Semester' name='R22'>2024</option>", (string)lists[1]);
            Assert.Contains("<option value='-1' title='' name='R20'>2021</option>", (string)lists[1]);
            Assert.Contains("<option value='3' title='2024'>II Year I Semester</option>", (string)lists[2]);
            string subjects = (string)browser.Ajax("CourseBatchControl", "FillSubjects_UCTL", 1, 1, 3, 2024);
            Assert.Contains("<option value='4'>Data Structures</option>", subjects);

            // Without a signed-in user (the session expired) the lists are left empty.
            Assert.Equal(new object[3], (object[])new Browser().Ajax("CourseBatchControl", "FillBatchesAndBranches", 1, "", "", "-Select-", true));
        }

        [Fact]
        public void WUCCourseBranchFillsBranchesAndSemesters()
        {
            Browser browser = SignedIn();
            Assert.Contains("onchange=\"_fillWUCBranchSemester()\"", browser.Html);
            // The two lists come back joined by '~': branches first, semesters second.
            string[] lists = ((string)browser.Ajax("WUCCourseBranch", "FillWUCBranchAndSemester", 2, "", "")).Split('~');
            Assert.Contains("<option value='3'>Finance</option>", lists[0]);
            Assert.Contains("<option value='9' title='2025'>I Year I Semester</option>", lists[1]);
        }

        /// <summary>Staff ids run past 16 bits; each control lists that user's own course, branch and semester.</summary>
        [Fact]
        public void ControlsListTheCoursesOfAUserWhoseIdIsAbove32767()
        {
            // Runs the cleanup before inserting, so rows left by a failed earlier run can't break
            // the insert. The id 40000 is above 32767, the largest 16-bit signed value.
            const string cleanup = "DELETE FROM staffcourses WHERE employeeid = 40000; DELETE FROM employees WHERE employeeid = 40000;";
            Execute(cleanup + @"INSERT INTO employees (employeeid, employeecode, employeename, password, levelid) VALUES (40000, 'EMP40000', 'Lecturer', 'x', 2);
                INSERT INTO staffcourses VALUES (40000, 1, 2, 1);");
            try
            {
                var session = new Dictionary<string, object> { { "UserId", 40000 }, { "LevelId", 2 } };
                // In process so the session can hold a user id that no seed user has.
                InProcess.Context("controls.aspx", "", session);
                var cbs = Loaded<CourseBranchSemester>();
                // The preselected course and branch are the ones given to user 40000 in
                // staffcourses.
                Assert.Equal("B.Tech", Field<DropDownList>(cbs, "ddlCourse").SelectedItem.Text);
                Assert.Equal("Electronics and Communication Engineering", Field<DropDownList>(cbs, "ddlBranch").SelectedItem.Text);
                // Table 1 of the branches answer holds the semesters.
                Assert.Equal("I Year I Semester", cbs.CBSGetBranches(1).Tables[1].Rows[0]["SemesterName"]);

                var wuc = Loaded<WUCCourseBranch>();
                Assert.Equal("B.Tech", Field<DropDownList>(wuc, "ddlWUCCourse").SelectedItem.Text);
                Assert.Contains("Electronics and Communication Engineering", wuc.FillWUCBranchAndSemester(1, "", ""));

                var batches = Loaded<CourseBatchControl>();
                Assert.Equal("B.Tech", Field<DropDownList>(batches, "ddlCourse").SelectedItem.Text);
                Assert.Contains("<option value='2'>Electronics and Communication Engineering</option>", batches.FillBatchesAndBranches(1, "", "", "-Select-", false)[0]);
            }
            finally
            {
                Execute(cleanup);
            }
        }

        /// <summary>The control with its page's first load run, as controls.aspx would hold it.</summary>
        private static T Loaded<T>() where T : UserControl, new()
        {
            // Sets the control's Page to the current handler, which must be a Page, so that the
            // control's Page_Load runs against the page of this request.
            T control = InProcess.Create<T>();
            control.Page = (Page)HttpContext.Current.Handler;
            InProcess.Run(control, "Page_Load");
            return control;
        }

        private static T Field<T>(object control, string name)
        {
            // Reads a control's private or protected field. A wrong name throws, because GetField
            // returns null.
            return (T)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        [Fact]
        public void WUCBatchYearFillsBatchesSectionsAndFeeHeads()
        {
            Browser browser = SignedIn();
            Assert.Contains("onchange=\"_uctlby_fillBatchAndBranch()\"", browser.Html);
            // The answer is three strings: branch options, batch options titled with their
            // semester, and year options.
            var lists = (object[])browser.Ajax("WUCBatchYear", "FillBatchesAndBranches", 1, "Select", "Select");
            Assert.Contains("<option value='2'>Electronics and Communication Engineering</option>", (string)lists[0]);
            Assert.Contains("<option value='1' title='I Year I Semester'>2025</option>", (string)lists[1]);
            Assert.Contains("<option value='4'>IV Year</option>", (string)lists[2]);
            Assert.Contains("<option value='3'>Section- 3</option>", (string)browser.Ajax("WUCBatchYear", "ShowSections", 1, 1, 2025));
            // The fee heads for the given course, year and branch carry their names in the title.
            string heads = (string)browser.Ajax("WUCBatchYear", "FeeRevenueHeads", 1, 2025, 1);
            Assert.Contains("value='4' title='Library Fee'", heads);
        }

        /// <summary>The alumni batches below the last batch end at the course's first batch.</summary>
        [Fact]
        public void WUCBatchYearAlumniBatchesEndAtStartBatch()
        {
            // Course 90 has batches 2018 to 2020, and only the 2020 batch has a semester, with id
            // 901.
            const string cleanup = "DELETE FROM semesters WHERE courseid = 90; DELETE FROM batches WHERE courseid = 90; DELETE FROM courses WHERE courseid = 90;";
            Execute(cleanup + @"INSERT INTO courses VALUES (90, 'Alumni test', false);
                INSERT INTO batches VALUES (90, 2018, 'R16'), (90, 2019, 'R16'), (90, 2020, 'R18');
                INSERT INTO semesters VALUES (901, 90, 1, 'I Year I Semester', 2020);");
            try
            {
                var lists = (object[])new Browser().Ajax("WUCBatchYear", "FillBatchesAndBranches", 90, "Select", "Select");
                // The batch with a semester shows its id. The batches below it get value -1 and
                // the title Alumni, newest first, and the list stops at 2018, the course's first
                // batch.
                Assert.EndsWith("<option value='901' title='I Year I Semester'>2020</option>" +
                    "<option value='-1' title='Alumni'>2019</option><option value='-1' title='Alumni'>2018</option></select>", (string)lists[1]);
            }
            finally
            {
                Execute(cleanup);
            }
        }

        /// <summary>Runs SQL on the test database.</summary>
        internal static void Execute(string sql)
        {
            // Runs the whole string as one command with no parameters; Npgsql sends
            // semicolon-separated statements as one batch.
            using (var con = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["CAP"].ConnectionString))
            {
                con.Open();
                using (var cmd = new NpgsqlCommand(sql, con))
                    cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void WUCEmployeeFillsDesignationsAndStaff()
        {
            Browser browser = SignedIn();
            Assert.Contains("onchange=\"fillStaff()\"", browser.Html);
            // With "N" the designations leave out Professor.
            string designations = (string)browser.Ajax("WUCEmployee", "FillDesignations", "N");
            Assert.Contains("<option value='4'>Office Superintendent</option>", designations);
            Assert.DoesNotContain("Professor", designations);
            // For designation 2 the staff list includes EMP001, with its code in the title, but
            // not EMP002.
            string staff = (string)browser.Ajax("WUCEmployee", "FillStaff", 2, 0);
            Assert.Contains("<option value='2' title='EMP001'>", staff);
            Assert.DoesNotContain("EMP002", staff);
        }

        [Fact]
        public void WUCEmpSearchFindsEmployeesToChoose()
        {
            Browser browser = SignedIn();
            Assert.Contains("<input type=\"hidden\" id=\"_hdnwucempcode\" />", browser.Html);
            Assert.Contains("<option value=\"3\">Electronics</option>", browser.Element("ctl00_CapPlaceHolder_wucEmpSearch1_ddlDeptWUC"));
            // With "an" as the text, the search offers EMP002 but not EMP001. Each result calls
            // _onEmployeeSelect with the employee code.
            string found = (string)browser.Ajax("WUCEmpSearch", "SearchEmployees", 0, 0, "an");
            Assert.Contains("_onEmployeeSelect('EMP002')", found);
            Assert.DoesNotContain("EMP001", found);
        }

        [Fact]
        public void WUCLocationsLoadsDistrictsOfAState()
        {
            Browser browser = SignedIn();
            Assert.Contains("_loadWUCLocations('S', 0)", browser.Html);
            string districts = (string)browser.Ajax("WUCLocations", "LoadWUCLocations", "D", 1, "_loadWUCLocations('M',this.value)");
            // The third argument becomes the select's onchange with its quotes encoded. The list
            // opens with a -Select- option of value 0, and the districts follow by name rather
            // than by id.
            Assert.StartsWith("<select id='ddlLocation_D' onchange='_loadWUCLocations(&#39;M&#39;,this.value)'><option value='0'>-Select-</option>", districts);
            Assert.Contains("<option value='4'>Hillview</option><option value='3'>Lakeside</option></select>", districts);
        }

        [Fact]
        public void EmpSearchFindsEmployeesForTheOpenersControl()
        {
            var browser = new Browser();
            // ctlid is kept in the hidden field hdnControlId, so that a choice can be returned to
            // the opener's control of that id.
            browser.Get("empsearch.aspx?ctlid=txtEmpCode");
            Assert.Contains("id=\"hdnControlId\" name=\"hdnControlId\" value=\"txtEmpCode\"", browser.Html);
            Assert.Contains("<option value=\"2\">Professor</option>", browser.Element("ddlDesigWUC"));
            // The page's own search filters by designation 2 and an empty text, and it finds
            // EMP002 but not EMP001.
            string found = (string)browser.Ajax("empsearch", "SearchEmployees", 0, 2, "");
            Assert.Contains("_onEmployeeSelect('EMP002')", found);
            Assert.DoesNotContain("EMP001", found);
        }
    }
}
