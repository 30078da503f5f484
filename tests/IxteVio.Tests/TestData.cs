using System;
using System.IO;
using MySqlConnector;
using Xunit;

namespace IxteVio.Tests
{
	/// <summary>
	/// Once per run: an empty data folder (made here as the installer would; Mono cannot do the
	/// program's GetAccessControl) and an empty test database, so the first Configure builds the
	/// schema.
	/// </summary>
	public static class TestData
	{
		public const string ProductPath = "/tmp/IxteVio.Tests";
		private static readonly Lazy<bool> prepared = new Lazy<bool>(Prepare);

		public static void EnsurePrepared()
		{
			_ = prepared.Value;
		}

		private static bool Prepare()
		{
			Properties.Settings.Default["DataPath"] = ProductPath;
			if (Directory.Exists(ProductPath)) Directory.Delete(ProductPath, true);
			Version v = typeof(Data.Database).Assembly.GetName().Version;
			Directory.CreateDirectory(Path.Combine(ProductPath, v.Major + "." + v.Minor));
			Directory.CreateDirectory(Path.Combine(ProductPath, "Pictures"));
			Directory.CreateDirectory(Path.Combine(ProductPath, "Temp"));

			string cs = new NHibernate.Cfg.Configuration().Properties["connection.connection_string"];
			string db = new MySqlConnectionStringBuilder(cs).Database;
			using (var connection = new MySqlConnection(cs))
			{
				connection.Open();
				using (var command = connection.CreateCommand())
				{
					command.CommandText = $"drop database `{db}`; create database `{db}` character set utf8mb4";
					command.ExecuteNonQuery();
				}
			}
			return true;
		}
	}

	public class DbFixture
	{
		public DbFixture()
		{
			TestData.EnsurePrepared();
		}
	}

	[CollectionDefinition("db")]
	public class DbCollection : ICollectionFixture<DbFixture>
	{
	}
}
