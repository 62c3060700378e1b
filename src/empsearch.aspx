<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="empsearch.aspx.cs" Inherits="empsearch" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>Employee Search</title>
</head>
<body>
    <script language="javascript" type="text/javascript">
    function _clearData()
    {
        document.getElementById('divResult').innerHTML = '';
    }

    function _searchEmployees()
    {
        CAP.empsearch.SearchEmployees(parseInt(document.getElementById('ddlDeptWUC').value, 10),
            parseInt(document.getElementById('ddlDesigWUC').value, 10),
            document.getElementById('txtEmpName').value, function(res) {
            document.getElementById('divResult').innerHTML = res.value;
        });
    }

    // Hands the chosen code to the opener's control named by ctlid.
    function _onEmployeeSelect(empCode)
    {
        window.opener.document.getElementById(document.getElementById('hdnControlId').value).value = empCode;
        window.close();
    }
    </script>
    <form id="form1" runat="server">
        <table cellpadding="4" cellspacing="2">
            <tr>
                <td>Department</td>
                <td><asp:DropDownList ID="ddlDeptWUC" runat="server"></asp:DropDownList></td>
                <td>Designation</td>
                <td><asp:DropDownList ID="ddlDesigWUC" runat="server"></asp:DropDownList></td>
                <td>Emp.Name</td>
                <td><input type="text" id="txtEmpName" style="width:150px;" /></td>
                <td><input type="button" id="btnSearch" value="Search" onclick="_searchEmployees()" /></td>
            </tr>
        </table>
        <div id="divResult"></div>
        <asp:HiddenField ID="hdnControlId" runat="server" />
    </form>
</body>
</html>
