<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCLocations.ascx.cs" Inherits="WUCLocations" %>
<script language="javascript" type="text/javascript">
// States (S) hold districts (D), districts hold mandals (M).
function _loadWUCLocations(locationType, parentId)
{
    var next = { S: 'D', D: 'M' }[locationType];
    CAP.WUCLocations.LoadWUCLocations(locationType, parseInt(parentId, 10), next ? "_loadWUCLocations('" + next + "',this.value)" : '', function(res) {
        document.getElementById('spnWUCLocation_' + locationType).innerHTML = res.value;
        if (next) document.getElementById('spnWUCLocation_' + next).innerHTML = '';
    });
}

window.addEventListener('load', function() { _loadWUCLocations('S', 0); });
</script>
<table cellpadding="0" cellspacing="1" border="0">
    <tr>
        <td align="right">State:</td>
        <td align="left"><span id="spnWUCLocation_S"></span></td>
    </tr>
    <tr>
        <td align="right">District:</td>
        <td align="left"><span id="spnWUCLocation_D"></span></td>
    </tr>
    <tr>
        <td align="right">Mandal:</td>
        <td align="left"><span id="spnWUCLocation_M"></span></td>
    </tr>
</table>
