using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("IxteVio")]
[assembly: AssemblyProduct("IxteVio")]
// The data folder is named after Major.Minor; 1.1 to 1.3 are the earlier versions whose data
// Database.CheckDataBaseExists looks for.
[assembly: AssemblyVersion("1.4.0.0")]
[assembly: AssemblyFileVersion("1.4.0.0")]
[assembly: InternalsVisibleTo("IxteVio.Tests")]
// log4net reads the log4net section of the configuration file on first use. The program's own
// repository is made, and so configured, when it first logs; the default one may already have been
// made unconfigured by NHibernate.
[assembly: log4net.Config.Repository("IxteVio")]
[assembly: log4net.Config.XmlConfigurator(Watch = false)]
