using System.Collections.Generic;
using System.IO;
using System.Text;
using ALRITRA.Common.Serialization;
using MemberManager.Model;
using ZENRATOR;

namespace MemberManager
{
    /// <summary>
    /// 保存的登录帐号，存在程序数据目录下（登录前就要读）
    /// </summary>
    public class DataHelper
    {
        private static string FileName
        {
            get { return string.Format("{0}\\accounts.json", Platform.AppDataFolder); }
        }

        /// <summary>
        /// 保存的帐号，最近使用的在前
        /// </summary>
        public static IList<LoginAccount> GetLoginAccounts()
        {
            if (!File.Exists(FileName))
            {
                return new List<LoginAccount>();
            }
            return (List<LoginAccount>)JsonHelper.DeserializeObject(File.ReadAllText(FileName, Encoding.UTF8), typeof(List<LoginAccount>));
        }

        /// <summary>
        /// 保存帐号：替换同名帐号并放到最前
        /// </summary>
        public static void SaveLoginAccount(LoginAccount account)
        {
            IList<LoginAccount> accounts = GetLoginAccounts();
            for (int i = accounts.Count - 1; i >= 0; i--)
            {
                if (accounts[i].Account == account.Account)
                {
                    accounts.RemoveAt(i);
                }
            }
            accounts.Insert(0, account);
            Directory.CreateDirectory(Platform.AppDataFolder);
            File.WriteAllText(FileName, JsonHelper.SerializeObject(accounts), Encoding.UTF8);
        }
    }
}
