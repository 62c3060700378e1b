public partial class CourseBatchControl {
    
    protected global::System.Web.UI.WebControls.DropDownList ddlCourse;
    
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMethods;
}
