/*
 * Writes one plain-text answer describing the current user's rights on a screen, for client script
 * to split on commas. Staff sessions (with LevelId) get seven 0/1 flags, read from the database
 * per screen for levels above 1. Level 1 gets all ones, and lower levels get all zeros. Sessions
 * without LevelId are checked through the student screen permission and get six flags. It can also
 * return "Session has expired" or "Error : " with a message.
 */
using System;
using System.Data;

public partial class getuserpermissions : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string UserPermissions ="";
        
        try
        {

            if (Session["UserId"] != null)
            {
                int UserId, LevelId, ScreenId;
                if (Session["LevelId"] != null)
                {
                    UserId = Convert.ToInt32(Session["UserId"]);
                    LevelId = Convert.ToInt16(Session["LevelId"]);
                    // Only levels above 1 are looked up per screen. Level 1 is handled below with
                    // full rights.
                    if (LevelId > 1)
                    {
                        ScreenId = 0;
                        // ScreenId is tried first and scrid only when ScreenId is absent. A
                        // non-numeric value makes int.Parse throw, which the catch turns into an
                        // error reply.
                        if (Request.QueryString["ScreenId"] != null)
                        {
                            ScreenId = int.Parse(Request.QueryString["ScreenId"]);
                        }
                        else if (Request.QueryString["scrid"] != null)
                        {
                            ScreenId = int.Parse(Request.QueryString["scrid"]);
                        }
                        if (ScreenId > 0)
                        {
                            NsCAPDAL.CAPAdminDAL objAdmin = new NsCAPDAL.CAPAdminDAL();
                            DataTable dtUserPermissions = objAdmin.GetUserPermissions(UserId, ScreenId);
                           
                            // No permission row for the user and screen means no rights at all.
                            if (dtUserPermissions.Rows.Count > 0)
                            {
                                DataRow drUserPermissions = dtUserPermissions.Rows[0];
                                // Each column counts as 1 only when its text, ignoring case, is
                                // "true". The order is Read, New, Edit, Delete, Print, All,
                                // ShowAllDeptData. For example, rows with only AllowRead and
                                // AllowEdit true give "1,0,1,0,0,0,0".
                                UserPermissions = ((drUserPermissions["AllowRead"].ToString().ToLower() == "true") ? 1 : 0) + ","
                                    + ((drUserPermissions["AllowNew"].ToString().ToLower() == "true") ? 1 : 0) + ","
                                    + ((drUserPermissions["AllowEdit"].ToString().ToLower() == "true") ? 1 : 0) + ","
                                    + ((drUserPermissions["AllowDelete"].ToString().ToLower() == "true") ? 1 : 0) + ","
                                    + ((drUserPermissions["AllowPrint"].ToString().ToLower() == "true") ? 1 : 0) + ","
                                    + ((drUserPermissions["AllowAll"].ToString().ToLower() == "true") ? 1 : 0) + ","
                                    + ((drUserPermissions["ShowAllDeptData"].ToString().ToLower() == "true") ? 1 : 0);
                            }
                            else
                            {
                                UserPermissions = "0,0,0,0,0,0,0";
                            }
                        }
                        else
                        {
                            UserPermissions = "0,0,0,0,0,0,0";
                        }
                    }
                    else if (LevelId == 1)
                    {
                        UserPermissions = "1,1,1,1,1,1,1";
                    }
                    else
                    {
                        UserPermissions = "0,0,0,0,0,0,0";
                    }

                }
                else if (Request.QueryString["ScreenId"] != null)
                {
                    // An empty ScreenId becomes 0, which falls through to the all-zero reply.
                    int scrId = (Request.QueryString["ScreenId"] != string.Empty ? Convert.ToInt32(Request.QueryString["ScreenId"]) : 0);
                    if (scrId > 0)
                    {
                        NsCAPDAL.CAPAdminDAL objAdmin = new NsCAPDAL.CAPAdminDAL();
                        bool exists = objAdmin.GetStudentScreenPermission(scrId);
                        if (exists)
                        {
                            // When the screen is open to students, only read is granted.
                            UserPermissions = "1,0,0,0,0,0";
                        }
                        else
                        {
                            UserPermissions = "0,0,0,0,0,0";
                        }
                    }
                    else
                    {
                        UserPermissions = "0,0,0,0,0,0";
                    }
                }
                else
                {
                    UserPermissions = "0,0,0,0,0,0";
                }
            }
            else
            {
                UserPermissions = "Session has expired";
            }
        }
        catch (Exception ex)
        {
            UserPermissions = "Error : " + ex.Message;
        }        
        // Response.End sits after the try block, so the abort it raises to end the request is not
        // caught and turned into an "Error" reply.
        Response.Write( UserPermissions);
        Response.End();
    }

}
