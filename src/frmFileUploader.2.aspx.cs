using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public class frmFileUploader : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected Image imgUpload;
    protected HtmlInputFile fileUploader;
    protected Button upload;
    protected HtmlInputHidden hdPathValue;
    protected Label lblError;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
    protected void upload_Click(object sender, EventArgs e)
    {
        UploadFile();
    }
    private void UploadFile()
    {
    }
}
