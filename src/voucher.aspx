<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="voucher.aspx.cs" Inherits="voucher"
    EnableEventValidation="false" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>receipt</title>
    <link href="Styles/report.css" rel="stylesheet" type="text/css" />
    <script type="text/javascript">
        function _onBodyLoad() {
            window.print();
        }
    </script>
</head>
<body onload="_onBodyLoad()">
    <form id="form1" runat="server">
        <div>
            <center>
                <table border="0" cellpadding="3" cellspacing="3" style="border: 1px solid black;
                    width: 560px;" bgcolor="white">
                    <tr class="reportLastRow">
                        <td align="center" colspan="4">
                            <span class="style5">
                                <asp:Label ID="lblName" runat="server" CssClass="reportMainHeading"></asp:Label></span>
                        </td>
                    </tr>
                    <tr>
                        <td colspan="4">
                            <asp:Label ID="lblAddress" runat="server" CssClass="reportHeading1"></asp:Label>
                        </td>
                    </tr>
                    <tr>
                        <td align="right" class="reportHeading2">
                            No :
                        </td>
                        <td align="left">
                            <b>
                                <asp:Label ID="lblNo" runat="server" CssClass="reportData1"></asp:Label>
                            </b>
                        </td>
                        <td align="right" class="reportHeading2">
                            Date :
                        </td>
                        <td align="left">
                            <b>
                                <asp:Label ID="lblDate" runat="server" CssClass="reportData1"></asp:Label>
                            </b>
                        </td>
                    </tr>
                    <tr>
                        <td colspan="4" align="left">
                            Received with thanks from :
                            <b>
                                <asp:Label ID="lblDetails" runat="server" CssClass="reportData1"></asp:Label>
                            </b>
                        </td>
                    </tr>
                    <tr>
                        <td align="left" colspan="4" align="left">
                            Rupees :
                            <b>
                                <asp:Label ID="lblRupees" runat="server" CssClass="reportData1" />
                            </b>
                        </td>
                    </tr>
                   <tr>
                  <td  align="left" >by : <b><asp:Label ID="lblPayMode" runat="server" /></b></td>
                  <td  align="left" >No. : <b><asp:Label ID="lblCHNo" runat="server" /></b></td>
                   </tr> 
                   <tr>
                        <td  align="left" >Dated :<b><asp:Label ID="lblDated" runat="server" /></b></td>
                        <td>drawn on : <b><asp:Label ID="lblDrawnOn" runat="server" />
                        </b>
                        </td>
                        </tr>
                    <tr>
                        <td align="left" colspan="4" align="left">
                            Being payment for :
                            <b>
                                <asp:Label ID="lblTowards" runat="server" CssClass="reportData1"></asp:Label>
                            </b>
                            of Rs.
                            <b>
                                <asp:Label ID="lblAmount" runat="server" CssClass="reportData1"></asp:Label>
                            </b>/-
                        </td>
                        <td></td>
                        <td class="reportHeading1" align="left">
                            Signature</td>
                    </tr>
                </table>
            </center>
        </div>
    </form>
</body>
</html>
