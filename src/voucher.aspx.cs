using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class voucher : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            try
            {
                AmountInWords.AmountInWords aw =
                                    new AmountInWords.AmountInWords();
                lblName.Text = General.CollegeName;
                lblAddress.Text = General.CollegeAddress;
                lblDate.Text = General.ConvertUTCTimeToIndianTime().ToString("dd-MM-yyyy");
                lblDetails.Text = HttpUtility.HtmlEncode(Request.QueryString["rcvdfrom"]);

                decimal amt = Convert.ToDecimal(Request.QueryString["amt"]);

                lblRupees.Text = aw.ConvertIntoWords(amt);

                lblAmount.Text = amt.ToString();

                lblTowards.Text = HttpUtility.HtmlEncode(Request.QueryString["towards"]);
                lblNo.Text = HttpUtility.HtmlEncode(Request.QueryString["rno"]);

                lblPayMode.Text = Request.QueryString["PayMode"] == "CA" ? "Cash" : Request.QueryString["PayMode"] == "CH" ? "Cheque" : "Demand Draft";
                lblCHNo.Text = HttpUtility.HtmlEncode(Request.QueryString["CHNo"]);
                lblDated.Text = HttpUtility.HtmlEncode(Request.QueryString["Dated"]);
                lblDrawnOn.Text = HttpUtility.HtmlEncode(Request.QueryString["DrawnOn"]);
            }
            catch (Exception)
            {
                Response.Write("Sorry, some error in internally");
            }
        }
    }
}
