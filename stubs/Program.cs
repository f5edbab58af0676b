// IP 查询服务替身的启动程序：dotnet run --project stubs，在 http://127.0.0.1:8051/ 应答，直到停止。
using System;
using System.Threading;

namespace Stubs
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:8051/";
            IpLookupStandIn.Start(url);
            Console.WriteLine("IP 查询服务替身：" + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
