public partial class ExamTypes {
    
    protected global::System.Web.UI.WebControls.RadioButton radInternal;
    
    protected global::System.Web.UI.WebControls.RadioButton radExternal;
    
    protected global::System.Web.UI.WebControls.DropDownList ddlExam;
}
