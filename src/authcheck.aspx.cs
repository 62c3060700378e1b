/*
 * Gates the application on a license file tied to this machine's processor id, which is read
 * through WMI. On first load, Page_Load compares the first line of the file with the id passed
 * through General.EncryptFromBase64String under LICKEY01; on a match it sets Session IsLicensed
 * and redirects to default.aspx. Otherwise lnkOpen_Click shows a lock code built from the same id
 * under LOCKEY02. btnOK_Click turns that code back into the id and derives the expected key. If
 * the typed key equals it, the method rewrites the file and grants the session.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Management;
using System.IO;
using System.Security.AccessControl;

public class authcheck : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lblError;
    protected Label lblMessage;
    protected LinkButton lnkOpen;
    protected HtmlGenericControl divMsg;
    protected TextBox txtLock;
    protected TextBox txtKey;
    protected Button btnOK;
    protected HtmlGenericControl divKey;
    protected HtmlForm form1;

    /// <summary>
    /// Relative path. Each request gets a new page instance, so Page_Load maps the path only on
    /// first load, and btnOK_Click maps it again each time it uses it.
    /// </summary>
    private string _strPath = @"bin\App_web_userlkey_aspx_fca020d.dll";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            try
            {
                _strPath = Server.MapPath(_strPath);
                if (!System.IO.File.Exists(_strPath))
                {
                    lblMessage.Text = "You have no license...to get license click";
                    divMsg.Style.Add("display", "block");
                }
                else
                {
                    string _strProcessId = GetProcessorId();
                    string _strLockKey = General.EncryptFromBase64String(_strProcessId, "LICKEY01"); 
                    System.IO.TextReader objTextReader = new StreamReader(_strPath);
                    // ReadLine gives null for an empty file, and null equals neither "" nor the
                    // key, so an empty file shows the no-license message. The corrupted message
                    // appears only when the first line is blank.
                    string _strLicenseText = objTextReader.ReadLine();
                    objTextReader.Close();
                    if (_strLicenseText != "")
                    {
                        if (_strLicenseText == _strLockKey)
                        {
                            Session["IsLicensed"] = true;
                            Response.Redirect("default.aspx");
                        }
                        else
                        {
                            lblMessage.Text = "You have no license...to get license click";
                            divMsg.Style.Add("display", "block");
                            divKey.Style.Add("display", "none");
                            txtLock.Text = "";
                            txtKey.Text = "";
                        }
                    }
                    else
                    {
                        lblMessage.Text = "Your license key corrupted...to get license key click";
                        divMsg.Style.Add("display", "block");
                        divKey.Style.Add("display", "none");
                        txtLock.Text = "";
                        txtKey.Text = "";

                    }
                }
            }
            catch (Exception ex)
            {
                lblError.Text = "Error:(" + _strPath + ")" + ex.Message;
            }
        }
    }

    protected void lnkOpen_Click(object sender, EventArgs e)
    {
        string _strProcessId = GetProcessorId();     
        txtLock.Text = General.EncryptFromBase64String(_strProcessId, "LOCKEY02");
        divMsg.Style.Add("display", "none");
        divKey.Style.Add("display", "block");
    }
    private string GetProcessorId() 
    {
        ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor");
        // Returns the ProcessorId of the first processor that reports one, or "" when the query
        // finds none.
        foreach (ManagementObject share in searcher.Get())
        {
            foreach (PropertyData data in share.Properties)
            {
                if (data.Name == "ProcessorId")
                {
                    return data.Value.ToString();
                }
            }
        }
        return "";
    }
    protected void btnOK_Click(object sender, EventArgs e)
    {
        // Reverses lnkOpen_Click's LOCKEY02 step to recover the id, then applies the same LICKEY01
        // step Page_Load uses, so a key accepted here also matches on later loads on the same
        // machine.
        string _strProcessId = General.DecryptFromBase64String(txtLock.Text, "LOCKEY02");
        string _strLockKey = General.EncryptFromBase64String(_strProcessId, "LICKEY01");
        if (txtKey.Text == _strLockKey)
        {
            if (System.IO.File.Exists(Server.MapPath(_strPath)))
            {
                System.IO.File.Delete(Server.MapPath(_strPath));
            }
            using (FileStream fs = File.Create(Server.MapPath(_strPath), 1024))
            {
                // GetBytes writes no byte-order mark, so the file holds only the key text, which
                // Page_Load reads back as its first line.
                Byte[] title = new UTF8Encoding(true).GetBytes(_strLockKey);
                fs.Write(title, 0, title.Length);
            }
            Session["IsLicensed"] = true;
            Response.Redirect("default.aspx");
        }
        else
        {
            ScriptManager.RegisterStartupScript(Page, GetType(), "Invalid", "alert('Invalid key...retry');", true);
        }
       
    }
}
