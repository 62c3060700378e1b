/*
 * Shows one receipt. On first load, LoadReceipt reads the id from the query string, fetches the
 * record through receipts.GetReceipt and fills the labels from its first row, including the amount
 * in words. The receipt number that LoadReceipt puts in session is set to null again as soon as it
 * returns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class receipt : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Session["CurDated"] = System.DateTime.Now.ToShortDateString();
            LoadReceipt();
            Session["receiptno"] = null;
        }
    }
    public void LoadReceipt()
    {
        // int.Parse throws if the id parameter is missing or not a whole number; if no row comes
        // back, every label stays unset.
        int recptId = int.Parse(Request.QueryString["id"]);
        receipts recpt = new receipts();
        System.Data.DataTable dt = recpt.GetReceipt(recptId);
        if (dt.Rows.Count > 0)
        {
            DataRow dr = dt.Rows[0];
            Session["receiptno"] = int.Parse(dr["receiptno"].ToString()).ToString();
            lblName.Text="SAMPLE WELFARE SOCIETY";
            lblNo.Text = dr["printreceiptno"].ToString();
            lblDate.Text = DateTime.Parse(dr["RecptDate"].ToString()).ToString("dd-MM-yyyy");
            lblDetails.Text = dr["RecptDetails"].ToString();
            AmountInWords.AmountInWords amt = new AmountInWords.AmountInWords();

            string sAmt1= Functions.GetNumeric(dr["Amount"].ToString());            
            double Amt = Convert.ToDouble(sAmt1);
            // The cast drops any fraction, so text of 1250.75 is spelled as 1250 in words while
            // lblAmount still shows the full text.
            int intAmt = (int)Amt;
            lblRupees.Text = amt.ConvertAmountToWords(intAmt);
            // Any mode other than exactly Cheque, including a null value that converts to an empty
            // string, is shown as Cash.
            if (Convert.ToString(dr["Paymentmode"]) != "Cheque")
            {
                lblPayMode.Text = "Cash";
            }
            else
            {
                lblPayMode.Text = dr["Paymentmode"].ToString();
            }
            lblCHNo.Text = dr["CHNo"].ToString();
            lblDated.Text = DateTime.Parse(dr["RecptDate"].ToString()).ToString("dd-MM-yyyy");
            lblDrawnOn.Text = dr["Bank"].ToString();
            lblTowards.Text = dr["GrantName"].ToString();
            lblAmount.Text =sAmt1;
        }
    }
}
