using System;

namespace JDCollectModel
{
    /// <summary>
    /// 账户信息
    /// </summary>
    public class Account
    {
        public int id { get; set; }
        /// <summary>
        /// 帐号
        /// </summary>
        public string accountname { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string pwd { get; set; }
        /// <summary>
        /// 状态：在线、离线
        /// </summary>
        public string state { get; set; }
        /// <summary>
        /// 登录标识
        /// </summary>
        public string GUID { get; set; }
        /// <summary>
        /// 类型：正式版、过期
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 登录ip
        /// </summary>
        public string ip { get; set; }
        /// <summary>
        /// 登录ip所在地址
        /// </summary>
        public string address { get; set; }
        /// <summary>
        /// 到期时间
        /// </summary>
        public DateTime endtime { get; set; }
        /// <summary>
        /// 是否禁止登陆
        /// </summary>
        public bool? stop { get; set; }
        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime? logintime { get; set; }
        /// <summary>
        /// 退出时间
        /// </summary>
        public DateTime? logouttime { get; set; }
        /// <summary>
        /// 心跳时间
        /// </summary>
        public long? Ticks { get; set; }
    }
}
