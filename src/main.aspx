<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="main.aspx.cs" Inherits="main" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>College Automation Package</title>
    <script type="text/javascript">
        function _onMainLoad() {
            CAP.main.CheckEmployeeDesignation(function (res) {
                if (res.value == -1)
                    window.location = 'Default.aspx';
            });
            CAP.main.GetPhotoPath(function (res) {
                if (res.value != null && res.value != '') {
                    var img = document.getElementById('imgPhoto');
                    img.src = res.value;
                    img.style.display = 'block';
                }
            });
        }
        // LoadLinks(1000) is the Dashboard: the menu's first page (spnUser's name).
        function LoadLinks(moduleId, folder, heading, divId) {
            if (moduleId == 1000) {
                var spn = document.getElementById('spnUser');
                if (spn != null && spn.getAttribute('name') != '')
                    document.getElementById('capIframe').src = spn.getAttribute('name');
                return;
            }
            CAP.main.FillLinks(moduleId, folder, heading, function (res) {
                if (res.value == 'Session Expired')
                    window.location = 'Default.aspx';
                else if (res.value != null)
                    document.getElementById(divId).innerHTML = res.value;
            });
        }
        var _shownMenu = null, _hideTimer = null;
        function _OnMouseOver(id, row, count) {
            clearTimeout(_hideTimer);
            var div = document.getElementById('div_' + id);
            if (_shownMenu != null && _shownMenu != div)
                _shownMenu.style.display = 'none';
            var r = row.getBoundingClientRect();
            div.style.position = 'absolute';
            div.style.left = (r.right + window.pageXOffset) + 'px';
            div.style.top = (r.top + window.pageYOffset) + 'px';
            div.style.background = 'white';
            div.style.display = 'block';
            div.onmouseover = function () { clearTimeout(_hideTimer); };
            div.onmouseout = function () { _OnMouseOut(id, row); };
            _shownMenu = div;
        }
        function _OnMouseOut(id, row) {
            _hideTimer = setTimeout(function () { document.getElementById('div_' + id).style.display = 'none'; }, 300);
        }
        var _lastLink = null;
        function ShowPage(folder, linkpage, element, query) {
            if (_lastLink != null)
                _lastLink.style.color = '';
            element.style.color = 'Red';
            _lastLink = element;
            CAP.main.CheckAuthentication(folder, linkpage, function (res) {
                if (res.value == 'SE')
                    window.location = 'Default.aspx';
                else if (res.value != null)
                    document.getElementById('capIframe').src = res.value + query;
            });
        }
    </script>
</head>
<body onload="_onMainLoad()">
    <form id="form1" runat="server">
        <table width="100%" cellpadding="3" cellspacing="0">
            <tr>
                <td><asp:Label ID="lblUser" runat="server"></asp:Label></td>
                <td align="right"><asp:LinkButton ID="lnkLogOut" runat="server" OnClick="lnkLogOut_Click">Log Out</asp:LinkButton></td>
            </tr>
        </table>
        <div id="divMenuLinks" runat="server"></div>
        <div id="divGreetings" runat="server" style="display: none"></div>
        <table width="100%" cellpadding="3" cellspacing="0">
            <tr valign="top">
                <td width="200px">
                    <img id="imgPhoto" alt="" width="100px" style="display: none" onerror="this.style.display='none'" />
                    <div id="divLeftMenu" runat="server"></div>
                    <div id="divNews" runat="server" style="color: Blue"></div>
                </td>
                <td><iframe name="capIframe" id="capIframe" width="100%" height="500px" frameborder="0"></iframe></td>
            </tr>
        </table>
    </form>
</body>
</html>
