<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ExamTypes.ascx.cs" Inherits="ExamTypes" %>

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
