<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ExamTypes.ascx.cs" Inherits="ExamTypes" %>
<script language="javascript" type="text/javascript">
// The course and semester are those chosen in the page's CourseBranchSemester control.
function FillInternalExams(type)
{
    var ddlexam = document.getElementById('<%=ddlExam.ClientID %>');
    ddlexam.options.length = 0;
    if (type != 'I') { ddlexam.style.display = 'none'; return; }
    var ddlsem = document.querySelector("select[id$='_ddlSemester']");
    var ddlcourse = document.getElementById(ddlsem.id.replace(/ddlSemester$/, 'ddlCourse'));
    CAP.ExamTypes.GetInternalExams(parseInt(ddlcourse.value, 10), parseInt(ddlsem.value, 10), function(res) {
        var rows = res.value.Tables[0].Rows;
        ddlexam.options[0] = new Option('-Select-', '0');
        for (var i = 0; i < rows.length; i++)
            ddlexam.options[i + 1] = new Option(rows[i]['ExamName'], rows[i]['ExamId']);
        ddlexam.style.display = '';
    });
}
</script>

<table cellpadding="0" cellspacing="0">
    <tr>
        <td>
        <div class="formtext">
                <table>
                    <tr>
                        <td>
                            <img src="images/space.gif" alt="" height="1" width="31" />
                              <asp:RadioButton ID="radInternal" Text="Intenral" runat="server" GroupName="RadExam" />
                <asp:RadioButton ID="radExternal" Text="External" runat="server" GroupName="RadExam" />
                        </td>
                        <td>
                            <img src="images/space.gif" alt="" height="1" width="31" />
                            <asp:DropDownList ID="ddlExam" runat="server" /></td>
                    </tr>
                </table>
            </div>
        </td>
    </tr>
</table>
