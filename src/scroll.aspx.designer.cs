public partial class scroll {
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
