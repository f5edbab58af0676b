// SQL Server 的替身：此机无法运行 SQL Server，数据库改为 SQLite 文件，由 System.Data.SQLite 完成实际工作。
// 本类登记 SQLite 的 EF6 提供程序，并以一个拦截器把 SQL Server 特有的部分转为 SQLite 可用的形式。
using System;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.IO;
using System.Text.RegularExpressions;

namespace Stubs
{
    /// <summary>
    /// SQL Server 替身的配置，由 App.config 的 codeConfigurationType 载入
    /// </summary>
    public class SqlServerStandIn : DbConfiguration
    {
        public SqlServerStandIn()
        {
            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderServices("System.Data.SQLite", (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices)));
            AddInterceptor(new SqlServerInterceptor());
        }
    }

    /// <summary>
    /// 把 SQL Server 的连接字符串与 T-SQL 转为 SQLite 的形式
    /// </summary>
    public class SqlServerInterceptor : IDbCommandInterceptor, IDbConnectionInterceptor
    {
        #region 连接
        /// <summary>
        /// SQLite 文件没有登录，带 password 键的连接字符串无法打开，故去掉它
        /// </summary>
        public void Opening(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {
            // Unlike SQL Server, this strips the password key before opening while user id stays:
            // "…user id=jduser;password=jdpassword;MultipleActiveResultSets=True…" becomes "…user
            // id=jduser;MultipleActiveResultSets=True…".
            connection.ConnectionString = Regex.Replace(connection.ConnectionString, "password=[^;]*;?", "", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 打开后建立 JDData.sql 中尚不存在的表
        /// </summary>
        public void Opened(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {
            if (connection.State != ConnectionState.Open)
                return;
            using (DbCommand cmd = connection.CreateCommand())
            {
                // Unlike SQL Server, every opened connection runs the whole JDData.sql script
                // before any command, and a missing file throws here.
                cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "JDData.sql"));
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region 命令
        /// <summary>
        /// select top N … 改为 select … limit N，GETDATE() 改为本地当前时间
        /// </summary>
        public void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            // Unlike SQL Server, GETDATE() is rewritten only in reader commands and only in this
            // exact casing, because the non-query and scalar hooks are empty.
            string sql = command.CommandText.Replace("GETDATE()", "datetime('now', 'localtime')");
            // Only a leading top is rewritten: "select top 2 * from Account" becomes "select *
            // from Account limit 2", while a top inside a subquery is left as it is.
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "select " + sql.Substring(top.Length) + " limit " + top.Groups[1].Value;
            command.CommandText = sql;
        }
        #endregion

        #region 其余不处理
        public void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) { }
        public void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) { }
        public void NonQueryExecuted(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) { }
        public void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) { }
        public void ScalarExecuted(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) { }
        public void BeganTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
        public void BeginningTransaction(DbConnection connection, BeginTransactionInterceptionContext interceptionContext) { }
        public void Closed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void Closing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void ConnectionStringGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ConnectionStringGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ConnectionStringSetting(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
        public void ConnectionStringSet(DbConnection connection, DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
        public void ConnectionTimeoutGetting(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
        public void ConnectionTimeoutGot(DbConnection connection, DbConnectionInterceptionContext<int> interceptionContext) { }
        public void DatabaseGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DatabaseGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DataSourceGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DataSourceGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void Disposing(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void Disposed(DbConnection connection, DbConnectionInterceptionContext interceptionContext) { }
        public void EnlistingTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
        public void EnlistedTransaction(DbConnection connection, EnlistTransactionInterceptionContext interceptionContext) { }
        public void ServerVersionGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ServerVersionGot(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext) { }
        public void StateGetting(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext) { }
        public void StateGot(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext) { }
        #endregion
    }
}
