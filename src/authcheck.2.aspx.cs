using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class authcheck : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            lblError.Visible = false;
            divKey.Style["display"] = "none";
            divMsg.Style["display"] = "none";
            NsCAPDAL.CAPAdminDAL dal = new NsCAPDAL.CAPAdminDAL();
            if (dal.checkPCLockType().ToUpper() == "SOFTWARE")
            {
                divKey.Style["display"] = "block";
                lblError.Visible = true;
                lblError.Text = "Your Software is Locked. This is unlocked through the Key";
            }
            else
                btnOK_Click(sender, e);
        }
    }

    protected void btnOK_Click(object sender, EventArgs e)
    {
        NsCAPDAL.CAPAdminDAL dal = new NsCAPDAL.CAPAdminDAL();
        
            if (dal.checkPCLockType().ToUpper() == "SOFTWARE")
            {
                if (txtLock.Text != "")
                {
                    if (Symmetric.KeyGenDecrypt(txtLock.Text) == DateTime.Today.ToString())
                        Session["Status"] = "Y";
                    else
                    {
                        divMsg.Style["display"] = "block";
                        lblError.Visible = false;
                        lblMessage.Text = "Please contact the Vendor to get the Month wise unlock key";
                        return;
                    }
                }
                else
                {
                    divMsg.Style["display"] = "block";
                    divKey.Style["display"] = "block";
                    lblError.Visible = true;
                    lblError.Text = "Invalid Lock key. Please enter correct key";
                    return;
                }

            }
            if (Session["RoleCode"].ToString() == "SECRETARIAT" || Session["RoleCode"].ToString() == "FINSYSADMIN" )
                Response.Redirect(Session["path"].ToString());
            else
                Response.Redirect("mainpage.aspx");
    }

        
    protected void lnkOpen_Click(object sender, EventArgs e)
    {
        if (Session["RoleCode"].ToString() == "SECRETARIAT" || Session["RoleCode"].ToString() == "FINSYSADMIN")
            Response.Redirect(Session["path"].ToString());
        else
            Response.Redirect("mainpage.aspx");
    }
   
}
