using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

public class printreport : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Label lblDummy;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["tblid"] != null)
            lblDummy.Attributes.Add("name", Request.QueryString["tblid"]);
        else
            lblDummy.Attributes.Add("name", "");
    }
}
