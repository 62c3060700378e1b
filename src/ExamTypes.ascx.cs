/*
 * A user control offering internal and external exam radio buttons above an exam dropdown that
 * starts hidden. On first load it attaches client click handlers that call FillInternalExams,
 * followed by any script the host page supplied, and it exposes GetInternalExams through Ajax to
 * fetch exams by course and semester.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Ajax;
using NsCAPDAL;

public partial class ExamTypes : System.Web.UI.UserControl
{
    private string _onExamChangeMethod;
    private string _onRadioClickMethod;

	protected void Page_Load(object sender, EventArgs e)
	{
        // Registers this control, on every request, so client script can call GetInternalExams.
        Ajax.Utility.RegisterTypeForAjax(typeof(ExamTypes));
        if (!IsPostBack)
        {
            // The exam list starts hidden until a radio fills it.
            ddlExam.Style.Add("display", "none");
            // Internal passes 'I' and external passes no argument, and the host's script runs
            // after the fill call.
            radInternal.Attributes.Add("onclick", "FillInternalExams('I');" + OnRadioClickMethod);
            radExternal.Attributes.Add("onclick", "FillInternalExams();" + OnRadioClickMethod);

            // An empty string leaves the dropdown with no onchange handler.
            if (OnExamChangeMethod != "")
            {
                ddlExam.Attributes.Add("onchange", OnExamChangeMethod);
            }
        }
	}

	[AjaxMethod]
	public DataSet GetInternalExams(int CourseId, int SemesterId)
	{
		CAPAdminDAL dal = new CAPAdminDAL();
		DataSet ds = dal.GetInternalExams(CourseId, SemesterId);
		return ds;
	}

    /// <summary>
    /// Both script properties are read only on the first load, so the host must set them before
    /// then.
    /// </summary>
    public string OnExamChangeMethod
    {
        get { return _onExamChangeMethod; }
        set { _onExamChangeMethod = value; }
    }

    public string OnRadioClickMethod
    {
        get { return _onRadioClickMethod; }
        set { _onRadioClickMethod = value; }
    }
}
