/*
 * Reads Card rows from a caller-supplied context and returns at most iAmount rows that match a
 * filter. It keeps no state and rethrows any failure.
 */
using JDCollectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace JDCollectDAL
{
    public class EfCliectDbCard
    {
        #region 构造函数　　EfCliectDbCard()
        public EfCliectDbCard()
        {
        }
        #endregion

        #region 根据条件查询
        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="LambdaWhere">查询条件</param>
        /// <param name="iAmount">数量</param>
        /// <returns>查询结果</returns>
        public List<Card> GetByCondition(JDDataEntities EF, Expression<Func<Card, bool>> LambdaWhere, int iAmount)
        {
            try
            {
                // Without an ordering, the database decides which matching rows fill the limit.
                return EF.Card.Where(LambdaWhere).Take(iAmount).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
