/*
 * Builds the admin master page and its Ajax-served side menu. Page_Load registers the class for
 * Ajax calls and, on first load only, sets the title and shows the user name and license alert
 * from session. FillLinks turns one module's screen rows into menu HTML. It calls FillSubLinks
 * once for each group that has children and puts that group's hidden sub-menu div after the main
 * table. CheckAuthentication turns an encrypted link page into a path only for LevelId 1. Log-out
 * clears the session and forms ticket before redirecting.
 */
using System;
using System.Data;
using System.Text;

public partial class AdminMaster1 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on postbacks too, so client script can keep calling the Ajax methods
        // after any round trip.
        Ajax.Utility.RegisterTypeForAjax(typeof(AdminMaster1));
        if (!IsPostBack)
        {
            Title = General.CollegeName; 
            if (Session["UserName"] != null)
            {

                lblUser.Text = "Welcome " + Session["UserName"].ToString();                
            }
            if (Session["licensealert"] != null)
            {
                lbllicensealert.Text = Session["licensealert"].ToString();
            }
            
        }
    }
    /// <summary>
    /// Called from client script with no page lifecycle, so it reads no page controls. Everything
    /// it needs comes from its arguments and the data layer.
    /// </summary>
    [Ajax.AjaxMethod]
    public string FillLinks(int ModuleId, string ParentFolder, string MenuHeading)
    {
        NsCAPDAL.CAPAdminDAL objAdmin = new NsCAPDAL.CAPAdminDAL();
        DataTable dtScreens = objAdmin.GetScreensByModule(ModuleId);
        // The added column marks rows whose encrypted name passes the check below. Only flagged
        // rows are rendered at top level.
        dtScreens.Columns.Add("flag", typeof(char));
        foreach (DataRow dr in dtScreens.Rows)
        {
            // A row passes when its decrypted name splits on '~' and the second part equals its
            // own screenid. For example, a decrypted "Reports~12" on screenid 12 gives flag Y and
            // a displayed name of "Reports". A different id, or no '~', gives flag N, and the name
            // stays encrypted.
            string[] links = General.DecryptFromBase64String(dr["screenname"].ToString(), "SCREEN_NAME_KEY").Split('~');
            if (links.Length > 1 && links[1] == dr["screenid"].ToString())
            {
                dr["flag"] = 'Y';
                dr["screenname"] = links[0];
            }
            else
            {
                dr["flag"] = 'N';
            }
        }
        // Commits the flag and name edits so every row returns to the Unchanged state.
        dtScreens.AcceptChanges();
        StringBuilder sb = new StringBuilder();
        sb.Append("<table id='tblScreens' width='178px'   border='0' cellspacing='0' cellpadding='0' class='iframeBorder'>");
        sb.Append("<tr><td align='center' height='25' class='LeftMenuHead'><b>" + MenuHeading.ToUpper() + "</b></td></tr>");
        // Counts every flagged row to build MenuLink ids, including groups that render nothing.
        // Ids can therefore have gaps.
        int index = 1;
        StringBuilder sbDivs = new StringBuilder();
        // ParentFolder is rewritten once here. It is only used for direct links.
        ParentFolder = ParentFolder.Replace("Central Stores", "Stores");
        // Top-level rows are taken in screenname order, using the decrypted names set above.
        foreach (DataRow dr in dtScreens.Select("flag='Y'", "screenname"))
        {
            int ScreenId = Convert.ToInt16(dr["ScreenId"]);            
            // A row with no LinkPage and no ParentId is a group heading. It is shown only if at
            // least one row names it as ParentId.
            if (dr["LinkPage"] == DBNull.Value && dr["ParentId"] == DBNull.Value)
            {
                // Children are chosen by ParentId alone, not by flag. They are sorted by their
                // current screenname.
                DataRow[] drSubScreens = dtScreens.Select("ParentId=" + ScreenId, "screenname");
                int recordCount = drSubScreens.Length;
                if (recordCount > 0)
                {
                    // These replacements change MenuHeading itself, which is passed to
                    // FillSubLinks as the folder for sub-links. They run again for each group, and
                    // the heading row above was already written with the earlier text.
                    MenuHeading = MenuHeading.Replace("Administration", "Admin");
                    MenuHeading = MenuHeading.Replace("Staff", "Employee");
                    MenuHeading = MenuHeading.Replace("Fee Payments", "Feepayments");
                    MenuHeading = MenuHeading.Replace("Central Stores", "Stores");
                    sbDivs.Append(FillSubLinks(drSubScreens, MenuHeading, ScreenId));
                    // The child count goes to _OnMouseOver along with the id that matches the div_
                    // id that FillSubLinks emits.
                    sb.Append("<tr class='menuLinkBG' onmouseover=\"_OnMouseOver(" + ScreenId + ",this," + recordCount + ")\"   onmouseout='_OnMouseOut(" + dr["ScreenId"].ToString() + ",this)' width='100%'>");
                    sb.Append("<td ><div align='left' ><table cellspacing='0' cellpadding='2' ><tr><td><img src='CollegeImages/arrowButton2.gif' height='10px' width='10px'/></td><td  style='height:20px;width:95%'>");
                    sb.Append("<a href='#' class='menuLink'  id='MenuLink" + index + "'>");
                    sb.Append(dr["screenname"].ToString().ToUpper() + "</a></td><td class='myAquo' align='right'>&raquo;</td>");
                    sb.Append("</tr></table></div></td></tr>");
                    sb.Append("<tr><td class='bgLine' ></td></tr>");
                }
            }
            else if (dr["LinkPage"] != DBNull.Value && dr["ParentId"] == DBNull.Value)
            {
                sb.Append("<tr class='menuLinkBG' onmouseover=\"this.className='navbar'\" onmouseout=\"this.className='menuLinkBG'\" >");
                sb.Append("<td ><div align='left'><table cellspacing='0' cellpadding='2' ><tr><td><img src='CollegeImages/arrowButton2.gif' height='10px' width='10px'/></td>");
                sb.Append("<td  style='height:20px;width:95%'>");
                sb.Append("<span class='menuLink' style='cursor:pointer' onclick=\"ChangeLinkColor(this,'");
                sb.Append(ParentFolder + "','");
                sb.Append(dr["linkpage"].ToString() + "')\" id='MenuLink");
                sb.Append(index + "'>");
                sb.Append(dr["screenname"].ToString().ToUpper() + "</span></td><td></td>");
                sb.Append("</td></tr></table></div></td></tr>");
                sb.Append("<tr><td class='bgLine'></td></tr>");
            }
            index++;
        }
        sb.Append("<tr  style='height:100px'><td >&nbsp;</td></tr>");
        sb.Append("</table>");
        // The hidden sub-menu divs follow the closing table tag, so they sit outside it in the
        // returned markup.
        sb.Append(sbDivs.ToString());
        return sb.ToString();
    }
    /// <summary>
    /// Emits one hidden div, id div_ plus ScreenId, holding a table row for each child screen. Each
    /// row passes the module folder and the row's linkpage to ChangeLinkColor.
    /// </summary>
    private string FillSubLinks(DataRow[] drSubScreens, string ModuleName, int ScreenId)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("<div id='div_" + ScreenId + "' style='display:none'>");
        sb.Append("<table width='100%' cellpadding='2' cellspacing='0' class='iframeBorder'>");
        foreach (DataRow dr in drSubScreens)
        {
            sb.Append("<tr class='menuLinkBG'  onmouseover=\"this.className='navbar'\" onmouseout=\"this.className='menuLinkBG'\"><td><img src='CollegeImages/arrowButton2.gif' height='10px' width='10px'/></td>");
            sb.Append("<td align='left' style='height:15px'><span class='menuLink' style='cursor:pointer'  onclick=\"ChangeLinkColor(this,'");
            sb.Append(ModuleName + "','");
            sb.Append(dr["linkpage"].ToString() + "')\">");
            sb.Append(dr["screenname"].ToString().ToUpper() + "</span></td></tr>");
            sb.Append("<tr><td colspan='2' class='bgLine'></td></tr>");
        }
        sb.Append("</table>");
        sb.Append("</div>");
        return sb.ToString();
    }
    /// <summary>
    /// The no-cache headers stop the browser from showing a cached copy of a signed-in page. The
    /// session is cleared before Abandon so its values are gone for the rest of this request as
    /// well. Response.Redirect then ends the request.
    /// </summary>
    protected void lnkLogOut_Click(object sender, EventArgs e)
    {
        Response.AddHeader("Cache-Control", "no-cache, no-store, must-revalidate");  
        Response.AddHeader("Pragma", "no-cache"); 
        Response.AddHeader("Expires", "0");
        Session.Clear();
        Session.Abandon();
        System.Web.Security.FormsAuthentication.SignOut();        
        Response.Redirect("logout.html");
    }
    /// <summary>
    /// Needs read-only session access to see LevelId.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string CheckAuthentication(string parentfolder,string enclinkpage)
    {
        // Only LevelId 1 gets a real path: the folder plus the decrypted page name. Any other
        // level, or no LevelId at all, gets the marker "SE".
        if (Session["LevelId"] != null && Convert.ToInt16(Session["LevelId"]) == 1)
        {
            enclinkpage = parentfolder + "/" + General.DecryptFromBase64String(enclinkpage, "LINK_PAGE_KEY");
        }
        else
        {
            enclinkpage = "SE";
        }
       
        return enclinkpage;
    }

}
