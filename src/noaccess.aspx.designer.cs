public partial class noaccess {
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
