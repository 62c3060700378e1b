/*
 * Builds an employee search picker. Page_Load fills the department and designation filters on the
 * first load, each headed by -All- with value 0. Client script then calls SearchEmployees, which
 * returns an HTML table of matches whose Select links pass the employee code to _onEmployeeSelect.
 * Html encodes values for markup, and JsArg also escapes them for use as a script string argument.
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

public partial class WUCEmpSearch : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(WUCEmpSearch));
        if (!IsPostBack)
        {
            CAPAdminDAL objAdmin = new CAPAdminDAL();
            // The table is used without a null check, so it must come back with DepartmentId and
            // DepartmentName columns.
            DataTable dt = objAdmin.GetDepartments(0);
            DataRow row = dt.NewRow();
            row["DepartmentId"]=0;
            row["DepartmentName"]="-All-";
            dt.Rows.InsertAt(row,0);
            ddlDeptWUC.DataTextField = "DepartmentName";
            ddlDeptWUC.DataValueField = "DepartmentId";
            ddlDeptWUC.DataSource = dt;
            ddlDeptWUC.DataBind();

            // Same pattern as departments: -All- with value 0 is inserted at the top, and no null
            // check is made.
            dt = objAdmin.GetDesignations(0);
            row = dt.NewRow();
            row["DesignationId"] = 0;
            row["Designation"] = "-All-";
            dt.Rows.InsertAt(row, 0);
            ddlDesigWUC.DataTextField = "Designation";
            ddlDesigWUC.DataValueField = "DesignationId";
            ddlDesigWUC.DataSource = dt;
            ddlDesigWUC.DataBind();
        }
    }

    [Ajax.AjaxMethod]
    public string SearchEmployees(int deptId,int desigId, string empName)
    {
        StringBuilder sb = new StringBuilder();
        CAPEmpDAL obj = new CAPEmpDAL();
        DataTable dt = obj.EmployeeSearch(deptId, desigId, empName);
        // A null table gives the no-data message, while an empty table gives a table with only the
        // header row.
        if (dt != null)
        {
            sb.Append("<table width='100%' class='popupTable' cellspacing='0'>");
            sb.Append("<tr class='gvHeaderStyle' align='left'><td>Sl.No</td><td>Emp.Code</td><td>Emp.Name</td>");
            string showDept = "";
            string showDesig = "";
            // When a specific department is chosen (deptId > 0), its column is hidden. The same
            // attribute goes on the header and on each row cell, so the columns stay aligned; the
            // designation column works the same way.
            if (deptId > 0) showDept = "style='display:none'";
            sb.Append("<td " + showDept + ">Department</td>");
            if (desigId > 0) showDesig = "style='display:none'";
            sb.Append("<td " + showDesig + ">Designation</td>");
            sb.Append("<td>Select</td>");
            sb.Append("</tr>");
            // Serial numbers start at 1 and follow the row order of the result.
            int counter = 1;
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr><td>"+counter+"</td>");
                sb.Append("<td>" + Html(dr["EmployeeCode"]) + "</td>");
                sb.Append("<td>" + Html(dr["EmployeeName"]) + "</td>");
                sb.Append("<td "+showDept+">" + Html(dr["DepartmentName"]) + "</td>");
                sb.Append("<td " + showDesig + ">" + Html(dr["Designation"]) + "</td>");
                sb.Append("<td><span class='spanLink' onclick=\"_onEmployeeSelect('" + JsArg(dr["EmployeeCode"]) + "')\">Select</span></td>");
                sb.Append("</tr>");
                counter++;
            }
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<span class='style24'>No data found !</span>");
        }
        return sb.ToString();
    }

    private static string Html(object value)
    {
        return HttpUtility.HtmlEncode(Convert.ToString(value)).Replace("'", "&#39;").Replace("\"", "&quot;");
    }

    private static string JsArg(object value)
    {
        // Backslashes are doubled first, so the backslashes added later for quotes and line breaks
        // are not doubled again. For example, a'b becomes a\'b, and Html then gives a\&#39;b. The
        // browser decodes that back to a\'b inside the double-quoted onclick before the script
        // runs.
        string s = Convert.ToString(value).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
        return Html(s);
    }
}
