/*
 * Fills a course drop-down and, through Ajax methods, returns HTML markup for branch, batch,
 * marks-semester and subject select lists. On first load the course list depends on the session's
 * LevelId and UserId. Course changes call the client function _uctl_fillBatchAndBranch. The
 * handler strings from BranchOnChange and SemesterOnChange are written into divMethods.
 * FillBatchesAndBranches takes matching handler strings as parameters and writes them into
 * onchange attributes. Each method creates its own CAPAdminDAL before use, so no data-access state
 * is shared between calls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using NsCAPDAL;
using Ajax;
using System.Text;

public partial class CourseBatchControl : System.Web.UI.UserControl
{
    /// <summary>
    /// Script text for the marks-semester change. Assign it before the first load, because
    /// Page_Load copies it into divMethods' title only when the request is not a postback.
    /// </summary>
    public string SemesterOnChange
    {
        get { return _semesterOnChange; }
        set { _semesterOnChange = value; }
    }

    public string BranchOnChange
    {
        get { return _branchOnChange; }
        set { _branchOnChange = value; }
    }
    
    /// <summary>
    /// Defaults to empty, so an unset handler writes empty text into divMethods.
    /// </summary>
    private string _semesterOnChange = string.Empty;
    private string _branchOnChange = string.Empty;
    private CAPAdminDAL objAdmin;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, so the AjaxMethod methods below stay callable
        // from client script.
        Utility.RegisterTypeForAjax(typeof(CourseBatchControl));

        if (!IsPostBack)
        {
            objAdmin = new CAPAdminDAL();
            
            // Without both session values the course list stays unbound, but the onchange handler
            // and divMethods are still set.
            if (Session["LevelId"] != null && Session["UserId"] != null)
            {
                int levelId = Convert.ToInt16(Session["LevelId"]);
                int userId = Convert.ToInt32(Session["UserId"]);
                DataTable dtCourses = new DataTable();

                // Level 1 gets every course, while any higher level gets only the user's courses.
                // For example, LevelId 3 calls GetUserCourses(userId). Level 0 or below leaves the
                // table empty.
                if (levelId > 1)
                {
                    dtCourses = objAdmin.GetUserCourses(userId);
                }
                else if (levelId == 1)
                {
                    dtCourses = objAdmin.GetCourses(false)[0];
                }

                if (dtCourses.Rows.Count > 0)
                {
                    ddlCourse.DataTextField = "CourseName";
                    ddlCourse.DataValueField = "CourseId";
                    ddlCourse.DataSource = dtCourses;
                    ddlCourse.DataBind();
                }
            }

            ddlCourse.Attributes.Add("onchange", "_uctl_fillBatchAndBranch()");

            divMethods.InnerText = BranchOnChange;
            divMethods.Attributes.Add("title", SemesterOnChange);
        }
    }

    /// <summary>
    /// Read access is needed because the method reads Session["UserId"]. It returns three markup
    /// strings: [0] is the branch select, [1] the batch select and [2] the marks-semester select.
    /// Without a UserId, all three entries are null.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string[] FillBatchesAndBranches(int courseId, string branchOnChange, string semesterOnChange, string semDefaultText, bool showsubjects)
    {        
        string[] strs = new string[3];
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataSet ds = null;

        if (HttpContext.Current.Session["UserId"] != null)
        {
            int userId = Convert.ToInt32(HttpContext.Current.Session["UserId"]);
            ds = objAdmin.GetUserBranchesAndSemesters(userId, courseId);
        }
        else
        {
            return strs;
        }

            sb.Append("<select id='utclddlBranch' ");

            // For example, branchOnChange "f()" with showsubjects true gives
            // onchange='f();fillUCTLSubjects()'. With neither, no onchange attribute is written.
            if (branchOnChange != string.Empty || showsubjects)
            {
                sb.Append("onchange='");
                if (branchOnChange != string.Empty)
                {
                    sb.Append(branchOnChange + ";");
                }

                if (showsubjects)
                {
                    sb.Append("fillUCTLSubjects()");
                }
                sb.Append("'");
            }
        sb.Append("><option value='0'>-Select-</option>");

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            sb.Append("<option value='" + dr["BranchId"].ToString() + "'>" +
                        dr["BranchName"].ToString() + "</option>");
        }
        sb.Append("</select>");
        strs[0] = sb.ToString();

        sb = new StringBuilder();
        int batch = 0;
        int lastBatch = 0;
        // Table 2 maps batch numbers to exam systems and is queried with DataTable.Select.
        DataTable dtExamSystems = ds.Tables[2];
        DataRow[] drSem = null;

        //show batch
        sb.Append("<select id='utclddlBatch' onchange='_uctl_fillMarksSem(this)'><option value='-1'>-Select-</option>");

        // Rows with a null or non-positive Batch are skipped. Each kept row becomes an option
        // whose value is SemesterId, whose title is the semester name, and whose name is the first
        // matching exam system, or empty. lastBatch ends as the batch of the last kept row, not
        // the largest.
        foreach (DataRow dr in ds.Tables[1].Rows)
        {
            batch = 0;
            if (dr["Batch"] != System.DBNull.Value)
                batch = Convert.ToInt16(dr["Batch"]);

            if (batch>0)
            {
                drSem = dtExamSystems.Select("batch=" + batch.ToString());

                sb.Append("<option value='" + dr["SemesterId"].ToString() +
                    "' title='" + dr["SemesterName"].ToString() + "' name='" +
                 (drSem.Length > 0 ? drSem[0]["examsystem"].ToString() : string.Empty) + "'>" + batch + "</option>");
                lastBatch = batch;
            }
            Convert.ToInt16(dr["SemesterId"].ToString());
        }
        // Adds exam-system batches below lastBatch in descending order, each with value -1. For
        // example, if lastBatch is 5 and table 2 holds 3 and 4, options 4 then 3 are appended.
        if (lastBatch > 0)
        {
            DataRow[] drOlderBatches = dtExamSystems.Select("batch<" + lastBatch, "batch desc");
            foreach (DataRow dr in drOlderBatches)
            {
                sb.Append("<option value='-1' title='' name='" +
                 dr["examsystem"].ToString() + "'>" + dr["batch"].ToString() + "</option>");
            }
        }
        sb.Append("</select>");
        strs[1] = sb.ToString();

        sb = new StringBuilder();
        // Lists every semester row, including those without a batch, with Batch in the title.
        // semDefaultText labels the leading -1 option.
        sb.Append("<select id='utclddlMarksSem' disabled='disabled' " +
            (semesterOnChange != "" ? "onchange='" + semesterOnChange + "'" : "") +
            "><option value='-1'>" + semDefaultText + "</option>");
        foreach (DataRow dr in ds.Tables[1].Rows)
        {
            sb.Append("<option value='" + dr["SemesterId"].ToString() + "' title='" + dr["Batch"].ToString() + "'>" +
                        dr["SemesterName"].ToString() + "</option>");
        }
        sb.Append("</select>");
        strs[2] = sb.ToString();
        return strs;
    }


    /// <summary>
    /// Needs no session and does no user check. When GetSubjects returns null, only the "-All-"
    /// option with value 0 is returned.
    /// </summary>
    [AjaxMethod()]
    public string FillSubjects_UCTL(int courseid, int branchid, int semesterid, int batch)
    {
        objAdmin = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        DataTable dt = objAdmin.GetSubjects(courseid, branchid, semesterid, batch);
        sb.Append("<select id='ddluctl_subject'>");
        sb.Append("<option value='0'>-All-</option>");

        if (dt != null)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + dr["subjectid"].ToString() + "'>" +
                            dr["subjectname"].ToString() + "</option>");
            }

        }
        sb.Append("</select>");
        return sb.ToString();
    }
}
