/*
 * Logs in with the name and password given as the first two arguments, then prints the account's
 * IP and address, the cards and the message, and logs out. A refused login prints its error
 * instead.
 */
using System;
using JDCollectBBL;

namespace Example
{
    /// <summary>
    /// 示例：dotnet run --project example -- 帐号 密码
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            EfCliectMethod method = new EfCliectMethod();
            string strErrorMsg;
            if (method.Login(args[0], args[1], out strErrorMsg))
            {
                Console.WriteLine("ip：" + LoginUser.mLoginUser.ip + "，地址：" + LoginUser.mLoginUser.address);
                Console.WriteLine("卡类：" + method.GetCard());
                Console.WriteLine("消息：" + method.GetMsg());
                method.Logout();
            }
            else
                Console.WriteLine(strErrorMsg);
        }
    }
}
