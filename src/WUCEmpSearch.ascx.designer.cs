public partial class WUCEmpSearch {
    
    protected global::System.Web.UI.WebControls.DropDownList ddlDeptWUC;
    
    protected global::System.Web.UI.WebControls.DropDownList ddlDesigWUC;
}
