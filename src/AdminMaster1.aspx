<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AdminMaster1.aspx.cs" Inherits="AdminMaster1" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title></title>
    <link href="Styles/style.css" rel="stylesheet" type="text/css" />
    <link href="Styles/CssCAP.css?mode=3" rel="Stylesheet" type="text/css" />
    <script type="text/javascript">
        function LoadLinks(moduleId, folder, heading) {
            CAP.AdminMaster1.FillLinks(moduleId, folder, heading, function (res) {
                if (res.value != null)
                    document.getElementById('divLinks').innerHTML = res.value;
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
        function ChangeLinkColor(el, folder, linkpage) {
            if (_lastLink != null)
                _lastLink.style.color = '';
            el.style.color = 'Red';
            _lastLink = el;
            CAP.AdminMaster1.CheckAuthentication(folder, linkpage, function (res) {
                if (res.value == 'SE')
                    window.location = 'Default.aspx';
                else if (res.value != null)
                    document.getElementById('capIframe').src = res.value;
            });
        }
    </script>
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
                        <table width="100%" cellpadding="3" cellspacing="0">
                            <tr valign="top">
                                <td width="180px"><div id="divLinks"></div></td>
                                <td><iframe name="capIframe" id="capIframe" width="100%" height="500px" frameborder="0"></iframe></td>
                            </tr>
                        </table>
    </form>
</body>
</html>
