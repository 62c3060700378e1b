<%@ Page Language="C#" MasterPageFile="CAPMaster.master" Title="User controls" %>
<%@ Register Src="reporthead.ascx" TagName="reporthead" TagPrefix="uc" %>
<%@ Register Src="CourseBranchSemester.ascx" TagName="CourseBranchSemester" TagPrefix="uc" %>
<%@ Register Src="CourseBatchControl.ascx" TagName="CourseBatchControl" TagPrefix="uc" %>
<%@ Register Src="WUCCourseBranch.ascx" TagName="WUCCourseBranch" TagPrefix="uc" %>
<%@ Register Src="WUCBatchYear.ascx" TagName="WUCBatchYear" TagPrefix="uc" %>
<%@ Register Src="ExamTypes.ascx" TagName="ExamTypes" TagPrefix="uc" %>
<%@ Register Src="WUCEmployee.ascx" TagName="WUCEmployee" TagPrefix="uc" %>
<%@ Register Src="WUCEmpSearch.ascx" TagName="WUCEmpSearch" TagPrefix="uc" %>
<%@ Register Src="WUCLocations.ascx" TagName="WUCLocations" TagPrefix="uc" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="server">
    <script type="text/javascript">
        function CBSBranchChange() { }
        function CBSSemesterChange() { }
    </script>
    <uc:reporthead ID="reportHead1" runat="server" />
    <uc:CourseBranchSemester ID="courseBranchSemester1" runat="server" />
    <uc:ExamTypes ID="examTypes1" runat="server" />
    <uc:CourseBatchControl ID="courseBatchControl1" runat="server" />
    <uc:WUCCourseBranch ID="wucCourseBranch1" runat="server" />
    <uc:WUCBatchYear ID="wucBatchYear1" runat="server" />
    <uc:WUCEmployee ID="wucEmployee1" runat="server" />
    <uc:WUCEmpSearch ID="wucEmpSearch1" runat="server" />
    <input type="hidden" id="_hdnwucempcode" />
    <input type="hidden" id="_markempselected" />
    <uc:WUCLocations ID="wucLocations1" runat="server" />
</asp:Content>
