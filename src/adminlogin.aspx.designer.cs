public partial class adminlogin {
    
    protected global::System.Web.UI.WebControls.Label lblError;
    
    protected global::System.Web.UI.WebControls.TextBox txtId;
    
    protected global::System.Web.UI.WebControls.TextBox txtPwd;
    
    protected global::System.Web.UI.WebControls.ImageButton imgBtn;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
