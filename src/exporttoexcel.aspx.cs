using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public class exporttoexcel  : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected HtmlGenericControl divExport;
    protected Button btnExport;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Session["filename"] != null)
            {
                string path = Session["filename"].ToString();
                System.Web.HttpContext.Current.Response.ContentType = "Application/.pdf";
                System.Web.HttpContext.Current.Response.AppendHeader("Content-Disposition", "attachment; filename=" + path);
                System.Web.HttpContext.Current.Response.TransmitFile(path);
                System.Web.HttpContext.Current.Response.Flush();
                System.Web.HttpContext.Current.Response.End();
            }
        }
    }
    protected void btnExport_Click(object sender, EventArgs e)
    {

    }
}
