<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CourseBatchControl.ascx.cs" Inherits="CourseBatchControl" %>
<script language="javascript" type="text/javascript">
function _uctl_fillBatchAndBranch()
{
    var ddlcourse = document.getElementById('<%=ddlCourse.ClientID %>');
    var divmethods = document.getElementById('<%=divMethods.ClientID %>');
    CAP.CourseBatchControl.FillBatchesAndBranches(parseInt(ddlcourse.value, 10), divmethods.textContent, divmethods.title, '-Select-', true, function(res) {
        document.getElementById('uctlspnBranch').innerHTML = res.value[0];
        document.getElementById('uctlspnBatch').innerHTML = res.value[1];
        document.getElementById('uctlspnMarksSem').innerHTML = res.value[2];
        document.getElementById('uctlspnSubjects').innerHTML = '';
    });
}

function _uctl_fillMarksSem(ddlbatch)
{
    var ddlsem = document.getElementById('utclddlMarksSem');
    ddlsem.value = ddlbatch.value;
    ddlsem.disabled = ddlbatch.selectedIndex == 0;
    fillUCTLSubjects();
}

function fillUCTLSubjects()
{
    var ddlbatch = document.getElementById('utclddlBatch');
    var batch = ddlbatch.selectedIndex > 0 ? parseInt(ddlbatch.options[ddlbatch.selectedIndex].text, 10) : 0;
    CAP.CourseBatchControl.FillSubjects_UCTL(parseInt(document.getElementById('<%=ddlCourse.ClientID %>').value, 10),
        parseInt(document.getElementById('utclddlBranch').value, 10),
        parseInt(document.getElementById('utclddlMarksSem').value, 10), batch, function(res) {
        document.getElementById('uctlspnSubjects').innerHTML = res.value;
    });
}
</script>
<table cellpadding="0" cellspacing="1" border="0">
    <tr>
        <td align="right">Course:</td>
        <td align="left"><asp:DropDownList ID="ddlCourse" runat="server"></asp:DropDownList></td>
    </tr>
    <tr>
        <td align="right">Branch:</td>
        <td align="left"><span id="uctlspnBranch"></span></td>
    </tr>
    <tr>
        <td align="right">Batch:</td>
        <td align="left"><span id="uctlspnBatch"></span></td>
    </tr>
    <tr>
        <td align="right">Semester:</td>
        <td align="left"><span id="uctlspnMarksSem"></span></td>
    </tr>
    <tr>
        <td align="right">Subject:</td>
        <td align="left"><span id="uctlspnSubjects"></span></td>
    </tr>
</table>
<div id="divMethods" runat="server" style="display: none"></div>
