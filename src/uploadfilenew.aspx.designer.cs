public partial class uploadfilenew {
    
    protected global::System.Web.UI.HtmlControls.HtmlInputFile filePlan;
    
    protected global::System.Web.UI.WebControls.Button btnUpload;
    
    protected global::System.Web.UI.WebControls.Label lblError;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
