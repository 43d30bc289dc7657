using System.Collections.Generic;
using System.Configuration;

namespace ZENRATOR
{
    /// <summary>
    /// 平台配置，读自程序 App.config 的 appSettings
    /// </summary>
    public class PlatformConfig
    {
        private const string CONTENT_PAGE_PREFIX = "ContentPage:";

        private static PlatformConfig current;
        public static PlatformConfig Current
        {
            get
            {
                if (current == null)
                {
                    current = new PlatformConfig();
                }
                return current;
            }
        }

        /// <summary>
        /// 平台名称（PlatformName）
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 会员登录与数据同步服务器的地址，以 / 结尾（ServerUrl）
        /// </summary>
        public string ServerUrl { get; set; }

        /// <summary>
        /// ver.html 所在的升级地址，以 / 结尾（UpdateUrl）
        /// </summary>
        public string UpdateUrl { get; set; }

        /// <summary>
        /// 本地版本（Version）
        /// </summary>
        public decimal Version { get; set; }

        /// <summary>
        /// 内容窗口的网页：键为“ContentPage:标题”，值为地址
        /// </summary>
        public IList<KeyValuePair<string, string>> ContentPages { get; set; }

        public PlatformConfig()
        {
            Name = ConfigurationManager.AppSettings["PlatformName"];
            ServerUrl = ConfigurationManager.AppSettings["ServerUrl"];
            UpdateUrl = ConfigurationManager.AppSettings["UpdateUrl"];
            decimal version;
            decimal.TryParse(ConfigurationManager.AppSettings["Version"], System.Globalization.NumberStyles.Number,
                System.Globalization.CultureInfo.InvariantCulture, out version);
            Version = version;
            ContentPages = new List<KeyValuePair<string, string>>();
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                if (key.StartsWith(CONTENT_PAGE_PREFIX))
                {
                    ContentPages.Add(new KeyValuePair<string, string>(key.Substring(CONTENT_PAGE_PREFIX.Length), ConfigurationManager.AppSettings[key]));
                }
            }
        }
    }
}
