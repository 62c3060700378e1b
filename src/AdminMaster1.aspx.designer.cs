public partial class AdminMaster1 {
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected global::System.Web.UI.WebControls.Label lbllicensealert;
    
    protected global::System.Web.UI.WebControls.Label lblUser;
    
    protected global::System.Web.UI.WebControls.LinkButton lnkLogOut;
}
