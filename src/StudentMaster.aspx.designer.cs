public partial class StudentMaster {
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected global::System.Web.UI.WebControls.Label lblUser;
    
    protected global::System.Web.UI.WebControls.LinkButton lnkLogOut;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divNews;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divGreetings;
}
