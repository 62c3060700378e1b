<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AdminMaster1.aspx.cs" Inherits="AdminMaster1" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
    <link href="Styles/style.css" rel="stylesheet" type="text/css" />
    <link href="Styles/CssCAP.css?mode=3" rel="Stylesheet" type="text/css" />
</head>
<body onload="LoadLinks(1,'Admin','Administration');" class="bodyStyle">
    <form id="form1" runat="server">
                        <!--<div id="divNews" runat="server" style="color:Blue">
                        </div>-->
                        <marquee>
                        <asp:Label ID="lbllicensealert" runat="server" ForeColor="Red" Font-Bold="True" Font-Size="12px"></asp:Label>
                        </marquee>
                        <asp:Label CssClass="welcomeMsg" ID="lblUser" runat="server"></asp:Label>
                        <asp:LinkButton ID="lnkLogOut" runat="server" CssClass="welcomeLink" OnClick="lnkLogOut_Click">Log Out</asp:LinkButton>
    </form>
</body>
</html>
