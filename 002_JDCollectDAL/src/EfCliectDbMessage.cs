/*
 * Fetches one Message with a positive id from the caller's context, or null when there is none.
 */
using JDCollectModel;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace JDCollectDAL
{
    public class EfCliectDbMessage
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public EfCliectDbMessage()
        {
        }

        #region 查询条件
        /// <summary>
        /// 查询消息信息
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <returns>查询结果</returns>
        public Message Get(JDDataEntities EF)
        {
            try
            {
                // Without an ordering, the database decides which matching row comes first.
                return EF.Message.Where(p => p.id > 0).FirstOrDefault();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
