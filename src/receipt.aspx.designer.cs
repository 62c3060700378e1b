public partial class receipt {
    
    protected global::System.Web.UI.WebControls.Label lblName;
    
    protected global::System.Web.UI.WebControls.Label lblNo;
    
    protected global::System.Web.UI.WebControls.Label lblDate;
    
    protected global::System.Web.UI.WebControls.Label lblDetails;
    
    protected global::System.Web.UI.WebControls.Label lblRupees;
    
    protected global::System.Web.UI.WebControls.Label lblPayMode;
    
    protected global::System.Web.UI.WebControls.Label lblCHNo;
    
    protected global::System.Web.UI.WebControls.Label lblDated;
    
    protected global::System.Web.UI.WebControls.Label lblDrawnOn;
    
    protected global::System.Web.UI.WebControls.Label lblTowards;
    
    protected global::System.Web.UI.WebControls.Label lblAmount;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
