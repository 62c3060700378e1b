public partial class WUCEmployee {
    
    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment_WUC;
}
