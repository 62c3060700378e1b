<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="reporthead.ascx.cs" Inherits="reportHead" %>
<table cellpadding="2" cellspacing="0" border="0">
    <tr>
        <td><asp:Label ID="lblCollege" runat="server"></asp:Label></td>
    </tr>
    <tr>
        <td><asp:Label ID="lblCode" runat="server"></asp:Label></td>
    </tr>
</table>
