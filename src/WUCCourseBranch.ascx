<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCCourseBranch.ascx.cs" Inherits="WUCCourseBranch" %>
<script language="javascript" type="text/javascript">
function _fillWUCBranchSemester()
{
    CAP.WUCCourseBranch.FillWUCBranchAndSemester(parseInt(document.getElementById('<%=ddlWUCCourse.ClientID %>').value, 10),
        document.getElementById('<%=hdnBranch.ClientID %>').value,
        document.getElementById('<%=hdnSem.ClientID %>').value, function(res) {
        var lists = res.value.split('~');
        document.getElementById('spnBranch_WUC').innerHTML = lists[0];
        document.getElementById('spnSemester_WUC').innerHTML = lists[1];
    });
}
</script>
<table cellpadding="0" cellspacing="1" border="0">
    <tr>
        <td align="right">Course:</td>
        <td align="left"><asp:DropDownList ID="ddlWUCCourse" runat="server"></asp:DropDownList></td>
    </tr>
    <tr>
        <td align="right">Branch:</td>
        <td align="left"><span id="spnBranch_WUC"></span></td>
    </tr>
    <tr>
        <td align="right">Semester:</td>
        <td align="left"><span id="spnSemester_WUC"></span></td>
    </tr>
</table>
<asp:HiddenField ID="hdnSem" runat="server" />
<asp:HiddenField ID="hdnBranch" runat="server" />
