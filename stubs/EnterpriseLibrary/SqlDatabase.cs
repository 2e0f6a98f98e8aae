// Stand-in for Microsoft Enterprise Library's Data block: SqlDatabase over System.Data.SqlClient.
using System.Data.Common;
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString)
        {
        }

        protected override DbProviderFactory Factory
        {
            get { return SqlClientFactory.Instance; }
        }

        /// <summary>SQL Server parameter names start with '@'.</summary>
        protected override string BuildParameterName(string name)
        {
            return name.StartsWith("@") ? name : "@" + name;
        }
    }
}
