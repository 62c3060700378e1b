<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="StudentMaster.aspx.cs" Inherits="StudentMaster" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>College Automation Package</title>
    <link href="Styles/CssCAP.css" rel="Stylesheet" type="text/css" />
    <script type="text/javascript">
        function _onStudentLoad() {
            CAP.StudentMaster.FillScreens(function (res) {
                if (res.value != null)
                    document.getElementById('divMenu').innerHTML = res.value;
            });
            CAP.StudentMaster.GetPhotoPath(function (res) {
                if (res.value != null && res.value != '') {
                    var img = document.getElementById('imgPhoto');
                    img.src = res.value;
                    img.style.display = 'block';
                }
            });
        }
    </script>
</head>
<body onload="_onStudentLoad()" class="bodyStyle">
    <form id="form1" runat="server">
        <table width="100%" cellpadding="3" cellspacing="0">
            <tr>
                <td><asp:Label ID="lblUser" runat="server" CssClass="welcomeMsg"></asp:Label></td>
                <td align="right"><asp:LinkButton ID="lnkLogOut" runat="server" CssClass="welcomeLink" OnClick="lnkLogOut_Click">Log Out</asp:LinkButton></td>
            </tr>
        </table>
        <div id="divGreetings" runat="server" style="display: none"></div>
        <table width="100%" cellpadding="3" cellspacing="0">
            <tr valign="top">
                <td width="200px">
                    <img id="imgPhoto" alt="" width="100px" style="display: none" />
                    <div id="divMenu"></div>
                    <div id="divNews" runat="server" style="color: Blue"></div>
                </td>
                <td><iframe name="capIframe" id="capIframe" width="100%" height="500px" frameborder="0"></iframe></td>
            </tr>
        </table>
    </form>
</body>
</html>
