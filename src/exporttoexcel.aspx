<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="exporttoexcel.aspx.cs" Inherits="exporttoexcel" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Export</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divExport" runat="server"></div>
        <asp:Button ID="btnExport" runat="server" Text="Export" OnClick="btnExport_Click" />
    </form>
</body>
</html>
