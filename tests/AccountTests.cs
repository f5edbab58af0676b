/*
 * Checks the account data-access class and the connection string helper, with each step getting
 * its own context from NewEF. That way a read after a write goes to the stored rows rather than to
 * entities a context already tracks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JDCollectBBL;
using JDCollectDAL;
using JDCollectModel;
using Xunit;

namespace JDCollectTests
{
    /// <summary>
    /// 连接字符串、服务器时间与 EfCliectDbAccount
    /// </summary>
    public class AccountTests : Db
    {
        private readonly EfCliectDbAccount dal = new EfCliectDbAccount();

        [Fact]
        public void GetConnDecryptsTheSettings()
        {
            // The expected value is plain text, so GetConn must return the setting already
            // decrypted, with |DataDirectory| left unexpanded.
            Assert.Equal("data source=|DataDirectory|JDData.db;initial catalog=JDData;persist security info=True;user id=jduser;password=jdpassword;MultipleActiveResultSets=True;App=EntityFramework", DecConnect.GetConn());
        }

        [Fact]
        public void ServerTimeComesFromTheDatabaseAndNeedsAnAccountRow()
        {
            // On an empty Account table GetCurDateTime throws, so reading the time needs at least
            // one account row; once a row exists, the time must lie within a minute of local now.
            Assert.Throws<ArgumentOutOfRangeException>(() => dal.GetCurDateTime(NewEF()));
            AddAccount("a", 1);
            Assert.InRange(new EfCliectMethod().GetCurTime(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void GetFindsByIdThenByName()
        {
            Account a = AddAccount("a", 1);
            AddAccount("b", 1);
            JDDataEntities EF = NewEF();
            // A matching id wins over the name, so a.id with "b" still gives "a". Id -1 falls back
            // to the name, an unknown id gives null, and no arguments give an empty Account rather
            // than null.
            Assert.Equal("a", dal.Get(EF, a.id).accountname);
            Assert.Equal("a", dal.Get(EF, a.id, "b").accountname);
            Assert.Equal("b", dal.Get(EF, -1, "b").accountname);
            Assert.Null(dal.Get(EF, 999));
            Account empty = dal.Get(EF);
            Assert.Equal(0, empty.id);
            Assert.Null(empty.accountname);
        }

        [Fact]
        public void ConditionCountPagesAndSql()
        {
            Assert.Equal(5, dal.InsertRange(NewEF(), Enumerable.Range(1, 5).Select(i => new Account { accountname = "n" + i, pwd = "pw", endtime = DateTime.Now }).ToList()));
            JDDataEntities EF = NewEF();
            // Four rows match, but the second argument caps the result at two.
            Assert.Equal(2, dal.GetByCondition(EF, p => p.accountname != "n1", 2).Count);
            Assert.Equal(4, dal.GetDataCount(EF, p => p.accountname != "n1"));
            // Pages are 1-based: page 1 of size 2 over n1..n5 sorted by name gives n1 and n2, and
            // page 3 holds only n5.
            Assert.Equal(new[] { "n1", "n2" }, dal.Search(EF, 1, 2, p => true, p => p.accountname).Select(p => p.accountname));
            Assert.Equal(new[] { "n5" }, dal.Search(EF, 3, 2, p => true, p => p.accountname).Select(p => p.accountname));
            Assert.Equal("n4", dal.QuerySql(EF, "select * from [Account] where accountname = @p0", "n4").Single().accountname);
        }

        [Fact]
        public void EditWritesTheAccount()
        {
            Account a = AddAccount("a", 1);
            a.pwd = "new";
            Assert.Equal(1, dal.Edit(NewEF(), a));
            Assert.Equal("new", dal.Get(NewEF(), a.id).pwd);
        }

        [Fact]
        public void DeleteByIdAndByCondition()
        {
            Account a = AddAccount("a", 1);
            AddAccount("b", 1);
            AddAccount("c", 1);
            Assert.Equal(1, dal.DelById(NewEF(), a.id));
            // After the delete by id two rows remain, and both match the condition, so the table
            // ends empty.
            Assert.Equal(2, dal.DelByCondition(NewEF(), p => p.accountname != "x"));
            Assert.Equal(0, dal.GetDataCount(NewEF(), p => true));
        }

        [Fact]
        public void ExecuteSqlTakesParameters()
        {
            Account a = AddAccount("a", 1);
            // The quote in x'y is stored intact because the value is bound as @p0.
            Assert.Equal(1, dal.ExecuteSql(NewEF(), "update [Account] set pwd = @p0 where id = @p1", "x'y", a.id));
            Assert.Equal("x'y", dal.Get(NewEF(), a.id).pwd);
        }
    }
}
