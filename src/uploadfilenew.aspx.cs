/*
 * Saves an uploaded image into TempPhotos under a name built from the session user and two
 * query-string values. If lblError is still empty afterwards, it registers a startup script that
 * hands the upload details to a client closeWindow function. lblError's emptiness is the only
 * success signal.
 */
using System;
using System.Web;
using System.Web.Security;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class uploadfilenew : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void btnUpload_Click(object sender, EventArgs e)
    {
        lblError.Text = string.Empty;

        // When no file was chosen or either query-string key is missing, nothing happens and no
        // message is shown.
        if ((filePlan.PostedFile.FileName != string.Empty) && (Request.QueryString["ctlid"] != null) && (Request.QueryString["ptype"] != null))
        {
            string savepath = string.Empty;
            string extension = string.Empty;
            string fileName = filePlan.PostedFile.FileName;
            extension = System.IO.Path.GetExtension(filePlan.PostedFile.FileName).ToLower();
            string photonamenew;
            if (Session["UserId"] == null)
            {
                lblError.Text = "Session has expired";
                return;
            }
            // Example: user 7, ptype A, ctlid 3 and a .JPG upload give 7_A_3.jpg, since the
            // extension was lowercased.
            photonamenew = Session["UserId"].ToString() + "_" + Request.QueryString["ptype"] + "_" + Request.QueryString["ctlid"] + extension;

            string folder = Server.MapPath("TempPhotos");
            savepath = (folder + "/" + photonamenew);
            try
            {
                // The trailing separator stops a sibling folder such as TempPhotos2 from passing
                // the prefix test below.
                string fullFolder = System.IO.Path.GetFullPath(folder).TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
                if (extension != ".jpg" && extension != ".gif" && extension != ".jpeg")
                    lblError.Text = "Please select files with extension 'jpg' or 'gif'";
                else if (!System.IO.Path.GetFullPath(savepath).StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase))
                    lblError.Text = "Invalid file name.";
                else
                    filePlan.PostedFile.SaveAs(savepath);
            }
            catch (Exception ex)
            {
                lblError.Text = ex.Message;
            }
        // Reached after a failure as well, so the script is registered only when no message was
        // set.
        if (lblError.Text == string.Empty)
            {
                // Each value is JavaScript-string encoded before it goes into the quoted
                // arguments, and backslashes in the client file name become forward slashes.
                ScriptManager.RegisterStartupScript(btnUpload, btnUpload.GetType(), "Attach", "<script language='javascript'>closeWindow('" + HttpUtility.JavaScriptStringEncode(fileName.Replace('\\', '/')) + "','" + HttpUtility.JavaScriptStringEncode(photonamenew) + "','" + HttpUtility.JavaScriptStringEncode(Request.QueryString["ctlid"]) + "')</script> ", false);
            }
        }
    }
    }
