/*
 * Signs in the administrator. The entered password is passed through
 * General.EncryptFromBase64String, and CheckChairmanCredentials returns an empty string on success
 * or an error text, which is shown. On success the page issues a forms-authentication cookie, sets
 * session UserId "-1" and LevelId 1, and redirects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using NsCAPDAL;

public partial class adminlogin : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
    protected void imgBtn_Click(object sender, ImageClickEventArgs e)
    {
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        string pwd = General.EncryptFromBase64String(txtPwd.Text.Trim());
        lblError.Text  = objAdmin.CheckChairmanCredentials(txtId.Text.Trim(), pwd);
        if (lblError.Text == "")
        {
            // The ticket is non-persistent and expires after 60 minutes.
            FormsAuthenticationTicket authTicket = new FormsAuthenticationTicket("CapServerCookie", false, 60);
            String encryptedTicket = FormsAuthentication.Encrypt(authTicket);
            Response.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, encryptedTicket));
            Session["UserId"] = "-1";
            // Level 1 makes CourseBatchControl list every course.
            Session["LevelId"] = 1;
            Response.Redirect("Mgmt/mgmtaccount.aspx");
        }
    }
}
