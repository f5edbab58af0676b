/*
 * Provides client account and session operations over a single entity context whose connection
 * string is replaced with the decrypted one when an instance is constructed. Every method looks
 * the account up by name with EfCliectDbAccount.Get(EF, -1, name), takes the current time from
 * GetCurTime, which reads it through the data access layer on EF, and saves changes with Edit.
 * Login, ChangePwd, CheckEndDate and IsOffLine store the account in the shared static
 * LoginUser.mLoginUser, and Logout works on that cached object, so it has an effect only after one
 * of them has set it. Exceptions from data access are rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JDCollectDAL;
using JDCollectModel;
using System.Diagnostics;
using System.Linq.Expressions;

namespace JDCollectBBL
{
    public class EfCliectMethod
    {
        /// <summary>
        /// One context per instance, shared by every method, so entities loaded by one call stay
        /// tracked for later Edit calls.
        /// </summary>
        private JDDataEntities EF = new JDCollectModel.JDDataEntities();
        #region 构造函数
        public EfCliectMethod()
        {
            // Runs before any query, so every call on this instance uses the decrypted connection.
            EF.Database.Connection.ConnectionString = DecConnect.GetConn();  // 解密
        }
        #endregion

        public DateTime GetCurTime()
        {
            DateTime dt;
            try
            {
                dt = new EfCliectDbAccount().GetCurDateTime(EF);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return dt;
        }
        /// <summary>
        /// Checks run in this order: account exists, password matches, account is not expired,
        /// account is not stopped. An expired account that is also stopped therefore gets the
        /// expiry message, not the stop message.
        /// </summary>
        public bool Login(string strName, string strPw, out string strErrorMsg)
        {
            strErrorMsg = string.Empty;
            try
            {
                Account account = new EfCliectDbAccount().Get(EF, -1, strName);
                if (account != null && account.id > 0)
                {
                    if (account.pwd.Equals(strPw))
                    {
                        DateTime time = GetCurTime();
                        // Compare < 0 means strictly before endtime, so a login exactly at endtime
                        // is treated as expired.
                        if (DateTime.Compare(time, account.endtime) < 0)
                        {
                            if (account.stop == true)
                            {
                                strErrorMsg = "此帐号禁止登陆";
                                return false;
                            }
                            account.logintime = time;
                            account.state = "在线";
                            // The same new GUID goes to the account row and to LoginUser.Guid, so
                            // the two match right after login.
                            account.GUID = LoginUser.Guid =Guid.NewGuid().ToString();
                            // Ticks holds the last activity time as DateTime ticks and is
                            // refreshed later by WriteTick.
                            account.Ticks = time.Ticks;
                            string strIP;//当前IP
                            string strAddress;//IP所在地址
                            LoginUser.GetIP(out strIP, out strAddress);//获取当前ip,和ip地址
                            account.ip = strIP;
                            account.address = strAddress;
                            new EfCliectDbAccount().Edit(EF, account);
                            LoginUser.mLoginUser = account;
                            return true;
                        }
                        else
                        {
                            strErrorMsg = "此帐号已过期，请续费";
                            // Only accounts whose type is "正式版" are rewritten to "过期"; other types
                            // keep their type and are only refused.
                            if (account.type.Equals("正式版"))
                            {
                                account.type = "过期";
                                new EfCliectDbAccount().Edit(EF, account);
                            }
                            return false;
                        }
                    }
                    else
                    {
                        strErrorMsg = "密码不正确";
                        return false;
                    }
                }
                else
                {
                    strErrorMsg = "帐号不存在";
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void Logout()
        {
            // Does nothing when no login is cached; otherwise it marks the cached object offline
            // with the current time.
            if (LoginUser.mLoginUser != null)
            {
                try
                {
                    DateTime time = GetCurTime();
                    LoginUser.mLoginUser.logouttime = time;
                    LoginUser.mLoginUser.state = "离线";
                    new EfCliectDbAccount().Edit(EF, LoginUser.mLoginUser);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Returns false when the account is missing, the old password differs, or Edit reports no
        /// affected rows; the cached login user is replaced only on success.
        /// </summary>
        public bool ChangePwd(string strName, string strPwd, string strNewPwd)
        {
            try
            {
                Account account = new EfCliectDbAccount().Get(EF, -1, strName);
                if (account != null && account.id > 0)
                {
                    if (account.pwd.Equals(strPwd))
                    {
                        account.pwd = strNewPwd;
                        if (new EfCliectDbAccount().Edit(EF, account) > 0)
                        {
                            LoginUser.mLoginUser = account;
                            return true;
                        }
                        else
                            return false;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string GetCard()
        {
            StringBuilder strCards=new StringBuilder ();
            List<Card> lstCards;
            try
            {
                // Reads at most 1000 cards with a positive id.
                lstCards = new EfCliectDbCard().GetByCondition(EF, p => p.id > 0, 1000);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            for (int i = 0; i < lstCards.Count; i++)
            {
                // Each card becomes "type:price " with a trailing space, e.g. two cards give "A:30
                // B:300 "; no cards give an empty string.
                strCards.Append(string.Format("{0}:{1} ",lstCards[i].cardtype, lstCards[i].price));
            }
            return strCards.ToString();
        }

        public string GetMsg()
        {
            try
            {
                // Returns null when no message row is found.
                return new EfCliectDbMessage().Get(EF)?.msg;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public string GetGuid(string strName)
        {
            try
            {
                Account acc = new EfCliectDbAccount().Get(EF, -1, strName);
                // Null when the name matches no account.
                return acc?.GUID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public  void WriteTick(string strName)
        {
            try
            {
                 
                Account account = new EfCliectDbAccount().Get(EF, -1, strName);
                // The time is read before the null check, so a lookup of a missing account still
                // queries the time.
                DateTime time = GetCurTime();
                if (account == null)
                {
                    Debug.WriteLine("写入Tick出错");
                    return;
                }
                account.Ticks = time.Ticks;
                // A failed write is only reported to debug output; the caller is not told.
                if (new EfCliectDbAccount().Edit(EF, account)<=0)
                   Debug.WriteLine("写入Tick出错");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool CheckEndDate(string strName)
        {
            try
            {
                Account account = new EfCliectDbAccount().Get(EF, -1, strName);
                DateTime time = GetCurTime();
                // Returns true only when the current time is strictly after endtime, and then
                // saves the type as "过期" and caches the account.
                if (DateTime.Compare(time, account.endtime) > 0)
                {
                    account.type = "过期";
                    new EfCliectDbAccount().Edit(EF, account);
                    LoginUser.mLoginUser = account;
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool IsOffLine(string strName)
        {
            try
            {
                Account account = new EfCliectDbAccount().Get(EF,-1,strName);
                // True only when stop is exactly true; a missing account or a null flag gives
                // false and leaves the cached login unchanged.
                if (account?.stop == true)
                {
                    LoginUser.mLoginUser = account;
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
