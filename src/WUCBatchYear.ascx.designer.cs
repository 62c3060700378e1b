public partial class WUCBatchYear : System.Web.UI.UserControl {
    protected global::System.Web.UI.WebControls.DropDownList ddlbyCourse;
    protected global::System.Web.UI.WebControls.DropDownList ddlSeatType;
}
