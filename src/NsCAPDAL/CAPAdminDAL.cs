/*
 * Reads and writes the admin pages' data in PostgreSQL through DataHelper. Each method runs one
 * parameterised statement or one batch of statements, and returns a table, a set of tables or a
 * message string. Access scope is written into the SQL: the IsAdmin fragment opens the course,
 * branch and semester lists to the chairman and to level 1 users, while other users see only rows
 * linked to them in staffcourses. The sign-in queries join the first college row, so one call
 * returns both the user and the college settings. The write and check methods report success as an
 * empty string and failure as the exception message.
 */
using System;
using System.Data;
using Npgsql;

namespace NsCAPDAL
{
    /// <summary>
    /// Sign-in, menus and permissions, the college's courses and masters, and the printed report.
    /// Column names are aliased as the callers spell them: pages serialise some results to JSON,
    /// which the browser reads case-sensitively.
    /// </summary>
    public class CAPAdminDAL
    {
        /// <summary>
        /// Shared by CheckLogIn and CheckChairmanCredentials, so a wrong password and a missing
        /// account show the same text.
        /// </summary>
        private const string InvalidLogin = "Invalid login id/password";

        // A level 1 user (administrator), and the chairman (user -1), sees every course, branch and semester.
        private const string IsAdmin = "(@userid = -1 OR EXISTS (SELECT 1 FROM employees WHERE employeeid = @userid AND levelid = 1))";

        /// <summary>
        /// Any query that uses these columns must also include TheCollege so that the alias c
        /// exists. The quoted aliases keep the capitalised names that the sign-in callers read.
        /// </summary>
        private const string CollegeColumns =
            @"c.collegename AS ""CollegeName"", c.collegeaddress AS ""CollegeAddress"", c.collegecode AS ""CollegeCode"",
              c.phoneno AS ""PhoneNo"", c.shortname AS ""ShortName"", c.universityplace AS ""UniversityPlace"",
              c.approvedby AS ""ApprovedBy"", c.affiliatedto AS ""AffiliatedTo"", c.acadamicyear AS ""AcadamicYear""";

        /// <summary>
        /// Picks the lowest collegeid regardless of the other tables. Being a LEFT JOIN, it still
        /// returns the user's row, with null college columns, when the college table is empty.
        /// </summary>
        private const string TheCollege = "LEFT JOIN college c ON c.collegeid = (SELECT min(collegeid) FROM college)";

        /// <summary>
        /// Expects branches aliased as b. Sections is the branch's default count, which
        /// GetBranchSections can replace for a given batch.
        /// </summary>
        private const string BranchColumns =
            @"b.branchid AS ""BranchId"", b.branchname AS ""BranchName"", b.branchcode AS ""BranchCode"", b.noofsections AS ""Sections""";

        private static NpgsqlParameter P(string name, object value)
        {
            return DataHelper.P(name, value);
        }

        // ---- Sign-in ----

        /// <summary>"" with the employee's row in dt when the code and password match, else the message to show.</summary>
        public string CheckLogIn(string employeeCode, string password, ref DataTable dt)
        {
            // Empty input is refused before any query runs, with the same message as a mismatch.
            if (string.IsNullOrEmpty(employeeCode) || string.IsNullOrEmpty(password))
                return InvalidLogin;
            // The employee code is compared without regard to case; the password is compared
            // exactly as stored.
            DataTable result = DataHelper.Fill(
                @"SELECT e.employeeid AS ""EmployeeId"", e.employeename AS ""EmployeeName"", e.employeecode AS ""EmployeeCode"",
                         e.departmentid AS ""DepartmentId"", e.designationid AS ""DesignationId"", e.levelid AS ""LevelId"",
                         to_char(e.dob, 'DD-Mon-YYYY') AS ""DOB"",
                         e.licensesdate AS ""LicenseSDate"", e.licenseedate AS ""LicenseEDate"", e.licensedays AS ""LicenseDays"",
                         " + CollegeColumns + @"
                  FROM employees e " + TheCollege + @"
                  WHERE upper(e.employeecode) = upper(@code) AND e.password = @password",
                P("code", employeeCode), P("password", password));
            // dt is replaced even when no row matched, so the caller gets an empty table rather
            // than whatever it passed in.
            dt = result;
            return result.Rows.Count > 0 ? "" : InvalidLogin;
        }

        /// <summary>
        /// The student's row when the roll number and password match: type 'S' checks the student's
        /// password, 'P' the parent's. No row for a wrong one; error holds a failure of the database.
        /// </summary>
        public DataTable CheckStudentLogIn(string rollNo, string password, ref string error, char type)
        {
            // Any letter other than S or P is refused with a null result, without touching the
            // database.
            if (type != 'S' && type != 'P')
            {
                error = "Invalid login type";
                return null;
            }
            try
            {
                // The CASE picks which stored password to compare: the parent's for 'P', the
                // student's for 'S'. The roll number match ignores case, and null inputs are sent
                // as empty strings.
                return DataHelper.Fill(
                    @"SELECT s.studentid AS ""StudentId"", s.studentname AS ""StudentName"", s.rollno AS ""RollNo"",
                             to_char(s.dob, 'DD-Mon-YYYY') AS ""DOB"", s.courseid AS ""CourseId"", s.branchid AS ""BranchId"",
                             s.semesterid AS ""SemesterId"", s.section AS ""Section"",
                             " + CollegeColumns + @"
                      FROM students s " + TheCollege + @"
                      WHERE upper(s.rollno) = upper(@rollno)
                        AND (CASE WHEN @type = 'P' THEN s.parentpassword ELSE s.password END) = @password",
                    P("rollno", rollNo ?? ""), P("password", password ?? ""), P("type", type.ToString()));
            }
            catch (Exception ex)
            {
                // Both a bad type and a database failure give null with a message in error. An
                // empty table, by contrast, means the credentials did not match.
                error = ex.Message;
                return null;
            }
        }

        public string CheckChairmanCredentials(string loginId, string password)
        {
            try
            {
                // Only whether a row comes back matters; the selected constant 1 is never read.
                object found = DataHelper.Scalar(
                    "SELECT 1 FROM chairman WHERE loginid = @id AND password = @password",
                    P("id", loginId ?? ""), P("password", password ?? ""));
                // Any non-null result counts as a match, and there is one message for every failed
                // check.
                return found != null ? "" : InvalidLogin;
            }
            catch (Exception ex)
            {
                // The exception text is returned in place of InvalidLogin, so a caller has to
                // treat any non-empty string as a refusal.
                return ex.Message;
            }
        }

        /// <summary>
        /// Reads a single row with no ORDER BY, so when several rows exist the database decides
        /// which one comes back. The column names stay lower case.
        /// </summary>
        public DataTable GetSMSDetails()
        {
            return DataHelper.Fill(
                @"SELECT smsurl, uidparamname, uidparamvalue, pwdparamname, pwdparamvalue, sidparamname, sidparamvalue,
                         mobileparamname, msgparamname, otherparams, balancelink
                  FROM smsdetails LIMIT 1");
        }

        /// <summary>
        /// Uses the same columns as the sign-in join, ordered by collegeid, so it returns the same
        /// lowest-id row that TheCollege picks.
        /// </summary>
        public DataTable GetCollegeDetails()
        {
            return DataHelper.Fill("SELECT " + CollegeColumns + " FROM college c ORDER BY c.collegeid LIMIT 1");
        }

        // ---- Menus and permissions ----

        public DataTable GetScreensByModule(int moduleId)
        {
            // This overload aliases its columns; the parameterless one below keeps the lower-case
            // names that SaveScreens reads.
            return DataHelper.Fill(
                @"SELECT screenid AS ""ScreenId"", screenname AS ""ScreenName"", linkpage AS ""LinkPage"", parentid AS ""ParentId""
                  FROM screens WHERE moduleid = @moduleid ORDER BY screenid",
                P("moduleid", moduleId));
        }

        /// <summary>Every screen, for updatescreenid.aspx to write back through SaveScreens.</summary>
        public DataTable GetScreensByModule()
        {
            // Lower-case names are kept because SaveScreens looks up screenname, linkpage and
            // screenid by exactly those names.
            return DataHelper.Fill(
                "SELECT screenid, screenname, linkpage, parentid, moduleid FROM screens ORDER BY screenid");
        }

        /// <summary>Writes every row's screenname and linkpage back by screenid: "" or the error.</summary>
        public string SaveScreens(DataTable screens)
        {
            try
            {
                // One connection and one transaction cover every row. If any update throws, the
                // transaction is disposed without Commit and all the row updates roll back
                // together.
                using (NpgsqlConnection con = DataHelper.Open())
                using (NpgsqlTransaction tx = con.BeginTransaction())
                {
                    foreach (DataRow row in screens.Rows)
                    {
                        // Deleted rows are skipped because their current values can no longer be
                        // read. They are not removed from the screens table either.
                        if (row.RowState == DataRowState.Deleted)
                            continue;
                        // screenid goes through Convert.ToInt32, so a row with a null or
                        // non-numeric id throws and aborts the whole save.
                        using (NpgsqlCommand cmd = DataHelper.Command(con,
                            "UPDATE screens SET screenname = @name, linkpage = @link WHERE screenid = @id",
                            new[] { P("name", row["screenname"]), P("link", row["linkpage"]), P("id", Convert.ToInt32(row["screenid"])) }))
                        {
                            // Each command has to be enlisted in the transaction explicitly.
                            cmd.Transaction = tx;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    // Commit runs once, after the loop. An empty table commits nothing and still
                    // returns an empty string.
                    tx.Commit();
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        public DataTable GetUserModules(int userId)
        {
            return DataHelper.Fill(
                @"SELECT m.moduleid AS ""ModuleId"", m.modulename AS ""ModuleName""
                  FROM usermodules um JOIN modules m ON m.moduleid = um.moduleid
                  WHERE um.employeeid = @userid ORDER BY m.moduleid",
                P("userid", userId));
        }

        /// <summary>The module's screens the user may read, with the headings over them.</summary>
        public DataTable GetUserScreensByModule(int userId, int moduleId)
        {
            // A screen is returned if the user may read it, or if it is the parent of a screen the
            // user may read. A heading therefore shows whenever one of its children is readable,
            // even without a grant of its own. For example, if only child 11 under heading 10 is
            // readable, both 10 and 11 come back.
            return DataHelper.Fill(
                @"SELECT s.screenid AS ""ScreenId"", s.screenname AS ""ScreenName"", s.linkpage AS ""LinkPage"", s.parentid AS ""ParentId""
                  FROM screens s
                  WHERE s.moduleid = @moduleid
                    AND (s.screenid IN (SELECT screenid FROM userscreens WHERE employeeid = @userid AND allowread)
                         OR s.screenid IN (SELECT c.parentid FROM screens c
                                           JOIN userscreens us ON us.screenid = c.screenid
                                           WHERE us.employeeid = @userid AND us.allowread))
                  ORDER BY s.screenid",
                P("userid", userId), P("moduleid", moduleId));
        }

        /// <summary>
        /// No row comes back when the user has no userscreens entry for the screen.
        /// </summary>
        public DataTable GetUserPermissions(int userId, int screenId)
        {
            return DataHelper.Fill(
                @"SELECT allowread AS ""AllowRead"", allownew AS ""AllowNew"", allowedit AS ""AllowEdit"",
                         allowdelete AS ""AllowDelete"", allowprint AS ""AllowPrint"", allowall AS ""AllowAll"",
                         showalldeptdata AS ""ShowAllDeptData""
                  FROM userscreens WHERE employeeid = @userid AND screenid = @screenid",
                P("userid", userId), P("screenid", screenId));
        }

        public DataTable GetStudentScreens()
        {
            return DataHelper.Fill("SELECT screenid, screenname, linkpage, isshow FROM studentscreens ORDER BY screenid");
        }

        /// <summary>
        /// True only when a row for the screen has isshow equal to 1; an unknown screen id gives
        /// false.
        /// </summary>
        public bool GetStudentScreenPermission(int screenId)
        {
            return Convert.ToBoolean(DataHelper.Scalar(
                "SELECT EXISTS (SELECT 1 FROM studentscreens WHERE screenid = @screenid AND isshow = 1)",
                P("screenid", screenId)));
        }

        // ---- Courses, branches, semesters ----

        /// <summary>[0] is the course table; inactive courses only when asked for.</summary>
        public DataTableCollection GetCourses(bool includeInactive)
        {
            // @all is ORed with isactive: true returns every course, false only the active ones.
            // The result is the collection holding that single table.
            return DataHelper.FillSet(
                @"SELECT courseid AS ""CourseId"", coursename AS ""CourseName"" FROM courses
                  WHERE isactive OR @all ORDER BY courseid",
                P("all", includeInactive)).Tables;
        }

        /// <summary>The courses the user teaches; every active course for an administrator.</summary>
        public DataTable GetUserCourses(int userId)
        {
            // Administrators get every active course, and other users only the courses listed for
            // them in staffcourses. Inactive courses never appear for anyone.
            return DataHelper.Fill(
                @"SELECT courseid AS ""CourseId"", coursename AS ""CourseName"" FROM courses
                  WHERE isactive AND (" + IsAdmin + @"
                        OR courseid IN (SELECT courseid FROM staffcourses WHERE employeeid = @userid))
                  ORDER BY courseid",
                P("userid", userId));
        }

        /// <summary>[0] branches, [1] semesters with the batch in each and the course's first batch, [2] years.</summary>
        public DataSet GetBranchesAndSemestersByCourseId(int courseId)
        {
            // Three statements run as one batch, so the tables come back in order as branches,
            // semesters and years. startbatch repeats the course's lowest batch on every semester
            // row, and is null when the course has no batches.
            return DataHelper.FillSet(
                @"SELECT " + BranchColumns + @" FROM branches b WHERE b.courseid = @courseid ORDER BY b.branchid;
                  SELECT s.semesterid AS ""SemesterId"", s.semestername AS ""SemesterName"", s.semester AS ""Semester"",
                         s.batch AS ""Batch"", (SELECT min(batch) FROM batches WHERE courseid = s.courseid) AS ""startbatch""
                  FROM semesters s WHERE s.courseid = @courseid ORDER BY s.semester;
                  SELECT yearid AS ""YearId"", yearname AS ""YearName"" FROM years WHERE courseid = @courseid ORDER BY yearid",
                P("courseid", courseId));
        }

        /// <summary>[0] the user's branches, [1] the user's semesters, [2] the course's batches with their exam system.</summary>
        public DataSet GetUserBranchesAndSemesters(int userId, int courseId)
        {
            // Branches and semesters are filtered by separate staffcourses lookups. Each list
            // therefore holds every branch, or every semester, linked to the user in any
            // staffcourses row. The third table lists the batches newest first.
            return DataHelper.FillSet(
                @"SELECT " + BranchColumns + @" FROM branches b
                  WHERE b.courseid = @courseid
                    AND (" + IsAdmin + @" OR b.branchid IN (SELECT branchid FROM staffcourses WHERE employeeid = @userid))
                  ORDER BY b.branchid;
                  SELECT s.semesterid AS ""SemesterId"", s.semestername AS ""SemesterName"", s.semester AS ""Semester"", s.batch AS ""Batch""
                  FROM semesters s
                  WHERE s.courseid = @courseid
                    AND (" + IsAdmin + @" OR s.semesterid IN (SELECT semesterid FROM staffcourses WHERE employeeid = @userid))
                  ORDER BY s.semester;
                  SELECT batch, examsystem FROM batches WHERE courseid = @courseid ORDER BY batch DESC",
                P("userid", userId), P("courseid", courseId));
        }

        /// <summary>NoOfSections of the branch for the batch, else the branch's own number.</summary>
        public DataTable GetBranchSections(int courseId, int branchId, int batch)
        {
            // coalesce prefers a branchsections row for that batch and falls back to the branch's
            // default. A default of 3 with a batch override of 4 gives 4. A branch outside the
            // course gives no row.
            return DataHelper.Fill(
                @"SELECT coalesce((SELECT bs.noofsections FROM branchsections bs
                                   WHERE bs.branchid = b.branchid AND bs.batch = @batch), b.noofsections) AS ""NoOfSections""
                  FROM branches b WHERE b.courseid = @courseid AND b.branchid = @branchid",
                P("courseid", courseId), P("branchid", branchId), P("batch", batch));
        }

        /// <summary>Subjects of a semester; branch 0 means every branch, batch 0 or less every batch.</summary>
        public DataTable GetSubjects(int courseId, int branchId, int semesterId, int batch)
        {
            // A branch id of 0 or less drops the branch filter. Subjects with a null batch match
            // every batch, and a batch of 0 or less matches all batches.
            return DataHelper.Fill(
                @"SELECT subjectid, subjectname FROM subjects
                  WHERE courseid = @courseid AND semesterid = @semesterid
                    AND (@branchid <= 0 OR branchid = @branchid)
                    AND (batch IS NULL OR @batch <= 0 OR batch = @batch)
                  ORDER BY subjectid",
                P("courseid", courseId), P("branchid", branchId), P("semesterid", semesterId), P("batch", batch));
        }

        /// <summary>
        /// Exams with a null semesterid appear for every semester of the course. The DataSet holds
        /// a single table.
        /// </summary>
        public DataSet GetInternalExams(int courseId, int semesterId)
        {
            return DataHelper.FillSet(
                @"SELECT examid AS ""ExamId"", examname AS ""ExamName"" FROM internalexams
                  WHERE courseid = @courseid AND (semesterid IS NULL OR semesterid = @semesterid)
                  ORDER BY examid",
                P("courseid", courseId), P("semesterid", semesterId));
        }

        // ---- Masters ----

        /// <summary>0 gives every department, else that one.</summary>
        public DataTable GetDepartments(int departmentId)
        {
            // 0 gives every department; any other id gives that one row. Results are sorted by
            // name.
            return DataHelper.Fill(
                @"SELECT departmentid AS ""DepartmentId"", departmentname AS ""DepartmentName"" FROM departments
                  WHERE @id = 0 OR departmentid = @id ORDER BY departmentname",
                P("id", departmentId));
        }

        /// <summary>0 gives every designation, else those of the type letter (char) designationType: T, N.</summary>
        public DataTable GetDesignations(int designationType)
        {
            // The int is read as a character code, so passing 'T', which is 84, filters on
            // designationtype 'T'. For 0, @all turns the filter off.
            return DataHelper.Fill(
                @"SELECT designationid AS ""DesignationId"", designation AS ""Designation"" FROM designations
                  WHERE @all OR designationtype = @type ORDER BY designationid",
                P("all", designationType == 0), P("type", designationType == 0 ? "" : ((char)designationType).ToString()));
        }

        /// <summary>Fee types of a course's batch; year 0 or less gives every year.</summary>
        public DataTable GetFeeTypesByBatch(int courseId, int batch, int yearId, bool activeOnly)
        {
            // Inactive fee types are included only when activeOnly is false. A yearId of 0 or less
            // drops the year filter.
            return DataHelper.Fill(
                @"SELECT revenueid, revenuename FROM feetypes
                  WHERE courseid = @courseid AND batch = @batch AND (@yearid <= 0 OR yearid = @yearid)
                    AND (isactive OR NOT @active)
                  ORDER BY revenueid",
                P("courseid", courseId), P("batch", batch), P("yearid", yearId), P("active", activeOnly));
        }

        /// <summary>
        /// Sorted by seattypeid, which is not itself returned.
        /// </summary>
        public DataTable ShowSeatTypes()
        {
            return DataHelper.Fill(
                @"SELECT seattype AS ""SeatType"", seattypevalue AS ""SeatTypeValue"" FROM seattypes ORDER BY seattypeid");
        }

        // ---- Printed report ----

        /// <summary>
        /// Table: the college, exam date and session, with a row per hall ticket (r.htno);
        /// Table1: a row per student; Table2: the name printed under the signatures;
        /// Table3: studentsReporting.
        /// </summary>
        public DataSet GetReportDeatils(string collectionId)
        {
            // Four statements in one batch fill Table to Table3 in order. The first uses a LEFT
            // JOIN to the students, so a collection with no students still yields one row of
            // college and exam details with a null r.htno. RepCount and AbesentCount repeat on
            // every student row and count the present and absent students of the whole collection.
            // records and PartA always come back as empty text.
            return DataHelper.FillSet(
                @"SELECT c.collegename AS ""CollegeName"", c.collegecode AS ""CollegeCode"",
                         to_char(rc.examdate, 'DD-Mon-YYYY') AS ""examdate"", rc.strsession AS ""strsession"",
                         r.htno AS ""r.htno""
                  FROM reportcollections rc " + TheCollege + @"
                  LEFT JOIN reportstudents r ON r.collectionid = rc.collectionid
                  WHERE rc.collectionid = @id
                  ORDER BY r.htno;
                  SELECT r.htno AS ""HTNO"", s.studentid AS ""StudID"", rc.course AS ""Course"", rc.yearsem AS ""YearSem"",
                         rc.preexgroup AS ""PreExGroup"", rc.regulation AS ""Regulation"", rc.electivesub AS ""ElectiveSub"",
                         s.studentname AS ""NAME"", s.gender AS ""gender"", s.studentname AS ""studentName"",
                         r.statusname AS ""Statusname"", rc.examcenter AS ""ExamCenter"",
                         to_char(rc.examdate, 'DD-Mon-YYYY') AS ""examdate"", rc.strsession AS ""strsession"",
                         rc.atttopheaderlabel AS ""attTopHeaderLabel"", rc.attendancehdr AS ""attendanceHdr"",
                         (SELECT count(*) FROM reportstudents x WHERE x.collectionid = r.collectionid AND NOT x.absent) AS ""RepCount"",
                         (SELECT count(*) FROM reportstudents x WHERE x.collectionid = r.collectionid AND x.absent) AS ""AbesentCount"",
                         ''::text AS ""records"", ''::text AS ""PartA""
                  FROM reportstudents r
                  JOIN reportcollections rc ON rc.collectionid = r.collectionid
                  JOIN students s ON s.studentid = r.studentid
                  WHERE r.collectionid = @id
                  ORDER BY r.htno;
                  SELECT examcell AS ""ExamCell"" FROM reportcollections WHERE collectionid = @id;
                  SELECT studentsreporting AS ""studentsReporting"" FROM reportcollections WHERE collectionid = @id",
                P("id", collectionId ?? ""));
        }

        public DataTable FetchHeaderLabel(string headerId)
        {
            // No row comes back for an unknown header id; a null id is sent as an empty string.
            return DataHelper.Fill(
                @"SELECT extractheadervariabletext AS ""ExtractHeaderVariableText"" FROM reportheaderlabels WHERE headerid = @id",
                P("id", headerId ?? ""));
        }

        /// <summary>
        /// The first value of SELECT expression FROM table WHERE condition, "" for none. The three parts are
        /// SQL text written by the calling page (printreport), not user input, and are run as given.
        /// </summary>
        public string GetCommonValue(string expression, string table, string condition)
        {
            // The SQL is built by plain concatenation. An empty condition leaves out the WHERE
            // clause, so the value comes from whichever row the database returns first.
            string sql = "SELECT " + expression + " FROM " + table;
            if (!string.IsNullOrEmpty(condition))
                sql += " WHERE " + condition;
            object value = DataHelper.Scalar(sql);
            // No value and an SQL NULL both give an empty string, so the caller cannot tell a
            // missing row from a null column.
            return value == null || value == DBNull.Value ? "" : Convert.ToString(value);
        }
    }
}
