<%@ page language="C#" autoeventwireup="true" Inherits="_Default" CodeBehind="Default.aspx.cs" %>

<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head id="Head1" runat="server">
 <title>College Automation Package</title>
<script type="text/javascript" src="javascript/jquery/jquery.min.js"></script>
<script type="text/javascript">
    function _onPwdKeyPress() {
        if (event.keyCode == 13)
            $("#" + "<%=imgBtn1.ClientID%>").click();
    }
    function _onStudentKeyPress() {
        if (event.keyCode == 13)
            $("#" + "<%=imgBtn2.ClientID%>").click();
    }
    function encryptJSText(mode) {
        var plaintext = "";
        if (mode == 1)
            plaintext = $("#" + "<%=txtPwd1.ClientID%>").val();
        else if (mode == 2)
            plaintext = $("#" + "<%=txtPwd2.ClientID%>").val();
        else if (mode == 3)
            plaintext = $("#" + "<%=txtPwd3.ClientID%>").val();
        encrypteddata = "";
        ED1(plaintext);
        encrypteddata = XtHex2(encrypteddata);
        encrypteddata = XtHex3(encrypteddata);
        encrypteddata = oY(encrypteddata);
        encrypteddata = cJ(encrypteddata);
        encrypteddata = xk(encrypteddata);
        encrypteddata = "F81RE1GDF4" + encrypteddata + "WER8JP29";
        if (mode == 1)
            $("#" + "<%=hdnpwd1.ClientID%>").val(encrypteddata);
        else if (mode == 2)
            $("#" + "<%=hdnpwd2.ClientID%>").val(encrypteddata);
        else if (mode == 3)
            $("#" + "<%=hdnpwd3.ClientID%>").val(encrypteddata);
    }
    function setValue(m) {
        if (m == 1)
            $("#" + "<%=txtPwd1.ClientID%>").val($("#" + "<%=hdnpwd1.ClientID%>").val());
        else if (m == 2)
            $("#" + "<%=txtPwd2.ClientID%>").val($("#" + "<%=hdnpwd2.ClientID%>").val());
        else if (m == 3)
            $("#" + "<%=txtPwd3.ClientID%>").val($("#" + "<%=hdnpwd3.ClientID%>").val());
    }
   
</script>
</head>
<body bgcolor="#D1DCEB" leftmargin="0" topmargin="0" marginwidth="0" marginheight="0" onkeypress="return event.keyCode != 13;">
    <form id="form1" runat="server">        
      <table width="564" border="0" align="center" cellpadding="0" cellspacing="0" bgcolor="#FAFCFE">
      <tr>
        <td width="462" height="227"  background="collegeimages/login_03.gif">
            <div id="divNews" runat="server" style="color:Blue">
                        </div>
        </td>
        <td width="102" rowspan="3" background="collegeimages/login_04.gif">&nbsp;</td>
        </tr>
      <tr>
        <td height="195" background="collegeimages/login_05.gif">
        
        <table width="400" height="162" border="0" cellpadding="0" cellspacing="0">
        
        
        <tr>
        <td width="20%" align="right" style="white-space: nowrap"><span class="style19">LOG IN ID</span></td>
        <td width="5%" align="right" style="white-space: nowrap" class="style11"> :</td>
        <td width="40%">
            <asp:Label CssClass="style24" ID="lblError" runat="server"></asp:Label>
          <asp:TextBox TabIndex="0" ID="txtId1" Width="90px" CssClass="input_loginBlue" runat="server"></asp:TextBox>
          </td>
          <td width="3%">&nbsp;</td>
        </tr>
        <tr>
          <td>&nbsp;</td>
          <td style="white-space: nowrap"><span class="style19">Password</span></td>
          <td class="style11"> :</td>
          <td><asp:TextBox TabIndex="0" ID="txtPwd1" Width="90px" CssClass="input_loginBlue" runat="server" TextMode="Password"></asp:TextBox></td>
          <td width="5%" align="center" valign="middle"><asp:ImageButton ID="imgBtn1" runat="server" 
                  ImageUrl="collegeimages/login_20.gif" onclick="imgBtn1_Click" 
                  TabIndex="0"/></td>
        </tr>
         <tr>
            <td width="20%" align="right" style="white-space: nowrap"><span class="style19">LOG IN ID</span></td>
        <td width="5%" align="right" style="white-space: nowrap" class="style11"> :</td>
        <td width="40%">
            <asp:Label CssClass="style24" ID="lblError1" runat="server"></asp:Label>
          <asp:TextBox TabIndex="3" ID="txtId2" Width="90px" CssClass="input_loginBlue" runat="server"></asp:TextBox>
          </td>
          <td width="3%">&nbsp;</td>
        </tr>
        <tr>
          <td>&nbsp;</td>
          <td style="white-space: nowrap"><span class="style19">Password</span></td>
          <td class="style11"> :</td>
          <td><asp:TextBox TabIndex="4" ID="txtPwd2" Width="90px" CssClass="input_loginBlue" runat="server" TextMode="Password"></asp:TextBox></td>
          <td width="5%" align="center" valign="middle" colspan="10"><asp:ImageButton TabIndex="4" ID="imgBtn2" runat="server" 
                  ImageUrl="CollegeImages/login_24.gif" onclick="imgBtn2_Click" /></td>
        </tr>
         <tr>
            <td width="20%" align="right" style="white-space: nowrap"><span class="style19">LOG IN ID</span></td>
        <td width="5%" align="right" style="white-space: nowrap" class="style11"> :</td>
        <td width="40%">
            <asp:Label CssClass="style24" ID="lblError2" runat="server"></asp:Label>
          <asp:TextBox TabIndex="0" ID="txtId3" Width="90px" CssClass="input_loginBlue" runat="server"></asp:TextBox>
          </td>
          <td width="3%">&nbsp;</td>
        </tr>
        <tr>
          <td>&nbsp;</td>
          <td style="white-space: nowrap"><span class="style19">Password</span></td>
          <td class="style11"> :</td>
          <td><asp:TextBox TabIndex="0" ID="txtPwd3" Width="90px" CssClass="input_loginBlue" runat="server" TextMode="Password"></asp:TextBox></td>
          <td width="5%" align="center" valign="middle"><asp:TextBox ID="TextBox1" Width="90px" CssClass="input_loginBlue" runat="server" TextMode="Password" TabIndex="0"></asp:TextBox></td>
          <td width="5%" align="center" valign="middle"><asp:ImageButton ID="imgBtn3" runat="server" 
                  ImageUrl="collegeimages1/login_20.gif" onclick="imgBtn3_Click" 
                  TabIndex="0"/></td>
        </tr>
        </table>
        
        </td>
        </tr>
      <tr>
        <td height="45" background="collegeimages/login_09.gif">&nbsp;</td>
        </tr>
    </table>
          <input type="hidden" id="hdnpwd1" runat="server" />
        <input type="hidden" id="hdnpwd2" runat="server" />
        <input type="hidden" id="hdnpwd3" runat="server" />
    </form>
</body>
</html>
