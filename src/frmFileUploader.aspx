<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="frmFileUploader.aspx.cs" Inherits="frmFileUploader" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Upload Photo</title>
    <script type="text/javascript">
        function CloseThisWindow() {
            window.returnValue = document.getElementById('hdPathValue').value;
            window.close();
        }
    </script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:Image ID="imgUpload" runat="server" /><br />
        <input id="fileUploader" type="file" runat="server" />
        <asp:Button ID="upload" runat="server" Text="Upload" OnClick="upload_Click" />
        <input id="hdPathValue" type="hidden" runat="server" /><br />
        <asp:Label ID="lblError" runat="server" ForeColor="Red"></asp:Label>
    </form>
</body>
</html>
