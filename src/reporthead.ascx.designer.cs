public partial class reportHead {
    
    protected global::System.Web.UI.WebControls.Label lblCollege;
    
    protected global::System.Web.UI.WebControls.Label lblCode;
}
