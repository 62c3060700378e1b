<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="scroll.aspx.cs" Inherits="scroll" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>News</title>
</head>
<body>
    <form id="form1" runat="server">
        <marquee direction="up" scrollamount="2" height="200px"></marquee>
    </form>
</body>
</html>
