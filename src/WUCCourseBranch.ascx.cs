/*
 * Provides a course drop-down control whose change event fetches branch and semester lists through
 * Ajax. On first load it binds the courses the current user may see and copies the host page's
 * handler names into hidden fields. The client can pass those names back to
 * FillWUCBranchAndSemester when asking for the branch and semester markup.
 */
using System;
using System.Data;
using System.Text;

public partial class WUCCourseBranch : System.Web.UI.UserControl
{
    /// <summary>
    /// Set only on first load inside Page_Load. Other methods do not use it.
    /// </summary>
    NsCAPDAL.CAPAdminDAL objAdmin;
    private string _semesterOnChange;
    private string _branchOnChange;
    /// <summary>
    /// Name of a client function the host page sets for semester changes. It is copied into hdnSem
    /// on first load.
    /// </summary>
    public string OnSemesterChange
    {
        get { return _semesterOnChange; }
        set { _semesterOnChange = value; }
    }
    /// <summary>
    /// Name of a client function the host page sets for branch changes. It is copied into
    /// hdnBranch.
    /// </summary>
    public string OnBranchCnahge
    {
        get { return _branchOnChange; }
        set { _branchOnChange = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(WUCCourseBranch));
        if (!IsPostBack)
        {
            objAdmin = new NsCAPDAL.CAPAdminDAL();
            if (Session["UserId"] != null && Session["LevelId"] != null)
            {
                int LevelId = Convert.ToInt16(Session["LevelId"]);
                DataTable dtCourses;
                // Levels above 1 see only their assigned courses, and level 1 or lower sees all of
                // them. GetCourses returns a collection, and only its first table is used.
                if (LevelId > 1)
                {
                    int UserId = Convert.ToInt32(Session["UserId"]);
                    dtCourses = objAdmin.GetUserCourses(UserId);
                }
                else
                {
                    dtCourses = objAdmin.GetCourses(false)[0];
                }
                // With no courses, the drop-down stays unbound and neither the onchange hook nor
                // the hidden fields are set.
                if (dtCourses.Rows.Count > 0)
                {
                    ddlWUCCourse.DataTextField = "CourseName";
                    ddlWUCCourse.DataValueField = "CourseId";
                    ddlWUCCourse.DataSource = dtCourses;
                    ddlWUCCourse.DataBind();
                    ddlWUCCourse.Attributes.Add("onchange", "_fillWUCBranchSemester()");
                    hdnSem.Value = OnSemesterChange;
                    hdnBranch.Value = OnBranchCnahge;
                }
            }
        }
    }
    /// <summary>
    /// Reads UserId through HttpContext.Current. Without a user it returns two "-All-" selects,
    /// branch value 0 and semester value -1, joined by '~'.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string FillWUCBranchAndSemester(int courseId,string branchChangeMethod, string semesterChangeMethod)
    {
        General objGen = new General();
        StringBuilder sbData = new StringBuilder();
            if (System.Web.HttpContext.Current.Session["UserId"] != null)
            {
                int UserId = Convert.ToInt32(System.Web.HttpContext.Current.Session["UserId"]);
                sbData.Append(objGen.ShowEmployeeBranchAndYear(courseId, "WUC", branchChangeMethod, semesterChangeMethod, UserId));                
            }
            else
            {
                sbData.Append("<select id='ddlBranch_WUC'><option value='0'>-All-</option></select>~");
                sbData.Append("<select id='ddlSemester_WUC'><option value='-1'>-All-</option></select>");                
            }
        return sbData.ToString();
    }
    [Ajax.AjaxMethod]
    public string GetSemesterChangeMethod()
    {
        // Returns an empty string instead of null when no handler name was set.
        if (OnSemesterChange != null)
        {
            return OnSemesterChange;
        }
        else
        {
            return "";
        }
    }

}
