/*
 * On the first request, reads all screen rows, replaces each screen name with the encrypted text
 * "name~id" and each non-null link page with its encrypted value, saves the table, and writes
 * "Success" or an error.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using NsCAPDAL;

public partial class updatescreenid : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!IsPostBack)
        {
            CAPAdminDAL objCAPAdmin = new CAPAdminDAL();
            try
            {
                DataTable dtScreenDetails = objCAPAdmin.GetScreensByModule();
                if (dtScreenDetails != null)
                {
                    string screenid = "";
                    foreach (DataRow drCurrent in dtScreenDetails.Rows)
                    {
                        // For example, screenname "Home" with screenid 5 becomes "Home~5" before
                        // encryption.
                        screenid = drCurrent["screenname"].ToString() + "~" + drCurrent["screenid"].ToString();
                        screenid = General.EncryptFromBase64String(screenid, "SCREEN_NAME_KEY");
                        drCurrent["screenname"] = screenid;
                        // Null link pages stay null and are not encrypted.
                        if (drCurrent["linkpage"] != System.DBNull.Value)
                        {
                            drCurrent["linkpage"] = General.EncryptFromBase64String(drCurrent["linkpage"].ToString(), "LINK_PAGE_KEY");
                        }
                    }

                    // AcceptChanges marks every edited row unchanged before the table goes to
                    // SaveScreens.
                    dtScreenDetails.AcceptChanges();
                    string output = objCAPAdmin.SaveScreens(dtScreenDetails);
                    // An empty string from SaveScreens means success, and any other text is shown
                    // as the error.
                    if (output != string.Empty)
                    {
                        Response.Write("Error:" + output);
                    }
                    else
                    {
                        Response.Write("Success");
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from reading, encrypting or saving is written to the page rather
                // than rethrown.
                Response.Write("Error:" + ex.Message);
            }

        }

    }
}
