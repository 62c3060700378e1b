public partial class WUCCourseBranch {
    
    protected global::System.Web.UI.WebControls.DropDownList ddlWUCCourse;
    
    protected global::System.Web.UI.WebControls.HiddenField hdnSem;
    
    protected global::System.Web.UI.WebControls.HiddenField hdnBranch;
}
