/*
 * Sends report output as a download in one of two ways. A first load with Session filename set
 * streams that file as an attachment and ends the response. btnExport_Click binds the DataSet in
 * Session Report to a DataGrid, renders it to HTML and sends that as an .xls attachment named from
 * the filename query value.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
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
                System.Web.HttpContext.Current.Response.ContentType = "application/pdf";
                System.Web.HttpContext.Current.Response.AppendHeader("Content-Disposition", "attachment; filename=" + path);
                // TransmitFile writes the file without buffering it in memory; End then stops the
                // page, so no page markup follows the file.
                System.Web.HttpContext.Current.Response.TransmitFile(path);
                System.Web.HttpContext.Current.Response.Flush();
                System.Web.HttpContext.Current.Response.End();
            }
        }
    }
    protected void btnExport_Click(object sender, EventArgs e)
    {
        Response.Clear();
        Response.AddHeader("content-disposition",
        "attachment;filename=" + Request.QueryString["filename"] + ".xls");
        Response.Charset = "";
        Response.Cache.SetCacheability(HttpCacheability.NoCache);
        Response.ContentType = "application/vnd.xls";
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
        DataGrid DataGrid1 = new DataGrid();
        // With no DataMember set, the grid binds the DataSet's first table.
        DataGrid1.DataSource = (DataSet)Session["Report"];
        DataGrid1.DataBind();

        DataGrid1.HeaderStyle.BackColor = System.Drawing.Color.LightBlue;
        DataGrid1.HeaderStyle.Font.Bold = true;
        
        DataGrid1.RenderControl(htmlWrite);
        Response.Write(stringWrite.ToString());
        Response.End();
    }
}
