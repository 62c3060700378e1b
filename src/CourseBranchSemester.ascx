<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CourseBranchSemester.ascx.cs"
    Inherits="CourseBranchSemester" %>

<script type="text/javascript" src="javascript/jquery/jquery.min.js"></script>
<script language="javascript" type="text/javascript">
    function CBSCourseOnChange()
    {
        _fillBranches(parseInt($('#<%=ddlCourse.ClientID %>').val(), 10));
    }

    function CBSBranchOnChange()
    {
        _fillSections();
    }

    function _fillBranches(CourseId)
    {
        var ctlcourse = $('#<%=ddlCourse.ClientID %>').val();        
        var ctlbranch = $('#<%=ddlBranch.ClientID%>');
        var ctlsemester = $('#<%=ddlSemester.ClientID%>')
        var ctlsections = $('#<%=ddlNoOfSections.ClientID%>');
        var ctlsection = $('#<%=ddlSection.ClientID%>');
        var sectiontd = $('#<%=tdSection.ClientID%>');

        if(ctlcourse==null || ctlbranch==null || ctlsemester==null || ctlsections==null || ctlsection==null || sectiontd==null) return false;
        if (CourseId == 0) {
            ctlbranch.html('');
            ctlbranch.val('');
            ctlsemester.html('');
            ctlsemester.val('');
            ctlsection.html('');
            ctlsection.val('');
            sectiontd.hide();
            return false;
        }

        Ajax.CallBackUtil.CallBack(document.location, 'CBSGetBranches', [CourseId], function(res) {
            if(ctlbranch.length==0) return false;
            var Count = res.value.Tables.length;
            if (Count > 0)
                var BranchCount = res.value.Tables[0].Rows.length;
            if (BranchCount > 0) {
                var br = res.value.Tables[0].Rows;
                //
                // Fill the Branch DropDownList.
                //
                ctlbranch[0].options.length = 0;
                for (var i = 0; i < BranchCount; i++) {
                    ctlbranch[0].options[i] = new Option(br[i]['BranchName'], br[i]['BranchId']);
                }

                //
                // Fill the Semester DropDownList.
                //
                ctlsemester[0].options.length = 0;
                count = res.value.Tables[1].Rows.length;
                lst = res.value.Tables[1].Rows;
                var styleval="";
                
                for (var i = 0; i < count; i++) {                        
                    if(lst[i]['Batch']!='')
                        styleval="background-color:#ecf8fb";
                    else
                        styleval="background-color:#ffffff";
                    ctlsemester[0].options[i] = new Option('Semester - ' + lst[i]['Semester'], lst[i]['SemesterId']);
                    ctlsemester[0].options[i].setAttribute('title',lst[i]['Batch']);
                    ctlsemester[0].options[i].setAttribute('style',styleval);
                }
                ctlsections[0].options.length=0;
                var sCount = res.value.Tables[2].Rows.length;
                var dr=res.value.Tables[2].Rows;
                for(var i=0; i<sCount; i++)
                {
                    ctlsections[0].options[i] = new Option(dr[i]['BranchName'], dr[i]['Sections']);                    
                }                
                if (ctlsemester[0].options.length > 1)
                    ctlsemester[0].selectedIndex = 1;
                else
                    ctlsemester[0].selectedIndex = 0;
            }
            else
            {
                ctlsemester[0].options.length =0 ;
                ctlsemester[0].options[0] = new Option("-Select-", "0");
                ctlsection[0].options.length =0 ;
                ctlsection[0].options[0] = new Option("-Select-", "0");
                ctlsections[0].options.length=0;
            }
            if(CBSBranchChange!=undefined) CBSBranchChange();
        });
        return false;
    }
    
    function _fillSections()
    {
        var ctlcourse = $('#<%=ddlCourse.ClientID %>').val();
        var ctlbranch = $('#<%=ddlBranch.ClientID%>');
        var ctlsemester = $('#<%=ddlSemester.ClientID%>')
        var ctlsection = $('#<%=ddlSection.ClientID%>');
        var sectiontd = $('#<%=tdSection.ClientID%>');

        if(ctlsemester[0].options.length == 0) return false;
        var _batch_x = ctlsemester[0].options[ctlsemester[0].selectedIndex].title;
        if(_batch_x=="") return false;
        var _isshow = $('#<%=hdnIsSelection.ClientID %>').val();

        Ajax.CallBackUtil.CallBack(document.location, 'GetNoOfSections', [parseInt(ctlcourse), parseInt(ctlbranch.val()), parseInt(_batch_x)], function(res) {
            var _sections = res.value;
            ctlsection[0].options.length = 0;
            for (var i = 0; i < _sections; i++) {
                ctlsection[0].options[i] = new Option("Section-" + (i + 1), i + 1);
            }
            if (_sections > 1 || _isshow == "True")
                sectiontd.show();
            else
                sectiontd.hide();
            if(CBSSemesterChange!=undefined) CBSSemesterChange();
        });
        return false;
    }
</script>

<table cellpadding="0" cellspacing="1" border="0">
    <tr>
        <td align="right">
            Course:
        </td>
        <td align="left">
            <asp:DropDownList ID="ddlCourse" runat="server">
            </asp:DropDownList></td>
    </tr>
    <tr>
        <td align="right">
            Semester:</td>
        <td align="left">
            <asp:DropDownList ID="ddlSemester" runat="server">
            </asp:DropDownList></td>
    </tr>
    <tr>
        <td align="right">
            Branch:</td>
        <td align="left">
            <asp:DropDownList ID="ddlBranch" runat="server">
            </asp:DropDownList>
            <asp:DropDownList ID="ddlNoOfSections" runat="server">
            </asp:DropDownList>
        </td>
    </tr>
    <tr>
        <td>
        </td>
        <td id="tdSection" runat="server" align="left" style="display: none">
            <asp:DropDownList ID="ddlSection" runat="server">
            </asp:DropDownList>
        </td>
    </tr>
</table>
<asp:HiddenField ID="hdnIsSelection" runat="server" />
