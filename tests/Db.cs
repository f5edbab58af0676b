/*
 * Base class for database tests: xUnit creates a new instance per test, so the constructor runs
 * before each one. Parallel runs are turned off because every test uses the same single file.
 */
using System;
using System.IO;
using JDCollectBBL;
using JDCollectDAL;
using JDCollectModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JDCollectTests
{
    /// <summary>
    /// 每个测试从新的数据库文件开始；上下文的连接字符串取 DecConnect.GetConn()，与 EfCliectMethod 相同
    /// </summary>
    public abstract class Db
    {
        protected Db()
        {
            // File.Delete does nothing when the file is absent, so the first test needs no file.
            File.Delete(Path.Combine(AppContext.BaseDirectory, "JDData.db"));
        }

        protected static JDDataEntities NewEF()
        {
            JDDataEntities EF = new JDDataEntities();
            EF.Database.Connection.ConnectionString = DecConnect.GetConn();
            return EF;
        }

        protected static Account AddAccount(string strName, int iDays, bool bStop = false)
        {
            // endtime is now plus iDays, so a negative iDays makes an account that has already
            // expired.
            Account account = new Account { accountname = strName, pwd = "pw", type = "正式版", endtime = DateTime.Now.AddDays(iDays), stop = bStop };
            Assert.Equal(1, new EfCliectDbAccount().Insert(NewEF(), account));
            return account;
        }
    }
}
