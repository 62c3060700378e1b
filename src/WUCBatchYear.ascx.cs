/*
 * Builds the course, seat-type, branch, batch, year, fee-head and section pickers for a user
 * control. Page_Load binds the server-side course and seat-type lists on the first load. The three
 * Ajax methods are called from client script and return raw HTML strings for the page to insert.
 * The generated lists wire onchange handlers to the client functions filluctlSections and
 * _setYearRevenueHeads. Every data value placed into markup passes through Html first.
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
using System.Text;

public partial class WUCBatchYear : System.Web.UI.UserControl
{
    /// <summary>
    /// Created afresh in Page_Load and in each Ajax method before use, so no instance carries over
    /// between calls.
    /// </summary>
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included, not only on the first load.
        Ajax.Utility.RegisterTypeForAjax(typeof(WUCBatchYear));

        if (!IsPostBack)
        {
            objAdmin = new CAPAdminDAL();
            ddlbyCourse.DataTextField = "CourseName";
            ddlbyCourse.DataValueField = "CourseId";
            // Only the first table of the GetCourses result is bound.
            ddlbyCourse.DataSource = objAdmin.GetCourses(false)[0];
            ddlbyCourse.DataBind();
            ddlbyCourse.Attributes.Add("onchange", "_uctlby_fillBatchAndBranch()");
            /// Seat types
            ddlSeatType.DataTextField = "SeatType";
            ddlSeatType.DataValueField = "SeatTypeValue";
            DataTable dt = objAdmin.ShowSeatTypes();
            // When no seat-type table comes back, the dropdown is left unbound.
            if (dt != null)
            {
                DataRow row = dt.NewRow();
                row["SeatType"] = "-All-";
                row["SeatTypeValue"] = "0";
                // Inserting at index 0 puts -All- (value 0) above the real seat types.
                dt.Rows.InsertAt(row, 0);
                ddlSeatType.DataSource = dt;
                ddlSeatType.DataBind();
            }
        }
    }
    [Ajax.AjaxMethod]
    public string[] FillBatchesAndBranches(int courseId, string yearDefaultText, string branchDefaultText)
    {
        // Slots 0, 1 and 2 hold the branch, batch and year selects, read from tables 0, 1 and 2 of
        // the dataset in that order.
        string[] res = new string[3];
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataSet ds = objAdmin.GetBranchesAndSemestersByCourseId(courseId);
        //Branches
        sb.Append("<select id='uctlbyddlBranch' onchange='filluctlSections()'><option value='0'>-" + Html(branchDefaultText) + "-</option>");
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            sb.Append("<option value='" + Html(dr["BranchId"]) + "'>" + Html(dr["BranchName"]) + "</option>");
        }
        sb.Append("</select>");
        res[0] = sb.ToString();
        //Batches
        sb = new StringBuilder();
        int batchYear = 0;
        int startBatch = 0;
        sb.Append("<select id='uctlbyddlBatch' onchange='_setYearRevenueHeads();filluctlSections()'><option value='-1'>-Select-</option>");
        foreach (DataRow dr in ds.Tables[1].Rows)
        {
            // Reset for each row, so after the loop batchYear holds the last row's batch. If that
            // row's batch is null or 0, it holds 0 and no alumni padding is added.
            batchYear = 0;
            if (dr["Batch"] != DBNull.Value)
            {
                batchYear = Convert.ToInt16(dr["Batch"]);
            }
            if (batchYear > 0)
            {
                // The option value is the SemesterId, while the visible text is the batch year.
                // Rows with no positive batch produce no option.
                sb.Append("<option value='" + Html(dr["SemesterId"]) + "' title='" + Html(dr["SemesterName"]) + "'>" + batchYear + "</option>");
            }
            // Only the first row with a non-empty startbatch sets it, and later values are
            // ignored. Convert.ToInt16 throws for values above 32767.
            if (startBatch == 0 && dr["startbatch"].ToString() != "")
            {
                startBatch = Convert.ToInt16(dr["startbatch"]);
            }
        }
        // Pads the batch list with alumni years below the last batch read, each with value -1.
        // Example: last batch 2020, startBatch 2018 gives 2019 and 2018; the list ends at startBatch.
        if (startBatch > 0 && batchYear > 0)
        {
            while (batchYear > startBatch)
            {
                batchYear--;
                sb.Append("<option value='-1' title='Alumni'>" + batchYear + "</option>");
            }
        }
        sb.Append("</select>");
        res[1] = sb.ToString();
        //Year
        sb = new StringBuilder();
        sb.Append("<select id='uctlbyddlYear' onchange='_setYearRevenueHeads()'><option value='-1'>-" + Html(yearDefaultText) + "-</option>");
        foreach (DataRow dr in ds.Tables[2].Rows)
        {
            sb.Append("<option value='" + Html(dr["YearId"]) + "'>" + Html(dr["YearName"]) + "</option>");
        }
        sb.Append("</select>");
        res[2] = sb.ToString();
        return res;
    }
    [Ajax.AjaxMethod]
    public string FeeRevenueHeads(int courseId, int batch, int yearid)
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetFeeTypesByBatch(courseId, batch, yearid, true);
        // With no rows the method returns an empty string rather than an empty table.
        if (dt != null && dt.Rows.Count > 0)
        {
            sb.Append("<table class='popupTable' cellpadding='2' width='100%' cellspacing='0' id='tbluctlheads'>");
            sb.Append("<tr class='gvHeaderStyle'>");
            sb.Append("<td><input type='checkbox' id='uctl_chkhead' name='chkhead' onclick=\"OnClickHeaderCheckBox_Object('tbluctlheads',this)\" checked='checked'/></td>");
            sb.Append("<td align='left' colspan='3'>Fee Type</td>");
            sb.Append("</tr>");
            int i = 0;
            int iCount = dt.Rows.Count;
            // Lays out two fee heads per table row. For example, 5 heads give 3 rows, and the last
            // row holds one head followed by two empty cells.
            while (i < iCount)
            {
                sb.Append("<tr>");
                for (int j = 0; j < 2; j++)
                {
                    if (i < iCount)
                    {
                        DataRow dr = dt.Rows[i];
                        // Every head starts checked, matching the checked header box.
                        sb.Append("<td><input type='checkbox' value='" + Html(dr["revenueid"]) + "' title='" + Html(dr["revenuename"]) + "' onclick=\"OnClickRowCheckBox_Object('tbluctlheads','uctl_chkhead')\" checked='checked'/></td>");
                        sb.Append("<td align='left'>" + Html(dr["revenuename"]) + "</td>");
                        i++;
                    }
                    else
                    {
                        sb.Append("<td></td><td></td>");
                    }
                }
                sb.Append("</tr>");
            }
            sb.Append("</table>");
        }
        return sb.ToString();
    }
    [Ajax.AjaxMethod]
    public string ShowSections(int courseId, int branchId, int batch)
    {
        StringBuilder sb = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetBranchSections(courseId, branchId, batch);
        // Defaults to one section when no row comes back.
        int noofSections = 1;
        if (dt != null && dt.Rows.Count > 0)
        {
            noofSections = Convert.ToInt16(dt.Rows[0]["noofsections"]);
        }
        sb.Append("<select id='uctlbyddlSection'>");
        sb.Append("<option value='0'>-All-</option>");
        // For example, noofsections 3 gives -All- (0) followed by Section- 1 to Section- 3, while
        // 0 leaves only -All-.
        for (int i = 1; i <= noofSections; i++)
        {
            sb.Append("<option value='" + i + "'>Section- " + i + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    private static string Html(object value)
    {
        // Apostrophes become &#39; because the generated attributes are quoted with single quotes.
        return HttpUtility.HtmlEncode(Convert.ToString(value)).Replace("'", "&#39;");
    }
}
