/*
 * Builds a working SQL Server connection string from the one configured for the entity context, in
 * which the data source, catalog, user id and password values are stored encrypted. GetConn pulls
 * each value out with Findstr, decrypts it as Base64 Rijndael ciphertext (ECB mode, zero padding)
 * under the shared static key g_DESKey, and then reassembles the plain values into a fixed-format
 * Entity Framework connection string.
 */
using System;
using System.Text;
using JDCollectModel;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.IO;

namespace JDCollectBBL
{
    public class DecConnect
    {
        #region 解密信息
        public static string GetConn()
        {
            using JDCollectModel.JDDataEntities EF = new JDCollectModel.JDDataEntities();
            // The configured string must hold all four encrypted values, each ending in ';', or
            // the matching part comes back empty.
            string conn = EF.Database.Connection.ConnectionString;
            string source = Findstr(conn, "source=.*?;", "source=", ";");
            string catalog = Findstr(conn, "catalog=.*?;", "catalog=", ";");
            string user = Findstr(conn, "id=.*?;", "id=", ";");
            string pwd = Findstr(conn, "password=.*?;", "password=", ";");
            source = _DESDecrypt(source);
            catalog = _DESDecrypt(catalog);
            user = _DESDecrypt(user);
            pwd = _DESDecrypt(pwd);
            string connString =
                    string.Format(
                        "data source={0};initial catalog={1};persist security info=True;user id={2};password={3};MultipleActiveResultSets=True;App=EntityFramework",
                        source, catalog, user,
                        pwd);
            return connString;
        }
        /// <summary>
        /// 提取关键词
        /// </summary>
        /// <param name="strBuf"></param>
        /// <param name="strRegex"></param>
        /// <returns></returns>
        private static string Findstr(string strBuf, string strRegex,string strFirst="",string strLast="")
        {
            // Returns the first lazy match with strFirst and strLast removed, e.g. "data
            // source=abc;" with "source=.*?;" gives "source=abc;" and then "abc"; with no match it
            // returns an empty string.
            Regex reg = new Regex(strRegex);
            Match mc = reg.Match(strBuf);
            string strRet = string.Empty;
            if (mc.Value != "")
            {
                strRet = mc.Value;
                if (strFirst != "")
                    strRet = mc.Value.Replace(strFirst, "");
                if (strLast != "")
                    strRet = strRet.Replace(strLast, "");
            }
            return strRet;
        }
       /// <summary>
       /// 获取解密用的密钥
       /// </summary>
        public static byte[] g_DESKey = new byte[32]; // placeholder: supply the real 32-byte key
        /// <summary>
        /// 解密
        /// </summary>
        /// <param name="strSource"></param>
        /// <returns></returns>
        private static string _DESDecrypt(string strSource)
        {
            // Zero padding survives decryption and reads back as trailing U+0000 characters, so
            // they are stripped here.
            return DESDecrypt(strSource, g_DESKey).Replace("\0", "");
        }
        private static string DESDecrypt(string strSource, byte[] key)
        {
            using SymmetricAlgorithm algorithm = Rijndael.Create();
            algorithm.Key = key;
            algorithm.Mode = CipherMode.ECB;
            algorithm.Padding = PaddingMode.Zeros;
            using ICryptoTransform trans = algorithm.CreateDecryptor();
            byte[] arrBytes = Convert.FromBase64String(strSource);
            using MemoryStream ms = new MemoryStream(arrBytes);
            using CryptoStream cs = new CryptoStream(ms, trans, CryptoStreamMode.Read);
            using StreamReader sr = new StreamReader(cs, Encoding.Unicode);
            return sr.ReadToEnd();
        }
        #endregion
    }
}
