<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AdminMaster.aspx.cs" Inherits="AdminMaster" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
    <title>College Automation Package</title>
    <script type="text/javascript">
        function LoadLinks(moduleId, folder, heading) {
            CAP.AdminMaster.FillLinks(moduleId, folder, heading, function (res) {
                if (res.value != null)
                    document.getElementById('divLinks').innerHTML = res.value;
            });
        }
        var _lastLink = null;
        function ChangeLinkColor(el, path) {
            if (_lastLink != null)
                _lastLink.style.color = '';
            el.style.color = 'Red';
            _lastLink = el;
            el.href = path;
        }
    </script>
</head>
<body onload="LoadLinks(1,'Admin','Administration');">
    <form id="form1" runat="server">
        <table width="100%" cellpadding="3" cellspacing="0">
            <tr>
                <td><asp:Label ID="lblUser" runat="server"></asp:Label></td>
                <td align="right"><asp:LinkButton ID="lnkLogOut" runat="server" OnClick="lnkLogOut_Click">Log Out</asp:LinkButton></td>
            </tr>
        </table>
        <table width="100%" cellpadding="3" cellspacing="0">
            <tr valign="top">
                <td width="180px"><div id="divLinks"></div></td>
                <td><iframe name="capIframe" id="capIframe" width="100%" height="500px" frameborder="0"></iframe></td>
            </tr>
        </table>
    </form>
</body>
</html>
