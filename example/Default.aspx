<%@ Page Language="C#" CodeBehind="Default.aspx.cs" Inherits="Example.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Example</title></head>
<body>
  <form runat="server">
    <p>Signed in as <asp:Literal ID="UserName" runat="server" />
      <asp:Button ID="LogOut" runat="server" Text="Log out" OnClick="LogOut_Click" /></p>
    <asp:Literal ID="Menu" runat="server" />
  </form>
</body>
</html>
