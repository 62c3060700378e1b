/*
 * On first load only, fetches college details through the admin data layer and shows the first
 * row's name and code; postbacks and an empty table leave both labels as they were.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
public partial class reportHead : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            NsCAPDAL.CAPAdminDAL dal = new NsCAPDAL.CAPAdminDAL();
            DataTable dt = dal.GetCollegeDetails();
            if (dt.Rows.Count > 0)
            {
                lblCollege.Text = dt.Rows[0]["CollegeName"].ToString();
                lblCode.Text = dt.Rows[0]["CollegeCode"].ToString();
            }
        }
    }
}
