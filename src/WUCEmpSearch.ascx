<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCEmpSearch.ascx.cs" Inherits="WUCEmpSearch" %>
<script language="javascript" type="text/javascript">
var _ddlwucdept,_ddlwucdesig,_txtwucemp,_divresultwuc,_txtecodewuc;
function _onShowClickEmpWUC()
{
    if(_ddlwucdept==null)
    {
        _ddlwucdept=document.getElementById('<%=ddlDeptWUC.ClientID %>');
        _ddlwucdesig=document.getElementById('<%=ddlDesigWUC.ClientID %>');
        _txtwucemp=document.getElementById('_txtempwucSrch');
        _divresultwuc=document.getElementById('_divempresltwucSrch');
        _txtecodewuc=document.getElementById('_hdnwucempcode');
    }
    if(parseInt(_ddlwucdept.options[_ddlwucdept.selectedIndex].value,10)==0 &&
        parseInt(_ddlwucdesig.options[_ddlwucdesig.selectedIndex].value,10)==0 &&
        _txtwucemp.value.length==0)
    {
        alert("Select any parameters");
        _ddlwucdept.focus();
        return;
    }
    _divresultwuc.innerHTML="<img src='../Images/loading2.gif' />&nbsp;<span style='font-weight:bold;font-size:11px;'>Please wait while loading...</span>";
    CAP.WUCEmpSearch.SearchEmployees(parseInt(_ddlwucdept.options[_ddlwucdept.selectedIndex].value,10),parseInt(_ddlwucdesig.options[_ddlwucdesig.selectedIndex].value,10),_txtwucemp.value,onResponseGetEmployees);
}

function onResponseGetEmployees(response)
{
    var _resp=response.value;
    if(_resp!=null)
    {  
        _divresultwuc.innerHTML=_resp;
    }
}

function _onEmployeeSelect(empCode)
{
    _txtecodewuc.value=empCode;
    document.getElementById("_markempselected").value=true;
    closeEmployeeSearchWindow();
}

function closeEmployeeSearchWindow()
{
    var modalPopupBehavior=$find('_userctrwucemp_mdlPop');
    if(modalPopupBehavior)modalPopupBehavior.hide();
}
</script>

<div id="_divempsrch" class="divPopupWUC_CAP">
    <div class="divSearchPanelWUC" id="_divsrchpanelempwuc">
        <table cellpadding="4" cellspacing="2">
            <tr>
                <td>Department</td>
                <td><asp:DropDownList ID="ddlDeptWUC" runat="server"></asp:DropDownList></td>
    <td><asp:DropDownList ID="ddlDesigWUC" runat="server"></asp:DropDownList></td>
                <td>Emp.Name</td>
                <td><input type="text" id="_txtempwucSrch" style="width:150px;" /></td>
                <td><input type="button" id="_btnwucempsearch" value="Search" onclick="_onShowClickEmpWUC()" /></td>
            </tr>
        </table>
    </div>
    <div class="divSearchResultWUC">
        <div class="divresult" id="_divempresltwucSrch"></div>
    </div>
</div>
