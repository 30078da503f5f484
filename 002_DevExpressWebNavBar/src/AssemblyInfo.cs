using System.Reflection;
using System.Web.UI;

[assembly: AssemblyVersion("6.1.0.0")]
[assembly: WebResource("DevExpress.Web.NavBar.images.1x1.gif", "image/gif")]
[assembly: WebResource("DevExpress.Web.NavBar.images.leftExpanded.gif", "image/gif")]
[assembly: WebResource("DevExpress.Web.NavBar.images.leftCollapsed.gif", "image/gif")]
[assembly: WebResource("DevExpress.Web.NavBar.images.rightExpanded.gif", "image/gif")]
[assembly: WebResource("DevExpress.Web.NavBar.images.rightCollapsed.gif", "image/gif")]
[assembly: WebResource("DevExpress.Web.NavBar.scripts.NavBar.css", "text/css")]
[assembly: WebResource("DevExpress.Web.NavBar.scripts.CorLib.js", "text/javascript")]
[assembly: WebResource("DevExpress.Web.NavBar.scripts.NavBar.js", "text/javascript")]
