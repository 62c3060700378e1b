<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WUCBatchYear.ascx.cs" Inherits="WUCBatchYear" %>
<asp:DropDownList ID="ddlbyCourse" runat="server">
</asp:DropDownList>
&nbsp;
<div style="">
<asp:DropDownList ID="ddlSeatType" runat="server">
</asp:DropDownList>
