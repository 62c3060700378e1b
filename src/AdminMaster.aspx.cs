/*
 * Logs the user out by emptying and ending the session, removing the forms-authentication cookie,
 * then redirecting to Default.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class AdminMaster : System.Web.UI.Page
{
    protected void lnkLogOut_Click(object sender, EventArgs e)
    {
        //session information will be cleared
        Session.Clear();
        Session.Abandon();
        FormsAuthentication.SignOut();
        // Redirect comes last because it ends the response.
        Response.Redirect("Default.aspx");
    }
}
