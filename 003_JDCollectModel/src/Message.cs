namespace JDCollectModel
{
    /// <summary>
    /// 消息信息
    /// </summary>
    public class Message
    {
        public int id { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string msg { get; set; }
    }
}
