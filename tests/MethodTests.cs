using System;
using System.Configuration;
using JDCollectBBL;
using JDCollectDAL;
using JDCollectModel;
using Stubs;
using Xunit;

namespace JDCollectTests
{
    /// <summary>
    /// EfCliectMethod 的各项工作，IP 查询服务替身在本进程内应答
    /// </summary>
    public class MethodTests : Db
    {
        static MethodTests()
        {
            // A static constructor runs once for this class, so the listener is started a single
            // time and shared by all its tests.
            IpLookupStandIn.Start(ConfigurationManager.AppSettings["IPUrl"]);
        }

        private static Account Stored(string strName)
        {
            // Id -1 makes Get look the account up by name.
            return new EfCliectDbAccount().Get(NewEF(), -1, strName);
        }

        [Fact]
        public void LoginRecordsTheSession()
        {
            Account a = AddAccount("a", 1);
            string strErrorMsg;
            Assert.True(new EfCliectMethod().Login("a", "pw", out strErrorMsg));
            Account stored = Stored("a");
            Assert.Equal("在线", stored.state);
            Assert.Equal(stored.logintime.Value.Ticks, stored.Ticks);
            Assert.Equal(LoginUser.Guid, stored.GUID);
            Assert.Equal("127.0.0.1", stored.ip);
            Assert.Equal("局域网", stored.address);
            Assert.Equal(a.id, LoginUser.mLoginUser.id);
            Assert.Equal(stored.GUID, new EfCliectMethod().GetGuid("a"));
        }

        [Fact]
        public void LoginRefusals()
        {
            AddAccount("a", 1);
            AddAccount("stopped", 1, true);
            AddAccount("expired", -1);
            EfCliectMethod method = new EfCliectMethod();
            string strErrorMsg;
            // Each refusal returns false with its own message. An expired login also changes type
            // to 过期, and the failed password attempt leaves state null.
            Assert.False(method.Login("nobody", "pw", out strErrorMsg));
            Assert.Equal("帐号不存在", strErrorMsg);
            Assert.False(method.Login("a", "x", out strErrorMsg));
            Assert.Equal("密码不正确", strErrorMsg);
            Assert.False(method.Login("stopped", "pw", out strErrorMsg));
            Assert.Equal("此帐号禁止登陆", strErrorMsg);
            Assert.False(method.Login("expired", "pw", out strErrorMsg));
            Assert.Equal("此帐号已过期，请续费", strErrorMsg);
            Assert.Equal("过期", Stored("expired").type);
            Assert.Null(Stored("a").state);
        }

        [Fact]
        public void LogoutMarksTheAccountOffline()
        {
            AddAccount("a", 1);
            EfCliectMethod method = new EfCliectMethod();
            string strErrorMsg;
            // Logout takes no argument, so the login has to go through the same method object
            // first.
            method.Login("a", "pw", out strErrorMsg);
            method.Logout();
            Account stored = Stored("a");
            Assert.Equal("离线", stored.state);
            Assert.NotNull(stored.logouttime);
        }

        [Fact]
        public void ChangePwdNeedsTheOldPassword()
        {
            AddAccount("a", 1);
            // A wrong old password returns false and leaves pw stored.
            Assert.False(new EfCliectMethod().ChangePwd("a", "x", "new"));
            Assert.Equal("pw", Stored("a").pwd);
            Assert.True(new EfCliectMethod().ChangePwd("a", "pw", "new"));
            Assert.Equal("new", Stored("a").pwd);
        }

        [Fact]
        public void CardsAndMessage()
        {
            // With no Message row, GetMsg gives null rather than throwing.
            Assert.Null(new EfCliectMethod().GetMsg());
            JDDataEntities EF = NewEF();
            EF.Card.Add(new Card { cardtype = "月卡", price = 30m });
            EF.Card.Add(new Card { cardtype = "年卡", price = 300.5m });
            EF.Message.Add(new Message { msg = "欢迎" });
            EF.SaveChanges();
            EfCliectMethod method = new EfCliectMethod();
            // Each card is written as type:price followed by a space, trailing space included, so
            // 30m shows as 30 and 300.5m as 300.5.
            Assert.Equal("月卡:30 年卡:300.5 ", method.GetCard());
            Assert.Equal("欢迎", method.GetMsg());
        }

        [Fact]
        public void WriteTickStoresTheServerTime()
        {
            AddAccount("a", 1);
            new EfCliectMethod().WriteTick("a");
            Assert.InRange(Stored("a").Ticks.Value, DateTime.Now.AddMinutes(-1).Ticks, DateTime.Now.AddMinutes(1).Ticks);
        }

        [Fact]
        public void CheckEndDateMarksExpiredAccounts()
        {
            AddAccount("a", 1);
            AddAccount("expired", -1);
            EfCliectMethod method = new EfCliectMethod();
            // CheckEndDate is true only for the account past its end time, and it changes that
            // row's type to 过期.
            Assert.False(method.CheckEndDate("a"));
            Assert.True(method.CheckEndDate("expired"));
            Assert.Equal("正式版", Stored("a").type);
            Assert.Equal("过期", Stored("expired").type);
        }

        [Fact]
        public void IsOffLineWhenStopped()
        {
            AddAccount("a", 1);
            AddAccount("stopped", 1, true);
            // The stop flag alone decides the result here, since both accounts are otherwise
            // current.
            Assert.False(new EfCliectMethod().IsOffLine("a"));
            Assert.True(new EfCliectMethod().IsOffLine("stopped"));
        }
    }
}
