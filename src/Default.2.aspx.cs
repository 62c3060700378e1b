using System;
using System.Web.UI;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using iMarsDBLib;
using System.Data.SqlClient;
using NotificationLib;
using System.Security.Cryptography;
using System.Net.Mail;
using AmountInWords;

public partial class _Default : System.Web.UI.Page
{
    newstbl.transact transact = new newstbl.transact();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
            txtId1.Focus();

        if (!this.IsPostBack)
        {
            String qry = "SELECT * FROM tbl_NEWS_FEED";
            System.Data.DataTable dt = transact.getGeneralData(qry);

            if (dt != null && dt.Rows.Count > 0)
            {
                General objgeneral = new General();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    divNews.InnerHtml += "<b>" + objgeneral.changeDateFormat(Convert.ToDateTime(dt.Rows[i]["CREATEDDATE"]).ToString("yyyy-MM-dd")) + " : " + dt.Rows[i]["HEADER"] + "</b><br><div class='divnewsFeed' id='div_" + dt.Rows[i]["ID"].ToString().Trim() + "'>" + dt.Rows[i]["STORY"] + "</div>";
                }
            }
        }
    }
    protected void imgBtn1_Click(object sender, ImageClickEventArgs e)
    {
        lblError.Text = "";

        if (txtId1.Text != "")
        {
            try
            {
                if (transact.validateStaff(txtId1.Text, hdnpwd1.Value) == true)
                {
                    Response.Redirect("CBCS/frmStaffHome.aspx", false);
                }
                else
                {
                    lblError.Text = "Login failed";
                    lblError.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Alert(exp.Message);
            }
        }
        else
        {
            MessageBox.Alert("Enter valid login details");
        }
    }

    protected void imgBtn2_Click(object sender, ImageClickEventArgs e)
    {
        lblError2.Text = "";

        if (txtId2.Text != "")
        {
            try
            {
                string studString = txtId2.Text;
                int a = studString.IndexOf('-');
                if (a <= 0)
                {
                    a = studString.Length - txtPwd2.Text.Length;
                }
                string nwRegno = studString.Substring(0, a);
                string finalRollno = nwRegno.Substring(3);
                int regNo = Convert.ToInt32(finalRollno);
                if (transact.validateCAPStudents(regNo, hdnpwd2.Value) == true)
                {
                    Response.Redirect("CAP/frmStudStatus.aspx", false);
                }
                else
                {
                    lblError2.Text = "Login failed";
                    lblError2.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Alert(exp.Message);
            }
        }
        else
        {
            MessageBox.Alert("Enter valid login details");
        }
    }
    protected void imgBtn3_Click(object sender, ImageClickEventArgs e)
    {
        lblError1.Text = "";

        if (txtId3.Text != "")
        {
            try
            {
                string studString = txtId3.Text;
                int a = studString.IndexOf('-');
                if (a <= 0)
                {
                    a = studString.Length - txtPwd3.Text.Length;
                }
                string nwRegno = studString.Substring(0, a);
                string finalRollno = nwRegno.Substring(3);
                int regNo = Convert.ToInt32(finalRollno);
                if (transact.validateOEStudents(regNo, hdnpwd3.Value) == true)
                {
                    Response.Redirect("CAP/frmStudStat.aspx", false);
                }
                else
                {
                    lblError1.Text = "Login failed";
                    lblError1.ForeColor = System.Drawing.Color.Red;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Alert(exp.Message);
            }
        }
        else
        {
            MessageBox.Alert("Enter valid login details");
        }
    }
}
