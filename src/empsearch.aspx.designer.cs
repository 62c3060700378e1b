using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
public partial class empsearch
{
    protected DropDownList ddlDeptWUC;
    protected DropDownList ddlDesigWUC;
    protected HiddenField hdnControlId;
    protected HtmlForm form1;
}
