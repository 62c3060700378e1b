<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCEmployee.ascx.cs" Inherits="WUCEmployee" %>
<script language="javascript" type="text/javascript">
function fillDesignations_WUC(desigType)
{
    CAP.WUCEmployee.FillDesignations(desigType, function(res) {
        document.getElementById('spnDesignation_WUC').innerHTML = res.value;
        fillStaff();
    });
}

function fillStaff()
{
    var ddldesig = document.getElementById('ddlDesignation_WUC');
    CAP.WUCEmployee.FillStaff(parseInt(document.getElementById('<%=ddlDepartment_WUC.ClientID %>').value, 10),
        ddldesig == null ? 0 : parseInt(ddldesig.value, 10), function(res) {
        document.getElementById('spnStaff_WUC').innerHTML = res.value;
    });
}

window.addEventListener('load', function() { fillDesignations_WUC('T'); });
</script>
<table cellpadding="0" cellspacing="1" border="0">
    <tr>
        <td align="right">Department:</td>
        <td align="left"><asp:DropDownList ID="ddlDepartment_WUC" runat="server"></asp:DropDownList></td>
    </tr>
    <tr>
        <td align="right">Designation:</td>
        <td align="left">
            <select id="ddlDesigType_WUC" onchange="fillDesignations_WUC(this.value)">
                <option value="T">Teaching</option>
                <option value="N">Non-Teaching</option>
            </select>
            <span id="spnDesignation_WUC"></span></td>
    </tr>
    <tr>
        <td align="right" valign="top">Staff:</td>
        <td align="left"><span id="spnStaff_WUC"></span></td>
    </tr>
</table>
