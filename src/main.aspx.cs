/*
 * Renders the signed-in user's main page. Page_Load builds a two-row top menu from the user's
 * modules and fills the left menu with module 10's screens. Client script later calls the
 * AjaxMethod members to swap in another module's menu, resolve a link into a page path, fetch a
 * photo path or read the HOD flag. GetLinks is the menu builder shared by Page_Load and FillLinks:
 * it decrypts screen names and link pages with the two key constants and appends the hidden
 * submenus that FillSubLinks builds. Every path reads its user from the session, so UserId,
 * UserName, UserCode, DOB and LevelId must be set at sign-in.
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

public partial class main : System.Web.UI.Page
{   
    /// <summary>
    /// Key names passed to General's Base64 encrypt and decrypt helpers. Links re-encrypted here
    /// must use the same key that CheckAuthentication decrypts with, since the client sends them
    /// back.
    /// </summary>
    private const string ScreenNameKey = "SCREEN_NAME_KEY";
    private const string LinkPageKey = "LINK_PAGE_KEY";

    /// <summary>
    /// Created anew in Page_Load and in each GetLinks call, so it holds nothing between requests.
    /// </summary>
    private CAPAdminDAL objAdmin;

    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(main));
        if (!IsPostBack)
        {
            Title = General.CollegeName;
            // Menu building runs only on first load of a signed-in session; a postback such as the
            // logout click skips it.
            if (Session["UserId"] != null)
            {
          
                divNews.InnerHtml = General.getNewsAndEvents();

             
                // Set Greetings here
                Greetings();

                lblUser.Text = "Welcome " + Session["UserName"].ToString();
                // The session value is unboxed directly, so UserId must have been stored as an
                // int.
                int UserId = (int)Session["UserId"];

                objAdmin = new CAPAdminDAL();
                DataTable dtUserModules = objAdmin.GetUserModules(UserId);
                int rowscount = dtUserModules.Rows.Count;
                StringBuilder strMenu = new StringBuilder();

                if (rowscount > 0)
                {
                    strMenu.Append("<center><table cellspacing='0' cellpadding='5' border='0' id='tblModules'>");

                    int modid = 0;

                    if (rowscount > 0)
                    {
                        StringBuilder links = new StringBuilder();
                        int rowcounter = 0;

                        strMenu.Append("<tr>");
                        links.Append("<tr>");

                        // Rows are consumed in pairs: the first of each pair goes into the first
                        // table row (strMenu) and the second into the second row (links). With
                        // five modules, rows 0, 2 and 4 land on top and rows 1 and 3 below,
                        // followed by Dashboard.
                        while (rowcounter < rowscount)
                        {
                            modid = int.Parse(dtUserModules.Rows[rowcounter]["ModuleId"].ToString());
                            string parentfolder = dtUserModules.Rows[rowcounter]["ModuleName"].ToString().ToUpper();

                            strMenu.Append("<td class='bulletArrow'>&nbsp;</td><td align='left'><a href='#' id='a" + modid.ToString() + "' class='menuLink' ");
                            // The upper-cased module name is passed as both folder and heading,
                            // along with the left menu's client id, to the client LoadLinks call.
                            strMenu.Append("onclick=\"LoadLinks(" + modid.ToString() + ",'" + parentfolder + "','" + parentfolder + "','" + divLeftMenu.ClientID + "')\">" + parentfolder + "</a></td>");
                            rowcounter++;
                            // Guards the second read of the pair; with an odd row count the last
                            // module has no partner and the loop ends here.
                            if (rowcounter < rowscount)
                            {
                                parentfolder = dtUserModules.Rows[rowcounter]["ModuleName"].ToString().ToUpper();

                                if (rowcounter < rowscount)
                                {
                                    modid = int.Parse(dtUserModules.Rows[rowcounter]["ModuleId"].ToString());
                                    links.Append("<td class='bulletArrow'>&nbsp;</td><td align='left'><a href='#' id='a" + modid.ToString() + "' class='menuLink'");
                                    links.Append("onclick=\"LoadLinks(" + modid.ToString() + ",'" + parentfolder + "','" + parentfolder + "','" + divLeftMenu.ClientID + "')\">" + parentfolder + "</a></td>");
                                   
                                }
                                rowcounter++;
                            }
                        }
                        strMenu.Append("</tr>");

                        // Dashboard is appended after the paired modules with the fixed id a1000
                        // and module number 1000.
                        links.Append("<td class='bulletArrow'>&nbsp;</td><td align='left'><a href='#' id='a1000' class='menuLink' ");
                        links.Append("onclick=\"LoadLinks(1000)\" style='color:Red'>Dashboard</a></td>");
                    
                        links.Append("</tr>");
                        // The second row is joined only after the first row is closed, which keeps
                        // the two rows in order.
                        strMenu.Append(links.ToString());
                    }

                    // The left menu starts with module 10 under the heading CORRESPONDENCE,
                    // whatever modules the user holds, and is filled only when at least one module
                    // exists.
                    modid =10;
                    string headtitle = "Correspondence";

                 

                    strMenu.Append("</table></center>");
                    headtitle = headtitle.ToUpper();
                    divLeftMenu.InnerHtml = GetLinks(modid, headtitle, headtitle, UserId);
                }
                else
                {
                    // With no modules, only this notice is shown and divLeftMenu is left unset.
                    strMenu.Append("<span style='color:White;font-size:10px;font-family:Arial' ><b>You have no privileges on any module</b></span>");
                }

                divMenuLinks.InnerHtml = strMenu.ToString();
            }
        }
    }
   
    /// <summary>
    /// Sends no-cache headers before ending the session so the browser does not redisplay the menu
    /// page from cache after sign-out.
    /// </summary>
    protected void lnkLogOut_Click(object sender, EventArgs e)
    {
        Response.AddHeader("Cache-Control", "no-cache, no-store, must-revalidate"); // HTTP 1.1.
        Response.AddHeader("Pragma", "no-cache"); // HTTP 1.0.
        Response.AddHeader("Expires", "0"); // Proxies.
        Session.Clear();
        Session.Abandon();
        FormsAuthentication.SignOut();
        Response.Redirect("Default.aspx");
    }
    protected void Greetings()
    {
        // Check if DOB of current login user matches or not
        // show Greetings accordingly
        string[] strDOB;
        string curdate;
        General generalObj;
        DataTable dtGreetings;
        // DOB is split on '/', '-', '.' or space and read as day first with the month as a short
        // name, so "15-Aug-1980" gives "15", "Aug", "1980". The month is compared with the current
        // month formatted as MMM, so a numeric month such as 08 does not match "Aug".
        strDOB = Session["DOB"].ToString().Split('/', '-', '.', ' ');
        // Today's date comes from General's UTC-to-Indian-time conversion, so the birthday is
        // judged in that zone, not the server's.
        curdate = General.ConvertUTCTimeToIndianTime().ToString("MMM");
        if (curdate == strDOB[1])
        {
            if (General.ConvertUTCTimeToIndianTime().Day == Convert.ToInt16(strDOB[0]))
            {
                generalObj = new General();
                dtGreetings = generalObj.getGreetingViewedStatus(Session["UserCode"].ToString());
                if (dtGreetings != null)
                {
                    // The greeting shows once a year: only when no viewed row exists or its stored
                    // Year differs from the current year.
                    if (dtGreetings.Rows.Count == 0 || dtGreetings.Rows[0]["Year"].ToString() != General.ConvertUTCTimeToIndianTime().Year.ToString())
                    {
                        // The greeting div is revealed only when recording the view returns an
                        // empty string; any other return leaves it hidden.
                        if (generalObj.InsertGreetingViewedStatus(Session["UserCode"].ToString())=="")
                        {
                            divGreetings.Style.Add("display","block");
                            divGreetings.InnerHtml = generalObj.greet(Session["UserCode"].ToString(), Session["DOB"].ToString(), Session["UserName"].ToString());
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Rebuilds the left menu for another module on request from client script. If the session
    /// lacks UserId or LevelId is 1 or lower, it returns the plain text Session Expired instead of
    /// HTML, so the caller must check for that.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string FillLinks(int ModuleId, string ParentFolder, string MenuHeading)
    {
        if (HttpContext.Current.Session["UserId"] != null && Session["LevelId"] != null && Convert.ToInt16(Session["LevelId"]) > 1)
        {
            int UserId = (int)HttpContext.Current.Session["UserId"];
            return GetLinks(ModuleId, ParentFolder, MenuHeading, UserId);
        }
        else
            return "Session Expired";
    }
  
    public string GetLinks(int ModuleId, string ParentFolder, string MenuHeading, int UserId)
    {
        // Maps upper-case module names to folder names. Replace works on substrings, so any name
        // containing STAFF, for example, is rewritten too.
        ParentFolder = ParentFolder.Replace("CENTRAL STORES", "Stores");
        ParentFolder = ParentFolder.Replace("DEPARTMENT STORES", "Stores");
        ParentFolder = ParentFolder.Replace("ADMINISTRATION", "Admin");
        ParentFolder = ParentFolder.Replace("STAFF", "Employee");
        ParentFolder = ParentFolder.Replace("FEE PAYMENTS","FeePayments");


        StringBuilder strscreens = new StringBuilder();
        objAdmin = new CAPAdminDAL();
        DataTable dt = objAdmin.GetUserScreensByModule(UserId, ModuleId);
        // The added flag column marks rows whose decrypted screen name carries this row's own id.
        dt.Columns.Add("flag", typeof(System.Char));
   
        string[] linksarr;

        foreach (DataRow drScreen in dt.Rows)
        {
            string screenname = General.DecryptFromBase64String(drScreen["screenname"].ToString(),ScreenNameKey);

            // A row gets flag Y only when the text after '~' equals its own screenid; its
            // screenname is then overwritten with the readable part. Other rows keep the encrypted
            // text and get flag N.
            linksarr = screenname.Split('~');
          
            //We are passing in rewritten format
            if ((linksarr.Length) > 1 && linksarr[1] == drScreen["screenid"].ToString())
            {
                  drScreen["flag"] = 'Y';
                  drScreen["screenname"]  = linksarr[0];
            }
            else
            {
                drScreen["flag"] = 'N';
            }


        }
        // Commits the edits so the later Select calls work over the rewritten names.
        dt.AcceptChanges();
        strscreens.Append("<table id='tblScreens' width='178px'   border='0' cellspacing='0' cellpadding='0' class='iframeBorder'>");
        strscreens.Append("<tr><td align='center' height='20' class='LeftMenuHead'><b>" + MenuHeading.ToUpper() + "</b></td></tr>");
        int dispscrid = 1;
        StringBuilder subLinks = new StringBuilder();
        string linkpath=string.Empty;
        string grvalidatestr=string.Empty;
        string ref_querystr=string.Empty;
        int qrystrpresent;
        
        // Only flagged rows become menu entries, sorted by their now readable name.
        DataRow[] drFilteredScreens = dt.Select("flag='Y'", "screenname");

        foreach (DataRow drScreen in drFilteredScreens)
        {
            // Convert.ToInt16 throws OverflowException for ids above 32767.
            int scrid = Convert.ToInt16(drScreen["ScreenId"]);
            linkpath = drScreen["LinkPage"].ToString().Trim();
            // This is the position of "scrid" in the decrypted link, or -1 when absent, and it
            // decides below whether a scrid parameter is added.
            qrystrpresent=General.DecryptFromBase64String(linkpath,LinkPageKey).IndexOf("scrid"); 

       
            // A row with neither LinkPage nor ParentId is a group heading, drawn only if some row
            // names it as ParentId. Its children go into a hidden div_<scrid> block appended after
            // the table. Rows that have a ParentId never render in this loop; they appear only
            // under their heading.
            if (drScreen["LinkPage"] == System.DBNull.Value && drScreen["ParentId"] == System.DBNull.Value)
            {

                // This Select does not filter on flag, so child rows keep whichever screenname the
                // first pass left them.
                DataRow[] drSubScreens = dt.Select("ParentId=" + scrid, "screenname");
                int subLength = drSubScreens.Length;
                if (subLength > 0)
                {
                    ParentFolder = ParentFolder.Replace("ADMINISTRATION", "Admin"); 
                    ParentFolder = ParentFolder.Replace("STAFF","Employee");
                    subLinks.Append(FillSubLinks(drSubScreens, ParentFolder, scrid));

                 
                    // The hover handlers get the screen id and child count so client script can
                    // show the matching div_<scrid> block.
                    strscreens.Append("<tr  onmouseover='_OnMouseOver(" + scrid + ",this," + subLength + ")'   onmouseout='_OnMouseOut(" + scrid + ",this)' width='100%'>");
                    strscreens.Append("<td><div align='left' ><table cellspacing='0' cellpadding='2' ><tr><td><img class='menuArrow'/></td><td  style='height:20px;width:95%'>");
                    strscreens.Append("<a href='#' class='menuLink' id='MenuLink" + dispscrid.ToString() + "'>");
                    strscreens.Append(drScreen["ScreenName"].ToString().ToUpper() + "</a></td><td class='myAquo' align='right'>&raquo;</td>");
                    strscreens.Append("</tr></table></div></td></tr>"); 
                    strscreens.Append("<tr><td class='bgLine'></td></tr>");

                }
            }
            else
           if (drScreen["LinkPage"] != System.DBNull.Value && drScreen["ParentId"] == System.DBNull.Value)
            {
              
                // A top-level page link: the decrypted path is split on '?' and only the page part
                // is re-encrypted, while the query string travels separately to ShowPage.
                string unEnclinkpath = General.DecryptFromBase64String(linkpath,LinkPageKey);
                linksarr = unEnclinkpath.Split('?');
                linkpath=General.EncryptFromBase64String(linksarr[0].Replace("?", ""), LinkPageKey);

                
                ref_querystr = "";
                // A given query is kept as is when the link already mentions scrid; otherwise
                // scrid is put in front. For screen 12, page.aspx?type=1 gives ?scrid=12&type=1
                // and plain page.aspx gives ?scrid=12.
                if (linksarr.Length > 1 && linksarr[1]!="")
                {
                    if(qrystrpresent > 0)
                      ref_querystr = "?" + linksarr[1];
                    else
                      ref_querystr = "?scrid=" + scrid + "&" + linksarr[1];
                }
                else
                {
                    ref_querystr = "?scrid=" + scrid;
                }

                strscreens.Append("<tr  onmouseover=\"this.className='navbar'\"  onmouseout=\"this.className='menuLink'\" width='100%'><td ><div align='left' ><table cellspacing='0' cellpadding='2' ><tr><td><img class='menuArrow'/></td><td  style='height:20px;'>");
                strscreens.Append("<span class='menuLink'  style='cursor:pointer' onclick=\"ShowPage('" + ParentFolder + "','" + linkpath + "',this,'" + ref_querystr + "')\" id='MenuLink" + dispscrid.ToString() + "'>");
                strscreens.Append(drScreen["ScreenName"].ToString().ToUpper() + "</span></td></tr></table></div></td></tr>");
                strscreens.Append("<tr><td class='bgLine'></td></tr>");
                // grvalidatestr is set once, from the first page link. It holds folder, slash and
                // page part, plus scrid when the link lacked it, for example
                // Admin/page.aspx?scrid=12.
                if (grvalidatestr == string.Empty)
                {
                    grvalidatestr = ParentFolder + "/" + General.DecryptFromBase64String(linkpath,LinkPageKey);
                    int pos = grvalidatestr.IndexOf("?");
                    if ((qrystrpresent<0))
                      grvalidatestr = grvalidatestr + (pos >0? "&" : "?") + "scrid=" + scrid;
                }
            }
            // dispscrid advances for every flagged row, including headings with no children, so
            // MenuLink ids can skip numbers.
            dispscrid++;
        }


        // Five fixed entries follow every module's menu, each pointing at a page encrypted with
        // the same key as the table links.
        linkpath = General.EncryptFromBase64String("rptstaffregister.aspx", LinkPageKey);

        strscreens.Append("<tr  onmouseover=\"this.className='navbar'\"  onmouseout=\"this.className='menuLink'\" width='100%'><td ><div align='left' ><table cellspacing='0' cellpadding='2' ><tr><td><img class='menuArrow'/></td><td  style='height:20px;'>");
        strscreens.Append("<span class='menuLink' style='cursor:pointer' onclick=\"ShowPage('Employee','" + linkpath + "',this,'')\" id='MenuLink" + dispscrid.ToString() + "'>");

        strscreens.Append("ATTENDANCE</a></td></tr></table></div></td></tr>");


        linkpath = General.EncryptFromBase64String("circularbox.aspx", LinkPageKey);
        strscreens.Append("<tr  onmouseover=\"this.className='navbar'\"  onmouseout=\"this.className='menuLink'\" width='100%'><td ><div align='left' ><table cellspacing='0' cellpadding='2' ><tr><td><img class='menuArrow'/></td><td  style='height:20px;'>");
        strscreens.Append("<span class='menuLink'  style='cursor:pointer' onclick=\"ShowPage('Academics','" + linkpath + "',this,'')\" id='MenuLink" + dispscrid.ToString() + "'>");
        strscreens.Append("CIRCULARS</span></td></tr></table></div></td></tr>");

        linkpath = General.EncryptFromBase64String("staffissuebooks.aspx", LinkPageKey);
        strscreens.Append("<tr  onmouseover=\"this.className='navbar'\"  onmouseout=\"this.className='menuLink'\" width='100%'><td ><div align='left' ><table cellspacing='0' cellpadding='2' ><tr><td><img class='menuArrow'/></td><td  style='height:20px;'>");
        strscreens.Append("<span  class='menuLink'  style='cursor:pointer'  onclick=\"ShowPage('Library','"+linkpath+"',this,'')\" id='MenuLink" + dispscrid.ToString() + "'>");
        strscreens.Append("LIBRARY BOOKS</span></td></tr></table></div></td></tr>");
        strscreens.Append("<tr><td class='bgLine'></td></tr>");

        linkpath = General.EncryptFromBase64String("rptstaffleaves.aspx", LinkPageKey);
        strscreens.Append("<tr  onmouseover=\"this.className='navbar'\"  onmouseout=\"this.className='menuLink'\" width='100%'><td ><div align='left' ><table cellspacing='0' cellpadding='2' ><tr><td><img class='menuArrow'/></td><td  style='height:20px;'>");
        strscreens.Append("<span class='menuLink' style='cursor:pointer' onclick=\"ShowPage('Employee','" + linkpath + "',this,'')\" id='MenuLink" + dispscrid.ToString() + "'>");
        strscreens.Append("LEAVE HISTORY</a></td></tr></table></div></td></tr>");

        linkpath = General.EncryptFromBase64String("rptstaffpayslip.aspx", LinkPageKey);
        strscreens.Append("<tr  onmouseover=\"this.className='navbar'\"  onmouseout=\"this.className='menuLink'\" width='100%'><td ><div align='left' ><table cellspacing='0' cellpadding='2' ><tr><td><img class='menuArrow'/></td><td  style='height:20px;'>");
        strscreens.Append("<span class='menuLink' style='cursor:pointer' onclick=\"ShowPage('Employee','" + linkpath + "',this,'')\" id='MenuLink" + dispscrid.ToString() + "'>");
        strscreens.Append("PAYSLIP</a></td></tr></table></div></td></tr>");

        strscreens.Append("</table>");
      
        // The hidden span carries grvalidatestr in its name attribute and the UserCode as text for
        // client script. The submenu blocks follow it, outside the table.
        strscreens.Append("<span id='spnUser' style='display:none' name='" + grvalidatestr + "'>" + Session["UserCode"].ToString() + "</span><br>");
       
        strscreens.Append(subLinks.ToString());
        return strscreens.ToString();
    }
    /// <summary>
    /// Builds one hidden submenu block with id div_&lt;ScreenId&gt;. LinkPage goes to ShowPage as
    /// stored, still encrypted, and ScreenName is shown as found on the row, not upper-cased.
    /// </summary>
    private string FillSubLinks(DataRow[] drSubScreens, string ModuleName, int ScreenId)
    {
        StringBuilder linkstr = new StringBuilder();
        linkstr.Append("<div id='div_"+ ScreenId + "' style='display:none'>");
        linkstr.Append("<table width='100%' cellpadding='2' cellspacing='1' style='text-align:left;border-width:2px;border-style:solid;border-color:#DFE2E7'>");
        string scrlink;
        foreach (DataRow drScreen in drSubScreens)
        {
            scrlink = drScreen["LinkPage"].ToString();
            linkstr.Append("<tr onmouseover=\"this.className='navbar'\" onmouseout=\"this.className='menuLink'\" style='height:10px'><td> <img class='menuArrow'/></td>");
            linkstr.Append("<td ><span  class='menuLink' style='cursor:pointer' onclick=\"ShowPage('" + ModuleName + "','" + scrlink + "',this,'')\">" + drScreen["ScreenName"].ToString() + "</span></td></tr>");
            linkstr.Append("<tr><td colspan='2' style='background:url(NewImages/navspacer.gif)'></td></tr>");
        }
        linkstr.Append("</table>");
        linkstr.Append("</div>");
        return linkstr.ToString();
    }

    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GetPhotoPath()
    {
        General objGen = new General();
        string strPhotoPath = string.Empty;
        // Returns an empty string unless both EmpCode and UserId are in the session; otherwise
        // every "../" is removed from the returned path.
        if (Session["EmpCode"] != null && Session["UserId"] != null)
        {
            strPhotoPath = objGen.RetunEmployeePhotoPath(Session["EmpCode"].ToString(), Session["UserId"].ToString());
            strPhotoPath = strPhotoPath.Replace("../", string.Empty);
        }
        return strPhotoPath;
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string CheckAuthentication(string parentfolder, string enclinkpage)
    {
        // For LevelId above 1, the decrypted link becomes parentfolder/path when it has no "..",
        // or has every "../" stripped when it does. Without that level it returns SE.
        if ((Session["LevelId"] != null) && ((Convert.ToInt16(Session["LevelId"]) > 1)))
        {
            string pathstr = General.DecryptFromBase64String(enclinkpage, LinkPageKey);
            if (pathstr.IndexOf("..") < 0)
            {
                enclinkpage = parentfolder +"/"+ pathstr;
            }
            else
                enclinkpage = pathstr.Replace("../", "");
        }
        else
            enclinkpage = "SE";
        return enclinkpage;
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public int CheckEmployeeDesignation()
    {
        // Returns the session's IsHod value as a short, or -1 when the session has none.
        if ((Session["IsHod"] != null))
        {
            return Convert.ToInt16(Session["IsHod"]);
        }
        else
        { return -1; }
    }

}
