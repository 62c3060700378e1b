using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;


public partial class MyTest
{
    protected Button btlClick;
    protected Button btnSend;
    protected GridView gvTest;
    protected HtmlForm form1;
}
