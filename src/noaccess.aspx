<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="noaccess.aspx.cs" Inherits="noaccess" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>No access</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>You have no access to this page, or your session has expired. <a href="Default.aspx" target="_top">Log in again</a></div>
    </form>
</body>
</html>
