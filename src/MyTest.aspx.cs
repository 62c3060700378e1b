/*
 * Lets client script call FillOrders, because Page_Load registers the page type with the Ajax
 * library, and FillOrders returns the OrderId, ShipName and ShipAddress of every Orders row as an
 * HTML table string. The btlClick_Click handler sends a create database command over its own
 * connection and writes any error to the response. The btnSend_Click handler does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Text;

public partial class MyTest : System.Web.UI.Page
{
   
    [Ajax.AjaxMethod]
    public string FillOrders()
    {
        StringBuilder sbResult = new StringBuilder();

        //You may have the connect string in the web.config if you wish
      using (SqlConnection sqlConn = new SqlConnection("Data Source=.;Integrated Security=true;Initial Catalog=Northwind"))
      {
        SqlCommand sqlComm = new SqlCommand();
        sqlComm.Connection = sqlConn;
        sqlComm.CommandText = "Select OrderId,ShipName,ShipAddress FROM Orders";
       
        sqlConn.Open();
        SqlDataReader dr = sqlComm.ExecuteReader();
         sbResult.Append("<table width='100%'><tr><td>Order Id</td><td>Ship Name</td><td>Address</td></tr>");
        while (dr.Read())
        {
            sbResult.Append("<tr><td>");
            // OrderId goes out without encoding, but the two text columns pass through HtmlEncode,
            // so a < or & in a name or address shows as text instead of becoming markup.
            sbResult.Append(dr["OrderId"].ToString());
            sbResult.Append("</td><td>");
            sbResult.Append(HttpUtility.HtmlEncode(dr["ShipName"].ToString()));
            sbResult.Append("</td><td>");

            sbResult.Append(HttpUtility.HtmlEncode(dr["ShipAddress"].ToString()));
            sbResult.Append("</td></tr>");
        }
        sbResult.Append("</table>");

      }
      return sbResult.ToString();

    }

    protected void btlClick_Click(object sender, EventArgs e)
    {
        SqlConnection conn = new SqlConnection(
          @"Server=server;Integrated Security=sspi;uid=sa;pwd=<password>");
        SqlCommand cmd = new SqlCommand("create database CAPOld", conn);

        try
        {
            conn.Open();
            cmd.ExecuteNonQuery();
        }
        catch (Exception ex)
        {
            // A failure, such as the database already existing, is written into the page output
            // and not rethrown; the finally block still closes the connection.
            Response .Write (ex.Message) ;
        }
        finally
        {
            conn.Close();
        }


    }
    protected void btnSend_Click(object sender, EventArgs e)
    {

    }

    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(MyTest));
    }
}
