public partial class printpdf {
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl spnreceiptno;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
