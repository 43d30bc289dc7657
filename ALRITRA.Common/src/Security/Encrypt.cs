using System.Security.Cryptography;
using System.Text;

namespace ALRITRA.Common.Security
{
    public class Encrypt
    {
        /// <summary>
        /// 32位MD5（UTF-8，小写十六进制）
        /// </summary>
        public static string Md5Encrypt32(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
