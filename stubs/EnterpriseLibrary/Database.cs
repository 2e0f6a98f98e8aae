// Stand-in for Microsoft Enterprise Library's Data block (Database, SqlDatabase, DataReaderWrapper):
// only the members this project calls, doing the real ADO.NET work through System.Data.SqlClient.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        /// <summary>
        /// This stub stores whatever connection string it is given, including null or empty,
        /// whereas Enterprise Library's Database constructor throws an ArgumentException when the
        /// connection string is null or empty.
        /// </summary>
        protected Database(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }

        /// <summary>Makes the provider's connections, commands and data adapters.</summary>
        protected abstract DbProviderFactory Factory { get; }

        protected virtual string BuildParameterName(string name)
        {
            return name;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            DbCommand command = Factory.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = storedProcedureName;
            return command;
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = BuildParameterName(name);
            parameter.DbType = dbType;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            using (Open(command))
            using (DbDataAdapter adapter = Factory.CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                adapter.Fill(dataSet);
            }
            return dataSet;
        }

        public DataTable ExecuteDataTable(DbCommand command)
        {
            DataSet dataSet = ExecuteDataSet(command);
            return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null;
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(DbCommand command)
        {
            using (Open(command))
            {
                return command.ExecuteScalar();
            }
        }

        /// <summary>The connection closes when the returned reader is closed.</summary>
        public DataReaderWrapper ExecuteReader(DbCommand command)
        {
            DbConnection connection = Open(command);
            try
            {
                return new DataReaderWrapper(command.ExecuteReader(CommandBehavior.CloseConnection));
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        private DbConnection Open(DbCommand command)
        {
            DbConnection connection = Factory.CreateConnection();
            connection.ConnectionString = ConnectionString;
            connection.Open();
            command.Connection = connection;
            return connection;
        }
    }
}
