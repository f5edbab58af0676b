namespace JDCollectModel
{
    /// <summary>
    /// 卡类信息
    /// </summary>
    public class Card
    {
        public int id { get; set; }
        /// <summary>
        /// 卡类型
        /// </summary>
        public string cardtype { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal price { get; set; }
    }
}
