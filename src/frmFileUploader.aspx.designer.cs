using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class frmFileUploader
{
    protected Image imgUpload;
    protected HtmlInputFile fileUploader;
    protected Button upload;
    protected HtmlInputHidden hdPathValue;
    protected Label lblError;
    protected HtmlForm form1;
}
