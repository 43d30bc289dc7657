using System.Configuration;

namespace ZENRATOR
{
    /// <summary>
    /// 平台配置，读自程序 App.config 的 appSettings
    /// </summary>
    public class FlatfromConfig
    {
        private static FlatfromConfig current;
        public static FlatfromConfig Current
        {
            get
            {
                if (current == null)
                {
                    current = new FlatfromConfig();
                }
                return current;
            }
        }

        /// <summary>
        /// 平台名称（PlatformName）
        /// </summary>
        public string Name { get; set; }

        public FlatfromConfig()
        {
            Name = ConfigurationManager.AppSettings["PlatformName"];
        }
    }
}
