/*
 * Renders a payment receipt on first load. It shows the college name and address, today's date in
 * Indian time, and payment details from the query string, with the amount also spelled out by
 * AmountInWords. Any exception writes a generic message instead.
 */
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

                // A missing amt converts to 0, while a non-numeric value throws and falls into the
                // catch.
                decimal amt = Convert.ToDecimal(Request.QueryString["amt"]);

                lblRupees.Text = aw.ConvertIntoWords(amt);

                lblAmount.Text = amt.ToString();

                lblTowards.Text = HttpUtility.HtmlEncode(Request.QueryString["towards"]);
                lblNo.Text = HttpUtility.HtmlEncode(Request.QueryString["rno"]);

                // CA maps to Cash and CH to Cheque; any other or missing value shows Demand Draft.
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
