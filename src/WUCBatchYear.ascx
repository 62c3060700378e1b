<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCBatchYear.ascx.cs" Inherits="WUCBatchYear" %>
<script language="javascript" type="text/javascript">
function _uctlby_fillBatchAndBranch()
{
    CAP.WUCBatchYear.FillBatchesAndBranches(parseInt(document.getElementById('<%=ddlbyCourse.ClientID %>').value, 10), 'Select', 'Select', function(res) {
        document.getElementById('uctlbyspnBranch').innerHTML = res.value[0];
        document.getElementById('uctlbyspnBatch').innerHTML = res.value[1];
        document.getElementById('uctlbyspnYear').innerHTML = res.value[2];
        document.getElementById('uctlbyspnSection').innerHTML = '';
        document.getElementById('uctlbydivHeads').innerHTML = '';
    });
}

// The batch year is the text of the chosen batch, 0 when none is chosen.
function _uctlby_batch()
{
    var ddlbatch = document.getElementById('uctlbyddlBatch');
    return ddlbatch.selectedIndex > 0 ? parseInt(ddlbatch.options[ddlbatch.selectedIndex].text, 10) : 0;
}

function filluctlSections()
{
    CAP.WUCBatchYear.ShowSections(parseInt(document.getElementById('<%=ddlbyCourse.ClientID %>').value, 10),
        parseInt(document.getElementById('uctlbyddlBranch').value, 10), _uctlby_batch(), function(res) {
        document.getElementById('uctlbyspnSection').innerHTML = res.value;
    });
}

function _setYearRevenueHeads()
{
    CAP.WUCBatchYear.FeeRevenueHeads(parseInt(document.getElementById('<%=ddlbyCourse.ClientID %>').value, 10),
        _uctlby_batch(), parseInt(document.getElementById('uctlbyddlYear').value, 10), function(res) {
        document.getElementById('uctlbydivHeads').innerHTML = res.value;
    });
}

function OnClickHeaderCheckBox_Object(tableId, chkHeader)
{
    var boxes = document.getElementById(tableId).getElementsByTagName('input');
    for (var i = 0; i < boxes.length; i++)
        boxes[i].checked = chkHeader.checked;
}

function OnClickRowCheckBox_Object(tableId, headerId)
{
    var boxes = document.getElementById(tableId).getElementsByTagName('input');
    var all = true;
    for (var i = 0; i < boxes.length; i++)
        if (boxes[i].id != headerId && !boxes[i].checked) all = false;
    document.getElementById(headerId).checked = all;
}
</script>
<asp:DropDownList ID="ddlbyCourse" runat="server">
</asp:DropDownList>
&nbsp;
<div style="">
<asp:DropDownList ID="ddlSeatType" runat="server">
</asp:DropDownList>
</div>
<table cellpadding="0" cellspacing="1" border="0">
    <tr>
        <td align="right">Branch:</td>
        <td align="left"><span id="uctlbyspnBranch"></span></td>
    </tr>
    <tr>
        <td align="right">Batch:</td>
        <td align="left"><span id="uctlbyspnBatch"></span></td>
    </tr>
    <tr>
        <td align="right">Year:</td>
        <td align="left"><span id="uctlbyspnYear"></span></td>
    </tr>
    <tr>
        <td align="right">Section:</td>
        <td align="left"><span id="uctlbyspnSection"></span></td>
    </tr>
</table>
<div id="uctlbydivHeads"></div>
