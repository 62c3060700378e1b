/*
 * Runs the login page for three separate login forms, each with its own set of controls. The first
 * form runs a staff check that also validates a license and loads SMS settings; the second and
 * third are student-style checks passed 'S' and 'P'. Page_Load can also take a credential post
 * carrying Usercode, a hex-encoded Password and Category, fill the matching form and call its
 * click handler directly. Every successful handler issues a forms-authentication cookie, copies
 * row values into Session and into static General fields, then redirects. Session keys UserId and
 * LevelId are what stop a second, different login within the same session.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class _Default : System.Web.UI.Page
{
    /// <summary>
    /// Controls declared in the page markup; sets 1, 2 and 3 are the three login forms, and their
    /// messages go to lblError, lblError1 and lblError2 respectively.
    /// </summary>
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNews;
    protected global::System.Web.UI.WebControls.Label lblError;
    protected global::System.Web.UI.WebControls.TextBox txtId1;
    protected global::System.Web.UI.WebControls.TextBox txtPwd1;
    protected global::System.Web.UI.WebControls.ImageButton imgBtn1;
    protected global::System.Web.UI.WebControls.Label lblError1;
    protected global::System.Web.UI.WebControls.TextBox txtId2;
    protected global::System.Web.UI.WebControls.TextBox txtPwd2;
    protected global::System.Web.UI.WebControls.ImageButton imgBtn2;
    protected global::System.Web.UI.WebControls.Label lblError2;
    protected global::System.Web.UI.WebControls.TextBox txtId3;
    protected global::System.Web.UI.WebControls.TextBox txtPwd3;
    protected global::System.Web.UI.WebControls.TextBox TextBox1;
    protected global::System.Web.UI.WebControls.ImageButton imgBtn3;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnpwd1;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnpwd2;
    protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnpwd3;
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only the first two error labels are reset here, so a message set on an earlier post does
        // not carry over for those forms.
        lblError.Text = String.Empty;
        lblError1.Text = String.Empty;
        try
        {
            // All three fields must be present; a Category other than "E" or "S" decodes the
            // password but starts no login.
            if (Request.Form["Usercode"] != null && Request.Form["Password"] != null && Request.Form["Category"] != null)
            {
                // Password arrives as hex of UTF-16 little-endian bytes: "41004200" gives bytes
                // 41,00,42,00 and decodes to "AB". Length/2 rounds down, so an odd trailing digit
                // is dropped; a non-hex pair throws and jumps to the catch below, skipping the
                // photo cleanup as well.
                string hexString = Request.Form["Password"];
                byte[] bytes = new byte[hexString.Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
                string Password = System.Text.Encoding.Unicode.GetString(bytes);

                if (Request.Form["Category"] == "E")
                {
                    txtId1.Text = Request.Form["Usercode"];
                    txtPwd1.Text = Password;
                    // The handler ignores its sender and args, so nulls are passed; on success its
                    // Response.Redirect ends the request and nothing after this line runs.
                    imgBtn1_Click(null, null);
                }
                else if (Request.Form["Category"] == "S")
                {
                    txtId2.Text = Request.Form["Usercode"];
                    txtPwd2.Text = Password;
                    imgBtn2_Click(null, null);
                }
            }
            // Deletes each file in TempPhotos whose creation day, as formatted by
            // General.IndianDateFormat, differs from today's; any failure stops the loop and is
            // swallowed by the empty catch.
            string[] strFileNames;
            strFileNames = Directory.GetFiles(Server.MapPath("TempPhotos"));
            for (int i = 0; i < strFileNames.Length; i++)
            {
                if (General.IndianDateFormat(File.GetCreationTime(strFileNames[i])) != General.IndianDateFormat(DateTime.Now))
                {
                    File.Delete(strFileNames[i]);
                }
            }
        }
        catch (Exception)
        {
        }


        // Marks the response as already expired and uncacheable so the browser fetches the login
        // page again instead of reusing a stored copy.
        Response.Buffer = true;
        Response.ExpiresAbsolute = General.ConvertUTCTimeToIndianTime().AddMinutes(-1);
        Response.Expires = 0;
        Response.CacheControl = "no-cache";



        // Only on the first GET: sets focus and attaches client script handlers, whose functions
        // live in the page markup.
        if (!IsPostBack)
        {
            txtId1.Focus();
            txtPwd1.Attributes.Add("onkeypress", "_onPwdKeyPress()");
            txtPwd2.Attributes.Add("onkeypress", "_onStudentKeyPress()");
        }



        try
        {
            // If building the news HTML throws, the exception message is shown in the news area
            // instead.
            divNews.InnerHtml = General.getNewsAndEvents();
        }
        catch (Exception ex)
        {
            divNews.InnerHtml = ex.Message;
        }
    }
    /// <summary>
    /// Exposed to client script through the Ajax library; under default unchecked arithmetic, an
    /// int overflow wraps.
    /// </summary>
    [Ajax.AjaxMethod]
    public int TestMethod(int x, int y)
    {
        return x + y;
    }
    /// <summary>
    /// Staff login: checks credentials, then the license stored with the user's row, then the
    /// one-login-per-session rule, and finally redirects according to LevelId.
    /// </summary>
    protected void imgBtn1_Click(object sender, ImageClickEventArgs e)
    {
        NsCAPDAL.CAPAdminDAL obj = new NsCAPDAL.CAPAdminDAL();
        try
        {
            // The typed password is converted with General.EncryptFromBase64String before the
            // check, so the data layer compares it in that converted form.
            string pwd = General.EncryptFromBase64String(txtPwd1.Text);
            string k = General.EncryptFromBase64String(General.ConvertUTCTimeToIndianTime().ToString("dd/MMM/yyyy"), "LICENSE_KEY_PLACEHOLDER");

            DataTable dt = new DataTable();
            // An empty return string means success, with dt filled by reference; the code below
            // then expects at least one row.
            string error = obj.CheckLogIn(txtId1.Text.Trim(), pwd, ref dt);


            if (error == string.Empty)
            {
                // Non-persistent ticket lasting 720 minutes (12 hours); its name joins a prefix,
                // the user id and a ddMMyyhhmmss timestamp, which uses a 12-hour clock.
                string str = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(("ECapServerCookie_" + txtId1.Text + "_" + General.ConvertUTCTimeToIndianTime().ToString("ddMMyyhhmmss")), false, 720));
                Response.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, str));
                
                DataRow dr = dt.Rows[0];
                // License values are stored encrypted. The decrypted start value holds
                // "start~code", so "S~C1" gives sDate "S" and code "C1", and that code must equal
                // the row's collegecode; with no '~' the code is empty and the license is
                // rejected.
                string sDate = General.DecryptFromBase64String(dr["LicenseSDate"].ToString(), "LICENSE_KEY_PLACEHOLDER");
                string eDate = General.DecryptFromBase64String(dr["LicenseEDate"].ToString(), "LICENSE_KEY_PLACEHOLDER");
                string[] licTokens=sDate.Split(new char[]{'~'});
                sDate = licTokens[0];
                string licenceAddOs = licTokens.Length > 1 ? licTokens[1] : "";

                if (licenceAddOs == string.Empty || licenceAddOs != dr["collegecode"].ToString())
                {
                    lblError.Text = "Invalid license.";
                }
                else if (sDate == string.Empty || eDate == string.Empty || dr["LicenseDays"].ToString() == string.Empty)
                {
                    lblError.Text = "Your License has been expired. Please contact vendor.";
                }                                
                else
                {
                    // A decrypted day count that is not a number, or is too large for Int16,
                    // throws and is reported by the catch at the end.
                    int days = Convert.ToInt16(General.DecryptFromBase64String(dr["LicenseDays"].ToString(), "LICENSE_KEY_PLACEHOLDER"));

                    bool licexp = false;
                    DateTime StartDate = Convert.ToDateTime(sDate);
                    DateTime EndDate = Convert.ToDateTime(eDate);
                    int Diffdays = DaysBetween(StartDate, EndDate);

                    int userID = Convert.ToInt32(dr["EmployeeId"]);                    
                    // Continues only when nobody is logged in on this session or the same employee
                    // is logging in again.
                    if (Session["UserId"] == null || Convert.ToInt32(Session["UserId"]) == userID)
                    {
                        // Fills the SMS gateway settings from the first row, decrypted with their
                        // own key; these are static General fields, so they are shared across the
                        // whole application, and the most recent staff login overwrites them.
                        DataTable dt1 = obj.GetSMSDetails();
                        if (dt1 != null && dt1.Rows.Count > 0)
                        {
                            DataRow dr1 = dt1.Rows[0];

                            string licenceKey = "SMS_KEY_PLACEHOLDER";

                            General.SMSUrl = General.DecryptFromBase64String(dr1["smsurl"].ToString(), licenceKey);
                            General.UserIdParamName = General.DecryptFromBase64String(dr1["uidparamname"].ToString(), licenceKey);
                            General.UserIdParamValue = General.DecryptFromBase64String(dr1["uidparamvalue"].ToString(), licenceKey);
                            General.PasswordParamName = General.DecryptFromBase64String(dr1["pwdparamname"].ToString(), licenceKey);
                            General.PasswordParamValue = General.DecryptFromBase64String(dr1["pwdparamvalue"].ToString(), licenceKey);
                            General.SenderIdParamName = General.DecryptFromBase64String(dr1["sidparamname"].ToString(), licenceKey);
                            General.SenderIdParamValue = General.DecryptFromBase64String(dr1["sidparamvalue"].ToString(), licenceKey);
                            General.MobileParamName = General.DecryptFromBase64String(dr1["mobileparamname"].ToString(), licenceKey);
                            General.MessageParamName = General.DecryptFromBase64String(dr1["msgparamname"].ToString(), licenceKey);
                            General.SMSOtherParameters = General.DecryptFromBase64String(dr1["otherparams"].ToString(), licenceKey);
                            General.SMSBalanceLink = General.DecryptFromBase64String(dr1["balancelink"].ToString(), licenceKey);
                        }

                        // LevelId 1 goes to AdminMaster1.aspx, and any higher level goes to
                        // main.aspx; zero or a negative level redirects nowhere, even though the
                        // Session values have already been set.
                        int levelId = Convert.ToInt16(dr["LevelId"]);
                        Session["DepartmentId"] = dr["DepartmentId"];
                        Session["UserId"] = userID;
                        Session["UserName"] = dr["EmployeeName"];
                        Session["UserCode"] = txtId1.Text;
                        Session["EmpCode"] = dr["EmployeeCode"];
                        Session["LevelId"] = dr["LevelId"];
                        Session["DOB"] = dr["DOB"];
                        Session["IsHod"] = 0;
                        General.CollegeName = dr["CollegeName"].ToString();
                        General.CollegeAddress = dr["CollegeAddress"].ToString();
                        General.CollegeCode = dr["CollegeCode"].ToString();
                        General.CollegePhoneNo = dr["PhoneNo"].ToString();
                        General.CollegeShortName = dr["ShortName"].ToString();
                        General.PrincipalName = "";
                        General.CollegePlace = "";
                        General.UniversityPlace = dr["UniversityPlace"].ToString(); General.ApprovedBy = dr["ApprovedBy"].ToString(); General.AffiliatedTo = dr["AffiliatedTo"].ToString(); General.AcadamicYear = dr["AcadamicYear"].ToString();
                        if (levelId == 1)
                        {
                            Response.Redirect("AdminMaster1.aspx?licExp=" + licexp.ToString());
                        }
                        else if (levelId > 1)
                        {
                            Response.Redirect("main.aspx");
                        }
                    }
                    else
                    {
                        lblError.Text = "Please log out from other login";
                    }
                }
            }
            else
            {
                // Shows the message returned by CheckLogIn.
                lblError.Text = error;
            }
        }
        catch (Exception exc)
        {
            // Any exception, including a bad license value or a missing column, is shown on the
            // page as its message.
            lblError.Text = "Error : " + exc.Message;
        }
    }

    /// <summary>
    /// Student login: CheckStudentLogIn with 'S' returns a table and reports failure through error,
    /// and a null table or a non-empty error stops the login.
    /// </summary>
    protected void imgBtn2_Click(object sender, ImageClickEventArgs e)
    {
        string pwd = General.EncryptFromBase64String(txtPwd2.Text);
        NsCAPDAL.CAPAdminDAL obj = new NsCAPDAL.CAPAdminDAL();
        string error = "";
        DataTable dt = obj.CheckStudentLogIn(txtId2.Text.Trim(), pwd, ref error,'S');

        if (error != "" || dt == null)
        {
            lblError1.Text = error;
            return;
        }
        if (dt.Rows.Count <= 0)
        {
            lblError1.Text = "Invalid roll number/password";
            return;
        }
        // LevelId is only set by the staff login, so its presence means a staff session is active,
        // and that blocks this login.
        if (Session["LevelId"] != null)
        {
            lblError1.Text = "Please log out staff login";
            return;
        }
        DataRow dr = dt.Rows[0];
        // Compared as strings because the staff login stores UserId as an int, while this login
        // stores the row's value.
        if (Session["UserId"] == null || Session["UserId"].ToString() == dr["studentid"].ToString())
        {
            // Non-persistent ticket lasting 60 minutes.
            string str = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(("StudentServerCookie_" + txtId2.Text + "_" + General.ConvertUTCTimeToIndianTime().ToString("ddMMyyhhmmss")), false, 60));
            Response.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, str));

            General.CollegeName = dr["CollegeName"].ToString();
            General.CollegeAddress = dr["CollegeAddress"].ToString();
            General.CollegeCode = dr["CollegeCode"].ToString();
            General.CollegePhoneNo = dr["PhoneNo"].ToString();
            General.CollegeShortName = dr["ShortName"].ToString();
            Session["UserId"] = dr["StudentId"];
            Session["UserCode"] = txtId2.Text.Trim();
            Session["UserName"] = dr["StudentName"];
            Session["DOB"] = dr["DOB"];
            // logintype records which form signed in: "S" here, "P" in the third handler.
            Session["logintype"] = "S";
            Response.Redirect("StudentMaster.aspx");
        }
        else
        {
            lblError1.Text = "Please log out other student login";
        }
    }
    /// <summary>
    /// Same flow as imgBtn2_Click but passes 'P' and reports to lblError2.
    /// </summary>
    protected void imgBtn3_Click(object sender, ImageClickEventArgs e)
    {
        string pwd = General.EncryptFromBase64String(txtPwd3.Text);
        NsCAPDAL.CAPAdminDAL obj = new NsCAPDAL.CAPAdminDAL();
        string error = "";
        DataTable dt = obj.CheckStudentLogIn(txtId3.Text.Trim(), pwd, ref error,'P');

        if (error != "" || dt == null)
        {
            lblError2.Text = error;
            return;
        }
        if (dt.Rows.Count <= 0)
        {
            lblError2.Text = "Invalid roll number/password";
            return;
        }
        if (Session["LevelId"] != null)
        {
            lblError2.Text = "Please log out staff login";
            return;
        }
        DataRow dr = dt.Rows[0];
        if (Session["UserId"] == null || Session["UserId"].ToString() == dr["studentid"].ToString())
        {
            // Clears every Session key before new values are stored, so only the keys set below
            // remain.
            Session.Clear();
            string str = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(("ParentServerCookie" + txtId3.Text + "_" + General.ConvertUTCTimeToIndianTime().ToString("ddMMyyhhmmss")), false, 60));
            Response.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, str));

            General.CollegeName = dr["CollegeName"].ToString();
            General.CollegeAddress = dr["CollegeAddress"].ToString();
            General.CollegeCode = dr["CollegeCode"].ToString();
            General.CollegePhoneNo = dr["PhoneNo"].ToString();
            General.CollegeShortName = dr["ShortName"].ToString();
            Session["UserId"] = dr["StudentId"];
            Session["UserCode"] = txtId3.Text.Trim();
            Session["UserName"] = dr["StudentName"];
            Session["DOB"] = dr["DOB"];
            Session["logintype"] = "P";
            Response.Redirect("StudentMaster.aspx");
        }
        else
        {
            lblError2.Text = "Please log out other student login";
        }
    }
    /// <summary>
    /// Returns the whole days from d1 to d2, with the fraction cut off toward zero: 36 hours gives
    /// 1, and d2 36 hours before d1 gives -1.
    /// </summary>
    private int DaysBetween(DateTime d1, DateTime d2)
    {
        TimeSpan span = d2.Subtract(d1);
        return (int)span.TotalDays;
    }
}
