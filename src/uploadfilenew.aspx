<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="uploadfilenew.aspx.cs" Inherits="uploadfilenew" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Upload File</title>
    <script type="text/javascript">
        function closeWindow(fileName, photoName, ctlid) {
            if (window.opener && window.opener.document.getElementById(ctlid))
                window.opener.document.getElementById(ctlid).value = photoName;
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <input id="filePlan" type="file" runat="server" />
        <asp:Button ID="btnUpload" runat="server" Text="Upload" OnClick="btnUpload_Click" /><br />
        <asp:Label ID="lblError" runat="server" ForeColor="Red"></asp:Label>
    </form>
</body>
</html>
