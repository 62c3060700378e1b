<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="receipt.aspx.cs" Inherits="receipt" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>receipt</title>
</head>
<body>
    <form id="form1" runat="server">
        <center>
            <table border="0" cellpadding="3" cellspacing="3" style="border: 1px solid black; width: 560px;">
                <tr>
                    <td align="center" colspan="4"><b><asp:Label ID="lblName" runat="server"></asp:Label></b></td>
                </tr>
                <tr>
                    <td align="right">No :</td>
                    <td align="left"><b><asp:Label ID="lblNo" runat="server"></asp:Label></b></td>
                    <td align="right">Date :</td>
                    <td align="left"><b><asp:Label ID="lblDate" runat="server"></asp:Label></b></td>
                </tr>
                <tr>
                    <td colspan="4" align="left">Received with thanks from : <b><asp:Label ID="lblDetails" runat="server"></asp:Label></b></td>
                </tr>
                <tr>
                    <td colspan="4" align="left">Rupees : <b><asp:Label ID="lblRupees" runat="server"></asp:Label></b></td>
                </tr>
                <tr>
                    <td colspan="2" align="left">by : <b><asp:Label ID="lblPayMode" runat="server"></asp:Label></b></td>
                    <td colspan="2" align="left">No. : <b><asp:Label ID="lblCHNo" runat="server"></asp:Label></b></td>
                </tr>
                <tr>
                    <td colspan="2" align="left">Dated : <b><asp:Label ID="lblDated" runat="server"></asp:Label></b></td>
                    <td colspan="2" align="left">drawn on : <b><asp:Label ID="lblDrawnOn" runat="server"></asp:Label></b></td>
                </tr>
                <tr>
                    <td colspan="3" align="left">Being payment for : <b><asp:Label ID="lblTowards" runat="server"></asp:Label></b>
                        of Rs. <b><asp:Label ID="lblAmount" runat="server"></asp:Label></b>/-</td>
                    <td align="left">Signature</td>
                </tr>
            </table>
        </center>
    </form>
</body>
</html>
