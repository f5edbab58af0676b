/*
 * Wraps Entity Framework access to the Account set of a caller-supplied JDDataEntities context. It
 * covers lookups by id or name, filtered, counted and paged queries, inserts, deletes, full-row
 * updates, and raw SQL. The class keeps no state of its own, and every method works only on the
 * context it is given without disposing it, so the caller owns the context's lifetime. Changes
 * made through the change tracker are saved inside each write method by calling SaveChanges.
 */
using JDCollectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace JDCollectDAL
{
    /// <summary>
    /// 账户信息表
    /// </summary>
    public class EfCliectDbAccount
    {
        #region  构造函数
        public EfCliectDbAccount()
        {
        }
        #endregion

        #region 查询条件
        /// <summary>
        /// 查询账户信息
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="iId">id</param>
        /// <param name="strName">名称</param>
        /// <returns>查询结果</returns>
        public Account Get(JDDataEntities EF, int iId = -1, string strName = "")
        {
            // With neither an id nor a name, an empty new Account is returned rather than null.
            // strName must not be null, because its Length is read here.
            if(iId == -1 && strName.Length == 0)
            {
                return new Account();
            }

            try
            {
                // An id of zero or more takes priority over the name, so Get(EF, 5, strName) only
                // looks up id 5. If no row matches, FirstOrDefault returns null.
                if(iId >= 0)
                {
                    return EF.Account.Where(p => p.id == iId).FirstOrDefault();
                }

                if(strName.Length > 0)
                {
                    return EF.Account.Where(p=> p.accountname == strName).FirstOrDefault();
                }

                // This is reached for a negative id other than -1 with an empty name, such as
                // Get(EF, -2).
                return new Account();
            }
            catch (Exception ex)
            {
                // Every catch block in this class only rethrows, so all failures reach the caller
                // unhandled.
                throw ex;
            }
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
        public List<Account> GetByCondition(JDDataEntities EF, Expression<Func<Account, bool>> LambdaWhere, int iAmount)
        {
            try
            {
                // Both the filter and the limit run as SQL. Because there is no ordering, when
                // more than iAmount rows match, the database decides which ones are returned.
                return EF.Account.Where(LambdaWhere).Take(iAmount).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 获取数量
        /// <summary>
        /// 获取数量
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="LambdaWhere">查询条件</param>
        /// <returns>查询总数</returns>
        public int GetDataCount(JDDataEntities EF, Expression<Func<Account, bool>> LambdaWhere)
        {
            try
            {
                // The count runs on the server as a SQL COUNT, so no rows are loaded into memory.
                return EF.Account.Count(LambdaWhere);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 分页查询
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="iPageIndex">分页索引</param>
        /// <param name="iPageSize">分页大小</param>
        /// <param name="LambdaWhere">查询条件</param>
        /// <param name="OrderWhere">排序条件</param>
        /// <returns>查询结果</returns>
        public List<Account> Search<T>(JDDataEntities EF, int iPageIndex, int iPageSize, Expression<Func<Account, bool>> LambdaWhere, Expression<Func<Account, T>> OrderWhere)
        {
            try
            {
                // Page numbers start at 1: page 3 with size 20 skips 40 rows and returns rows 41
                // to 60. OrderBy must come before Skip, because LINQ to Entities can only page an
                // ordered query.
                return EF.Account
                     .Where(LambdaWhere)
                     .OrderBy(OrderWhere)
                     .Skip((iPageIndex - 1) * iPageSize)
                     .Take(iPageSize).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 添加
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="Account">载体实例</param>
        /// <returns>是否添加成功</returns>
        public int Insert(JDDataEntities EF, Account Account)
        {
            try
            {
                EF.Account.Add(Account);
                // Returns the number of entries SaveChanges wrote, which is 1 for a single account
                // with no new related objects.
                return EF.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 添加多条
        /// <summary>
        /// 添加多条
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="listAccount">载体实例列表</param>
        /// <returns>是否添加成功</returns>
        public int InsertRange(JDDataEntities EF, List<Account> listAccount)
        {
            try
            {
                EF.Account.AddRange(listAccount);
                // All accounts are saved in one SaveChanges call. An empty list saves nothing and
                // returns 0.
                return EF.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 根据id删除
        /// <summary>
        /// 根据id删除
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="iId">账户id</param>
        /// <returns>是否操作成功</returns>

        public int DelById(JDDataEntities EF, int iId)
        {
            try
            {
                // A stub holding only the key is attached and then removed, so the row is deleted
                // without being loaded first. The context must not already track an Account with
                // this id, or Attach throws. If no row has this id, SaveChanges throws a
                // concurrency exception, because it expects exactly one row to be affected.
                var model = new Account() { id = iId };
                EF.Account.Attach(model);
                EF.Account.Remove(model);
                return EF.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 根据条件删除
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="LambdaWhere">查询条件</param>
        /// <returns>返回删除结果</returns>
        public int DelByCondition(JDDataEntities EF, Expression<Func<Account, bool>> LambdaWhere)
        {
            try
            {
                // Matching rows are first loaded into memory, then each is marked deleted, and all
                // deletions go out in one SaveChanges call. If nothing matches, the method returns
                // 0.
                var result = EF.Account.Where(LambdaWhere).ToList();
                result.ForEach(p =>
                {
                    EF.Account.Remove(p);
                });

                return EF.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 根据id修改
        /// <summary>
        /// 根据id修改
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="Account">账户数据</param>
        /// <returns>是否修改成功</returns>
        public int Edit(JDDataEntities EF, Account Account)
        {
            try
            {
                // Setting the state to Modified attaches a detached object and marks every
                // property as changed. Every column is therefore overwritten from the passed
                // object, including values left at their defaults, and the key selects which row
                // is updated.
                EF.Entry(Account).State = System.Data.Entity.EntityState.Modified;
                return EF.SaveChanges();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 获取当前时间
        /// <summary>
        /// 获取当前时间
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <returns>当前时间</returns>
        public DateTime GetCurDateTime(JDDataEntities EF)
        {
            try
            {
                // GETDATE() reads the database server's clock, not the local one. The query needs
                // at least one Account row: on an empty table the list is empty and result[0]
                // throws.
                var result = EF.Database.SqlQuery<DateTime>("select top 1 GETDATE() from [Account]").Take(1).ToList();
                return result[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 执行SQL
        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="strCmdTxt">SQL语句</param>
        /// <param name="ps">参数列表</param>
        /// <returns>影响行数</returns>
        public int ExecuteSql(JDDataEntities EF, string strCmdTxt, params object[] ps)
        {
            try
            {
                // Placeholders such as {0} in strCmdTxt are bound to ps as parameters. The return
                // value is the number of rows the command affected.
                return EF.Database.ExecuteSqlCommand(strCmdTxt, ps);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 执行查询SQL
        /// <summary>
        /// 执行查询SQL
        /// </summary>
        /// <param name="EF">上下文实例</param>
        /// <param name="strCmdTxt">SQL语句</param>
        /// <param name="ps">参数列表</param>
        /// <returns>查询结果</returns>
        public List<Account> QuerySql(JDDataEntities EF, string strCmdTxt, params object[] ps)
        {
            try
            {
                // Result columns map to Account properties by name. The context does not track
                // these objects, so changes to them are saved only by passing them to Edit.
                return EF.Database.SqlQuery<Account>(strCmdTxt, ps).ToList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
