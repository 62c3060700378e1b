/*
 * Provides an employee search popup. On first load it keeps the caller's ctlid in a hidden field
 * and fills the department and designation filters, each headed by an "-All-" entry with id 0.
 * SearchEmployees runs the query through Ajax and returns an HTML table. Picking an employee calls
 * _onEmployeeSelect with the employee code.
 */
using System;
using System.Data;
using System.Text;
using System.Web;

public partial class empsearch : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(empsearch));        
        if (!IsPostBack)
        {
            if (Request["ctlid"] != null)
            {
                // The value is kept so client script can tell which control on the caller to fill.
                hdnControlId.Value = Request.QueryString["ctlid"];
            }
            NsCAPDAL.CAPAdminDAL objAdmin = new NsCAPDAL.CAPAdminDAL();
            DataTable dtDept = objAdmin.GetDepartments(0);

            // The id-0 row lets "-All-" be sent as deptId 0, which SearchEmployees treats as no
            // department filter.
            DataRow drDept = dtDept.NewRow();
            drDept["DepartmentId"] = 0;
            drDept["DepartmentName"] = "-All-";

            dtDept.Rows.InsertAt(drDept, 0);

            ddlDeptWUC.DataTextField = "DepartmentName";
            ddlDeptWUC.DataValueField = "DepartmentId";
            ddlDeptWUC.DataSource = dtDept;
            ddlDeptWUC.DataBind();

            // The department table variable is reused for designations, after the department list
            // has already been bound.
            dtDept = objAdmin.GetDesignations(0);

            DataRow drDes = dtDept.NewRow();
            drDes["DesignationId"] = 0;
            drDes["Designation"] = "-All-";

            dtDept.Rows.InsertAt(drDes, 0);

            ddlDesigWUC.DataTextField = "Designation";
            ddlDesigWUC.DataValueField = "DesignationId";
            ddlDesigWUC.DataSource = dtDept;
            ddlDesigWUC.DataBind();


            // Changing either filter calls _clearData so the client can clear results from the
            // previous filter.
            ddlDeptWUC.Attributes.Add("onchange", "_clearData()");
            ddlDesigWUC.Attributes.Add("onchange", "_clearData()");
        }
    }
    [Ajax.AjaxMethod]
    public string SearchEmployees(int deptId, int desigId, string empName)
    {
        StringBuilder sb = new StringBuilder();
        NsCAPDAL.CAPEmpDAL objEmp = new NsCAPDAL.CAPEmpDAL();
        // A null table gives the "No data found" message. An empty table still gives the header
        // row with no data rows.
        DataTable dtEmp = objEmp.EmployeeSearch(deptId, desigId, empName);            
        if (dtEmp != null)
        {            
            sb.Append("<table width='100%' class='popupTable' cellspacing='0'>");
            sb.Append("<tr class='gvHeaderStyle' align='left'><td>Sl.No</td><td>Emp.Code</td><td>Emp.Name</td>");
            string displayDept = "";
            string displayDesign = "";
            // When a specific department (id above 0) or designation is chosen, that column is
            // hidden in the header and in every row with the same style text, so the columns stay
            // aligned.
            if (deptId > 0)
            {
                displayDept = "style='display:none'";
            }
            sb.Append("<td " + displayDept + ">Department</td>");
            if (desigId > 0)
            {
                displayDesign = "style='display:none'";
            }
            sb.Append("<td " + displayDesign + ">Designation</td>");      
            sb.Append("<td>Select</td>");
            sb.Append("</tr>");

            int empNo = 1;
            foreach (DataRow dr in dtEmp.Rows)
            {
                sb.Append("<tr align='left'><td>"+ empNo +"</td>");
                // Cell text is HTML-encoded so values are shown as plain text.
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeCode"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["EmployeeName"].ToString()) + "</td>");
                sb.Append("<td "+ displayDept +">" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");
                sb.Append("<td " + displayDesign + ">" + HttpUtility.HtmlEncode(dr["Designation"].ToString()) + "</td>");
                // The code is first escaped as a JavaScript string and then encoded for the
                // attribute. The browser decodes the attribute first, then runs the script. For
                // example, a quote in the code reaches _onEmployeeSelect as a quote in the string.
                sb.Append("<td><span class='spanLink' onclick=\"_onEmployeeSelect('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(dr["EmployeeCode"].ToString())) + "')\">Select</span></td>");
                sb.Append("</tr>");
                empNo++;
            }
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<span class='style24'>No data found !</span>");
        }
        return sb.ToString();
    }
}
