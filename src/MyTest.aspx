<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MyTest.aspx.cs" Inherits="MyTest" %>
<html>
<head>
    <title>MyTest</title>
</head>
<body onload="CAP.MyTest.FillOrders(function (res) { document.getElementById('divOrders').innerHTML = res.value; })">
    <form id="form1" runat="server">
        <asp:Button ID="btlClick" runat="server" Text="Create database" OnClick="btlClick_Click" />
        <asp:Button ID="btnSend" runat="server" Text="Send" OnClick="btnSend_Click" />
        <asp:GridView ID="gvTest" runat="server" />
        <div id="divOrders"></div>
    </form>
</body>
</html>
