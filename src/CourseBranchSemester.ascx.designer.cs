public partial class CourseBranchSemester {
    
    protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
    
    protected global::System.Web.UI.WebControls.DropDownList ddlSemester;
    
    protected global::System.Web.UI.WebControls.DropDownList ddlBranch;
    
    protected global::System.Web.UI.WebControls.DropDownList ddlNoOfSections;
    
    protected global::System.Web.UI.HtmlControls.HtmlTableCell tdSection;
    
    protected global::System.Web.UI.WebControls.DropDownList ddlSection;
    
    protected global::System.Web.UI.WebControls.HiddenField hdnIsSelection;
}
