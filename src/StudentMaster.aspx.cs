/*
 * A student landing page that, on its first load, shows a welcome line, news and a birthday
 * greeting taken from session values. The greeting is recorded through General, so a student sees
 * it on or after their birthday in the birth month once per year, and after that only on the exact
 * date. Client script calls two Ajax methods, one to build the menu HTML and one to get the
 * student's photo path. Logout clears the session and the forms sign-in.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.Configuration;
using System.Data;
using System.Text;
using NsCAPDAL;

public partial class StudentMaster : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registers the page so FillScreens and GetPhotoPath can be called from client script.
        Ajax.Utility.RegisterTypeForAjax(typeof(StudentMaster));
        if (!IsPostBack)
        {
            if (Session["UserName"] != null)
            {
                lblUser.Text = "Hi..." + Session["UserName"].ToString();
                // Runs only when UserName is in the session, because the greeting also reads DOB
                // and UserCode from it.
                greetings();
                divNews.InnerHtml = General.getNewsAndEvents();
            }
        }
    }
    protected void greetings()
    {
        // Any exception here, such as a missing DOB or UserCode or a non-numeric day, is caught
        // and ignored, and the greeting stays hidden.
        try
        {
            string latestDate;
            string[] dob;
            string currmonth;
            latestDate = General.ConvertUTCTimeToIndianTime().ToString("dd/MMM");
            // DOB is split on slash, dash, dot or space, with the day first and the month name
            // second, e.g. "05-Mar-1999" gives "05", "Mar" and "1999".
            dob = Session["DOB"].ToString().Split('/', '-', '.', ' ');
            currmonth = General.ConvertUTCTimeToIndianTime().ToString("MMM");
            if (dob.Length > 1)
            {
                // The month part must equal the current month written as "MMM", so numeric months
                // never match.
                if (currmonth == dob[1])
                {
                    // Runs from the birth day to the end of the birth month, e.g. a DOB day of 05
                    // matches from the 5th to the month's end.
                    if (General.ConvertUTCTimeToIndianTime().Day >= Convert.ToInt16(dob[0]))
                    {
                        General objGeneral = new General();
                        DataTable viewedTable = objGeneral.getGreetingViewedStatus(Session["UserCode"].ToString());
                        if (viewedTable != null)
                        {
                            // With no viewed record, or one from an earlier year, a new record is
                            // inserted, and the greeting shows only when the insert returns an
                            // empty string.
                            if (viewedTable.Rows.Count == 0 || viewedTable.Rows[0]["Year"].ToString() != General.ConvertUTCTimeToIndianTime().Year.ToString())
                            {
                                if (objGeneral.InsertGreetingViewedStatus(Session["UserCode"].ToString()) == "")
                                {
                                    divGreetings.Style.Add("display", "block");
                                    divGreetings.InnerHtml = objGeneral.greet(Session["UserCode"].ToString(), Session["DOB"].ToString(), Session["UserName"].ToString());
                                }
                            }
                            else if (latestDate == dob[0] + "/" + dob[1])
                            {
                                divGreetings.Style.Add("display", "block");
                                divGreetings.InnerHtml = objGeneral.greet(Session["UserCode"].ToString(), Session["DOB"].ToString(), Session["UserName"].ToString());
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
        }
    }
    protected void lnkLogOut_Click(object sender, EventArgs e)
    {
        // Clears the session, abandons it and drops the forms-auth cookie before redirecting.
        Session.Clear();
        Session.Abandon();
        FormsAuthentication.SignOut();
        Response.Redirect("Default.aspx");
    }

    [Ajax.AjaxMethod]
    public string FillScreens()
    {
        StringBuilder sb = new StringBuilder();
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        DataTable dtScreens = objAdmin.GetStudentScreens();
        // Set to 'Y' only when exactly one shown row has screenid 17. Otherwise LinkPge holds the
        // link of the first shown screen, or stays empty.
        char Fixattdnce = 'N';
        string LinkPge = string.Empty;

        if (dtScreens != null)
        {
            DataRow[] drFixattdnce = dtScreens.Select("screenid=17 and isshow=1");
            if (drFixattdnce.Length == 1)
            {
                Fixattdnce = 'Y';//Gotoshow Fix attendance screen
            }
            else
            {
                drFixattdnce = dtScreens.Select("isshow=1");
                if (drFixattdnce.Length > 0)
                {
                    LinkPge = drFixattdnce[0]["linkpage"].ToString();
                }
            }
        }
        // The flag and the link travel to client script through name attributes on the table and
        // the first row.
        sb.Append("<table width='100%' cellspacing='0' cellpadding='3' class='iframeBorder' name='" + Fixattdnce.ToString() + "' id='tblscreens'>");
        sb.Append("<tr name='" + HttpUtility.HtmlEncode(LinkPge) + "'>");
        sb.Append("<tr><td colspan='2' class='LeftMenuHead' align='center' style='height:25px'>MENU</td></tr>");
        if (dtScreens != null)
        {
            // Adds one menu row per shown screen. Each link opens in the capIframe frame, and
            // names are upper-cased and HTML-encoded.
            DataRow[] dr = dtScreens.Select("isshow=1");
            foreach (DataRow drow in dr)
            {
                sb.Append("<tr onmouseover=\"this.className='navbar'\" onmouseout=\"this.className='menuLink'\">");
                sb.Append("<td class='menuArrow'></td>");
                sb.Append("<td><div style='padding:3px;'>");
                sb.Append("<a class='menuLink' href='" + HttpUtility.HtmlEncode(drow["linkpage"].ToString()) + "' target='capIframe'>" + HttpUtility.HtmlEncode(drow["screenname"].ToString().ToUpper()) + "</a>");
                sb.Append("</div></td>");
                sb.Append("</tr>");
                sb.Append("<tr><td colspan='2' class='bgLine'></td></tr>");
            }
        }
        sb.Append("</table>");
        return sb.ToString();
    }
    /// <summary>
    /// Needs read access to the session. It returns an empty string when UserCode or UserId is
    /// missing, and it removes every "../", e.g. "../Photos/a.jpg" becomes "Photos/a.jpg".
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.Read)]
    public string GetPhotoPath()
    {
        General objGeneral = new General();
        string path = string.Empty;
        if (Session["UserCode"] != null && Session["UserId"] != null)
        {
            path = objGeneral.RetunStudentPhotoPath(Session["UserCode"].ToString(), Session["UserId"].ToString());
            path = path.Replace("../", string.Empty);
        }
        return path;
    }
}
