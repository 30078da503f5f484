<%@ Page Language="C#" Inherits="NavBarExample.DefaultPage" %>
<%@ Register TagPrefix="dx" Namespace="DevExpress.Web.NavBar" Assembly="DevExpress.Web.NavBar.v6.1" %>
<html>
<head><title>NavBar example</title></head>
<body>
	<form id="form1" runat="server">
		<h3 style="margin-top: 80px">NavBar example</h3>
		<dx:NavBar id="NavBar1" runat="server" Width="220px" ForeColor="Navy"
			OnBeforeExpand="NavBar1_BeforeExpand" OnAfterExpand="NavBar1_AfterExpand" OnAfterCollapse="NavBar1_AfterCollapse"
			OnAfterOrderChange="NavBar1_AfterOrderChange" OnGroupItemClick="NavBar1_GroupItemClick">
			<Groups>
				<dx:Group Text="Mail">
					<Items>
						<dx:GroupItem Text="Inbox" />
						<dx:GroupItem Text="Sent Items" />
					</Items>
				</dx:Group>
				<dx:Group Text="Calendar">
					<Items>
						<dx:GroupItem Text="Today" />
						<dx:GroupItem Text="This Week" />
					</Items>
				</dx:Group>
				<dx:Group Text="Contacts">
					<Items>
						<dx:GroupItem Text="All Contacts" />
					</Items>
				</dx:Group>
			</Groups>
		</dx:NavBar>
		<p><asp:Label id="Label1" runat="server" EnableViewState="false" /></p>
	</form>
</body>
</html>
