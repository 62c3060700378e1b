/*
 * A user control with four cascading drop-downs for course, branch, semester and section. On the
 * first request, Page_Load uses the session UserId and LevelId to decide which courses and
 * branches are bound. It fills semesters from the second table of the same branch result, then
 * sizes the section list from the section count for the selected course, branch and first batch.
 * It wires client onchange handlers that put fixed script calls together with host-supplied script
 * strings, so the host must set those properties before Page_Load. Two Ajax methods let client
 * script reload branches and section counts later, and the integer properties parse the current
 * selections.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Ajax;
using System.Data;

public partial class CourseBranchSemester : System.Web.UI.UserControl
{
    /// <summary>
    /// Script text supplied by the host for each drop-down's onchange handler; it stays null unless
    /// the host sets it.
    /// </summary>
    private string _branchMethods;
    private string _courseMethods;
    private string _semesterMethods;
    private string _sectionMethods;
    /// <summary>
    /// Flags that show the section cell and that add an "-All-" item at the top of the branch,
    /// semester and section lists.
    /// </summary>
    private bool _isShowSection;
    private bool _isBranchDefaultAll;
    private bool _isSemesterDefaultAll;
    private bool _isSectionDefaultAll;
    /// <summary>
    /// Set only by CBSGetBranches and returned as it stands, so it is not assigned when the session
    /// lacks UserId or LevelId.
    /// </summary>
    DataSet dsBranches;
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers this type so client script can call CBSGetBranches and GetNoOfSections.
        Utility.RegisterTypeForAjax(typeof(CourseBranchSemester));
        if (!IsPostBack)
        {
            try
            {
                // The host script follows the fixed call, e.g. BranchMethods "load()" gives
                // "CBSBranchOnChange();load()"; a null property adds nothing.
                string BranchOnChange = "CBSBranchOnChange();" + BranchMethods;
                string CourseOnChange = "CBSCourseOnChange();" + CourseMethods;
                
                ddlCourse.Attributes.Add("onchange", CourseOnChange);
                // This hidden list is bound to the same table as ddlBranch, so client script can
                // read a branch's section count by matching positions.
                ddlNoOfSections.Style.Add("display", "none");
                ddlBranch.Attributes.Add("onchange", BranchOnChange);
                // Replaced at the end of the session block by a handler that also runs any host
                // semester script.
                ddlSemester.Attributes.Add("onchange", "_fillSections()");
                // All data binding happens only when UserId is in the session; otherwise the lists
                // stay empty.
                if (Session["UserId"] != null)
                {
                    objAdmin = new CAPAdminDAL();
                    int UserId = Convert.ToInt32(Session["UserId"]);
                    // Convert.ToInt16 turns a missing LevelId into 0, so such a user is not
                    // treated as level 1.
                    int LevelId = Convert.ToInt16(Session["LevelId"]);
                    int User_Id = 0;
                    DataTable dtCourses;
                    // UserId -1 and level-1 users get every course, and any other user gets only
                    // their own courses.
                    if (UserId != -1)
                    {
                        if (LevelId != 1)
                        {
                            User_Id = Convert.ToInt32(Session["UserId"]);
                            dtCourses = objAdmin.GetUserCourses(User_Id);
                        }
                        else
                        {
                            dtCourses = objAdmin.GetCourses(false)[0];
                        }
                    }
                    else
                    {
                        dtCourses = objAdmin.GetCourses(false)[0];
                    }

                    ddlCourse.DataTextField = "CourseName";
                    ddlCourse.DataValueField = "CourseID";
                    ddlCourse.DataSource = dtCourses;
                    ddlCourse.DataBind();

                    // SelectedValue is empty when no courses were bound, and in that case
                    // branches, semesters and sections are skipped.
                    if (ddlCourse.SelectedValue != "")
                    {
                        DataSet dsLoad;
                        if (Session["UserId"] != null)
                        {
                            // Level-1 users query with id 1. A UserId of -1 at another level keeps
                            // User_Id at 0, so 0 is passed.
                            if (LevelId == 1)
                            {
                                User_Id = 1;
                            }
                            dsLoad = objAdmin.GetUserBranchesAndSemesters(User_Id, Convert.ToInt16(ddlCourse.SelectedValue));
                        }
                        else
                        {
                            dsLoad = objAdmin.GetBranchesAndSemestersByCourseId(Convert.ToInt16(ddlCourse.SelectedValue));
                        }
                        if (ddlCourse.SelectedValue != "")
                        {
                            if (dsLoad != null)
                            {
                                if (dsLoad.Tables.Count > 0)
                                {
                                    // An empty branch table gets a "-Select-" row with id 0, so
                                    // the list has one item and BranchId still parses.
                                    if (dsLoad.Tables[0].Rows.Count == 0)
                                    {
                                        DataRow drBranch = dsLoad.Tables[0].NewRow();
                                        drBranch["BranchId"] = 0;
                                        drBranch["BranchName"] = "-Select-";
                                        dsLoad.Tables[0].Rows.InsertAt(drBranch, 0);
                                    }
                                    ddlBranch.DataTextField = "BranchName";
                                    ddlBranch.DataValueField = "BranchId";
                                    ddlBranch.DataSource = dsLoad.Tables[0];
                                    ddlBranch.DataBind();
                                    // The "-All-" item carries -1, so BranchId returns -1 while it
                                    // is selected.
                                    if (BranchDefaultAll)
                                    {
                                        ddlBranch.Items.Insert(0, new ListItem("-All-", "-1"));
                                    }
                                    ddlNoOfSections.DataTextField = "BranchCode";
                                    ddlNoOfSections.DataValueField = "Sections";
                                    ddlNoOfSections.DataSource = dsLoad.Tables[0];
                                    ddlNoOfSections.DataBind();
                                    // Both lists start at index 0 after binding, so the
                                    // section-count entry lines up with the selected branch.
                                    ddlNoOfSections.SelectedIndex = ddlBranch.SelectedIndex;

                                }
                            }
                            // batch takes the Batch of the first semester row only, and only when
                            // that value is not null. Otherwise it stays 0 and is passed as 0 to
                            // GetBranchSections.
                            int count = 0, batch = 0;
                            // Semesters come from the second table of the branch result and are
                            // added item by item, so each item can get its own attributes.
                            foreach (DataRow sRow in dsLoad.Tables[1].Rows)
                            {
                                ddlSemester.Items.Add(new ListItem(sRow["SemesterName"].ToString(), sRow["SemesterId"].ToString()));
                                // The batch shows as a tooltip, and rows that have a batch get a
                                // light background.
                                ddlSemester.Items[count].Attributes.Add("title", sRow["Batch"].ToString());
                                if (sRow["Batch"] != DBNull.Value)
                                {
                                    ddlSemester.Items[count].Attributes.Add("style", "background-color:#ecf8fb");
                                    if (count == 0)
                                        batch = Convert.ToInt16(sRow["Batch"]);
                                }


                                count++;
                            }
                            // The "-All-" semester uses value 0. Selecting index 0 then picks
                            // either "-All-" or the first semester.
                            if (SemesterDefaultAll)
                            {
                                ddlSemester.Items.Insert(0, new ListItem("-All-", "0"));
                            }
                            ddlSemester.SelectedIndex = 0;
                            ddlNoOfSections.SelectedIndex = ddlBranch.SelectedIndex;
                            // Defaults to one section when GetBranchSections returns no row.
                            int noOfSections = 1;
                            // CourseId and BranchId parse the current selections here, so an
                            // "-All-" branch sends -1.
                            DataTable dtSections = objAdmin.GetBranchSections(CourseId, BranchId, batch);
                            if (dtSections != null && dtSections.Rows.Count > 0)
                            {
                                noOfSections = Convert.ToInt16(dtSections.Rows[0]["NoOfSections"]);
                            }
                            for (int i = 0; i < noOfSections; i++)
                            {
                                // Item values run from 1 to n, and the text suffix comes from
                                // General.GetSectionName; e.g. 3 sections give values 1, 2 and 3.
                                ddlSection.Items.Add(new ListItem("Section-" + General.GetSectionName(i + 1), Convert.ToString(i + 1)));
                            }
                            // The section cell is hidden unless there is more than one section or
                            // IsShowSection is true; e.g. 3 sections show it.
                            tdSection.Style.Add("display", "none");
                            if (noOfSections > 1 || IsShowSection)
                            {
                                tdSection.Style.Add("display", "block");
                            }
                            if (SectionDefaultAll)
                            {
                                ddlSection.Items.Insert(0, new ListItem("-All-", "0"));
                            }
                            // Passes IsShowSection to client script as "True" or "False".
                            hdnIsSelection.Value = IsShowSection.ToString();
                        }
                    }
                    // Rewrites the property itself, e.g. "x()" becomes "x();_fillSections()", so
                    // later reads return the combined script.
                    if (SemesterMethods != null && SemesterMethods != "")
                    {
                        SemesterMethods = SemesterMethods + ";_fillSections()";
                    }
                    else
                    {
                        SemesterMethods = "_fillSections()";
                    }
                    ddlSemester.Attributes.Add("onchange", SemesterMethods);
                    if (SectionMethods != null && SectionMethods != "")
                    {
                        // The section list gets a handler only when the host supplies one.
                        ddlSection.Attributes.Add("onchange", SectionMethods);
                    }
                    ddlCourse.Style.Add("z-index", "-1");
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace.
                throw;
            }
        }
    }
    /// <summary>
    /// Needs session access to read LevelId and UserId. Level 1 gets every branch of the course,
    /// and other levels get only the user's branches.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public DataSet CBSGetBranches(int CourseId)
    {
        objAdmin = new CAPAdminDAL();
        if (System.Web.HttpContext.Current.Session["UserId"] != null && System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            int LevelId = Convert.ToInt16(System.Web.HttpContext.Current.Session["LevelId"]);
            if (LevelId == 1)
            {
                dsBranches = objAdmin.GetBranchesAndSemestersByCourseId(CourseId);
            }
            else
            {
                dsBranches = objAdmin.GetUserBranchesAndSemesters(Convert.ToInt32(System.Web.HttpContext.Current.Session["UserId"]), CourseId);
            }
        }
        return dsBranches;
    }
    /// <summary>
    /// Returns 0 when no row exists, while Page_Load falls back to one section in the same case.
    /// </summary>
    [AjaxMethod]
    public int GetNoOfSections(int courseId, int branchId, int batch)
    {
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetBranchSections(courseId, branchId, batch);
        int sections = 0;
        if (dt != null && dt.Rows.Count > 0)
        {
            sections = Convert.ToInt16(dt.Rows[0]["NoOfSections"]);
        }
        return sections;
    }
    /// <summary>
    /// Get Selected Course Id
    /// </summary>
    public int CourseId
    {
        // int.Parse throws a FormatException when nothing is selected, such as when no courses
        // were bound.
        get { return int.Parse(ddlCourse.SelectedValue); }
    }
    /// <summary>
    /// Get Selected Branch Id
    /// </summary>
    public int BranchId
    {
        // Returns -1 for "-All-" and 0 for the "-Select-" placeholder.
        get { return int.Parse(ddlBranch.SelectedValue); }
    }
    /// <summary>
    /// Get Selected Semester Id
    /// </summary>
    public int SemesterId
    {
        // Returns 0 when the "-All-" semester is selected.
        get { return int.Parse(ddlSemester.SelectedValue); }
    }
    /// <summary>
    /// Get Selected Semester Section
    /// </summary>
    public int SectionId
    {
        // Returns 0 for "-All-", and otherwise the section's position starting at 1.
        get { return int.Parse(ddlSection.SelectedValue); }
    }
    /// <summary>
    /// Get & Set Onchange event methods for Branch DropDownList.
    /// </summary>
    public string BranchMethods
    {
        get { return _branchMethods; }
        set { _branchMethods = value; }
    }
    /// <summary>
    /// Get & Set Onchange event methods for Course DropDownList.
    /// </summary>
    public string CourseMethods
    {
        get { return _courseMethods; }
        set { _courseMethods = value; }
    }
    /// <summary>
    /// Get & Set Onchange event methods for Semester DropDownList.
    /// </summary>
    public string SemesterMethods
    {
        get { return _semesterMethods; }
        set { _semesterMethods = value; }
    }
    /// <summary>
    /// Get & Set Onchange event methods for Section DropDownList.
    /// </summary>
    public string SectionMethods
    {
        get { return _sectionMethods; }
        set { _sectionMethods = value; }
    }
    /// <summary>
    /// Get & Set value of Section DropDownList is Visisble or not.
    /// </summary>
    public bool IsShowSection
    {
        // Read by Page_Load only on the first request, so later changes do not affect visibility.
        get { return _isShowSection; }
        set { _isShowSection = value; }
    }
    /// <summary>
    /// Get & Set Branch DropDownList Default Value - Visisble or not.
    /// </summary>
    public bool BranchDefaultAll
    {
        get { return _isBranchDefaultAll; }
        set { _isBranchDefaultAll = value; }
    }
    /// <summary>
    /// Get & Set Semester DropDownList Default Value - Visisble or not.
    /// </summary>
    public bool SemesterDefaultAll
    {
        get { return _isSemesterDefaultAll; }
        set { _isSemesterDefaultAll = value; }
    }
    /// <summary>
    /// Get & Set Section DropDownList Default Value - Visisble or not.
    /// </summary>
    public bool SectionDefaultAll
    {
        get { return _isSectionDefaultAll; }
        set { _isSectionDefaultAll = value; }
    }
}
