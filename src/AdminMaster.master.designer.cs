public partial class AdminMaster {
    
    protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
    
    protected global::System.Web.UI.WebControls.Label lblUser;
    
    protected global::System.Web.UI.WebControls.LinkButton lnkLogOut;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
