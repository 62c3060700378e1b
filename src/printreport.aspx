<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="printreport.aspx.cs" Inherits="printreport" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Report</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblDummy" runat="server"></asp:Label>
        <div id="divReport" runat="server"></div>
    </form>
</body>
</html>
