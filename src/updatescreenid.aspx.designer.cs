public partial class updatescreenid {
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
