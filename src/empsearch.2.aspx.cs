using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
public class empsearch : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected DropDownList ddlDeptWUC;
    protected DropDownList ddlDesigWUC;
    protected HiddenField hdnControlId;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
