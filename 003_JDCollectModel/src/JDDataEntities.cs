/*
 * An Entity Framework 6 context over the Account, Card and Message tables, where each DbSet maps
 * to a table named exactly like its entity.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace JDCollectModel
{
    /// <summary>
    /// 数据库上下文，连接字符串取自配置中的 JDDataEntities
    /// </summary>
    public class JDDataEntities : DbContext
    {
        #region 构造函数
        /// <summary>
        /// With the name= form, EF requires a JDDataEntities entry in the config file and throws if
        /// it is missing, instead of choosing a database by convention.
        /// </summary>
        public JDDataEntities()
            : base("name=JDDataEntities")
        {
        }
        #endregion

        #region 模型
        /// <summary>
        /// 表名与实体名相同（Account，而非 Accounts）
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
        #endregion

        #region 数据表
        /// <summary>
        /// 账户
        /// </summary>
        public virtual DbSet<Account> Account { get; set; }
        /// <summary>
        /// 卡类
        /// </summary>
        public virtual DbSet<Card> Card { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public virtual DbSet<Message> Message { get; set; }
        #endregion
    }
}
