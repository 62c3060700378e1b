/*
 * An employee picker that binds departments on the server. Client script calls Ajax methods that
 * return HTML for the designation list and the staff list. Both the department list and the
 * designation list call the client function fillStaff when they change, which presumably feeds
 * their selections to FillStaff.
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
using Ajax;

public partial class WUCEmployee : System.Web.UI.UserControl
{
    CAPAdminDAL objAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(WUCEmployee));

        if (!IsPostBack)
        {
            objAdmin = new CAPAdminDAL();
            this.ddlDepartment_WUC.DataTextField = "DepartmentName";
            this.ddlDepartment_WUC.DataValueField = "DepartmentId";
            // The "-All-" item is added after binding at index 0 with value 0, so department id 0
            // is what FillStaff receives for "-All-".
            ddlDepartment_WUC.DataSource = objAdmin.GetDepartments(0);
            this.ddlDepartment_WUC.DataBind();
            this.ddlDepartment_WUC.Items.Insert(0, new ListItem("-All-", "0"));
            this.ddlDepartment_WUC.Attributes.Add("onchange", "fillStaff()");
        }
    }
    [AjaxMethod]
    public string FillDesignations(string desigType)
    {
        objAdmin = new CAPAdminDAL();
        // char.Parse throws unless desigType is exactly one character.
        DataTable dtDesigs = objAdmin.GetDesignations(char.Parse(desigType));
        StringBuilder strBuild = new StringBuilder();
        // The select id ddlDesignation_WUC and its "-All-" value 0 are what client script reads
        // back for FillStaff.
        strBuild.Append("<select id='ddlDesignation_WUC' onchange='fillStaff()'><option value='0'>-All-</option>");
        foreach (DataRow drow in dtDesigs.Rows)
        {
            strBuild.Append("<option value='" + HttpUtility.HtmlEncode(drow["DesignationId"].ToString()) + "'>" + HttpUtility.HtmlEncode(drow["Designation"].ToString()) + "</option>");
        }
        strBuild.Append("</select>");
        return strBuild.ToString();
    }
    [AjaxMethod]
    public string FillStaff(int deptId, int desigId)
    {
        CAPEmpDAL objEmp = new CAPEmpDAL();
        StringBuilder sbStaff = new StringBuilder();
        // Uses only the first table of the result. With no rows the method returns an empty string
        // instead of an empty select.
        DataTable dtStaff = objEmp.GetEmployeesList(deptId, desigId).Tables[0];
        if (dtStaff != null && dtStaff.Rows.Count > 0)
        {
            sbStaff.Append("<select id='ddlStaff_WUC' style='width:90%' size='10'>");
            foreach (DataRow drow in dtStaff.Rows)
            {
                sbStaff.Append("<option value='" + HttpUtility.HtmlEncode(drow["EmployeeId"].ToString()) + "' title='" + HttpUtility.HtmlEncode(drow["EmployeeCode"].ToString()) + "'>");
                // The code is padded to 20 characters before the name, e.g. "E12" is followed by
                // 17 spaces and then " - Name", and the whole text is HTML-encoded.
                sbStaff.Append(HttpUtility.HtmlEncode(drow["EmployeeCode"].ToString().PadRight(20) + " - " + drow["EmployeeName"].ToString()));
                sbStaff.Append("</option>");
            }
            sbStaff.Append("</select>");
        }
        return sbStaff.ToString();
    }
}
