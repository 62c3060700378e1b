public partial class main {
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNews;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMenuLinks;
    
    protected global::System.Web.UI.WebControls.Label lblUser;
    
    protected global::System.Web.UI.WebControls.LinkButton lnkLogOut;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divLeftMenu;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divGreetings;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
