using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


public class MyTest : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Button btlClick;
    protected Button btnSend;
    protected GridView gvTest;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void btlClick_Click(object sender, EventArgs e)
    {

    }
    protected void btnSend_Click(object sender, EventArgs e)
    {
       
    }
}
