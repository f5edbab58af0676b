/*
 * Keeps the logged-in account and this session's identifier in static fields that any code in the
 * process can read. GetIP asks the service at the configured IPUrl for the client's IP and its
 * location, which come back as JSON with ip and address properties.
 */
using System;
using System.Configuration;
using System.Net.Http;
using System.Text.Json;
using JDCollectModel;

namespace JDCollectBBL
{
    /// <summary>
    /// 当前登录用户
    /// </summary>
    public static class LoginUser
    {
        #region 登录信息
        /// <summary>
        /// 当前登录的账户
        /// </summary>
        public static Account mLoginUser;
        /// <summary>
        /// 本次登录的标识
        /// </summary>
        public static string Guid;
        #endregion

        #region 获取ip
        /// <summary>
        /// 向配置 IPUrl 的查询服务获取当前ip和ip所在地址
        /// </summary>
        /// <param name="strIP">ip</param>
        /// <param name="strAddress">ip地址</param>
        public static void GetIP(out string strIP, out string strAddress)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // Result blocks until the reply arrives, and a failed request surfaces wrapped
                    // in an AggregateException.
                    string json = client.GetStringAsync(ConfigurationManager.AppSettings["IPUrl"]).Result;
                    using (JsonDocument doc = JsonDocument.Parse(json))
                    {
                        // A reply without an ip or address property throws KeyNotFoundException
                        // here.
                        strIP = doc.RootElement.GetProperty("ip").GetString();
                        strAddress = doc.RootElement.GetProperty("address").GetString();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
