// IP 查询服务的替身：登录时由外部服务告知客户端的 ip 及所在地址。
// 本替身以 HttpListener 应答 {"ip":"…","address":"…"}：ip 为监听端看到的来访地址；
// 地址需要地理 IP 库，此处没有，故回环与内网地址答“局域网”，其余答“未知”。
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Stubs
{
    /// <summary>
    /// IP 查询服务替身
    /// </summary>
    public static class IpLookupStandIn
    {
        /// <summary>
        /// 在 url 上开始应答
        /// </summary>
        public static void Start(string url)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    IPAddress ip = context.Request.RemoteEndPoint.Address;
                    byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new { ip = ip.ToString(), address = IsLocal(ip) ? "局域网" : "未知" }));
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// 回环与内网地址
        /// </summary>
        private static bool IsLocal(IPAddress ip)
        {
            if (ip.IsIPv4MappedToIPv6)
                ip = ip.MapToIPv4();
            if (IPAddress.IsLoopback(ip) || ip.IsIPv6LinkLocal || ip.IsIPv6SiteLocal || ip.IsIPv6UniqueLocal)
                return true;
            if (ip.AddressFamily != AddressFamily.InterNetwork)
                return false;
            byte[] b = ip.GetAddressBytes();
            return b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] <= 31) || (b[0] == 192 && b[1] == 168) || (b[0] == 169 && b[1] == 254);
        }
    }
}
