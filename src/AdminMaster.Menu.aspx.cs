/*
 * Builds the admin page's left menu of screens. Page_Load registers the class with the Ajax
 * library so client script can call its AjaxMethod members, and greets the user from the session.
 * FillLinks returns an HTML table of one module's screens for that script to insert.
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

public partial class AdminMaster : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(AdminMaster));
        if (!IsPostBack)
        {
            if (Session["UserName"] != null)
                lblUser.Text = "Welcome " + Session["UserName"].ToString();
        }
    }

    [AjaxMethod]
    public string FillLinks(int ModuleId, string ParentFolder, string MenuHeading)
    {
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetScreensByModule(ModuleId);
        StringBuilder strscreens = new StringBuilder();
        strscreens.Append("<table cellpadding='0' cellspacing='0'><td>&nbsp;</td></tr></table>");
        strscreens.Append("<table id='tblScreens' width='100%'   border='0' cellspacing='1' cellpadding='1'>" +
                "<tr ><td colspan='3'  align='center' height='20' class='LeftMenuHead'><b>" + MenuHeading.ToUpper() + "</b></td></tr>" +
                "<tr><td></hr></td></tr>");
        int dispscrid = 1;
        foreach (DataRow drScreen in dt.Rows)
        {
            // Each link points at ParentFolder plus the decrypted LinkPage column, and anchor ids
            // run MenuLink1, MenuLink2 and so on in the order the rows come back.
            strscreens.Append("<tr ><td class='myBorderBottom'></td><td class='myBorderBottom'>&raquo;</td><td class='myBorderBottom'><a href='#' target='capIframe' onclick=\"ChangeLinkColor(this,'" + ParentFolder + "/" + General.DecryptFromBase64String(drScreen["LinkPage"].ToString(), "LINK_PAGE_KEY") + "')\" id='MenuLink" + dispscrid.ToString() + "' class='leftMenu'>");
            // Screen names are stored encrypted. After decrypting, only the text before the first
            // '~' is shown, upper-cased.
            strscreens.Append(General.DecryptFromBase64String(drScreen["ScreenName"].ToString(), "SCREEN_NAME_KEY").Split('~')[0].ToUpper() + "</a></td></tr>");
            dispscrid++;
        }
        strscreens.Append("</table>");
        return strscreens.ToString();
    }

     [AjaxMethod]
     public string CheckAuthentication()
     {
         // Returns an empty string for every call.
         return "";
     }
}
