using System;

namespace ZENRATOR
{
    /// <summary>
    /// 平台
    /// </summary>
    public class Platform
    {
        private static bool isDebug;
        /// <summary>
        /// 是否调试状态，由 App 设置
        /// </summary>
        public static bool IsDebug
        {
            get { return isDebug; }
            set { isDebug = value; }
        }

        private static string appDataFolder;
        /// <summary>
        /// 程序的数据目录：用户的应用程序数据目录下的 ZENRATOR
        /// </summary>
        public static string AppDataFolder
        {
            get
            {
                if (string.IsNullOrEmpty(appDataFolder))
                {
                    appDataFolder = string.Format("{0}\\ZENRATOR", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
                }
                return appDataFolder;
            }
            set { appDataFolder = value; }
        }

        /// <summary>
        /// 平台与插件共享的容器
        /// </summary>
        public ExtendContainer Context
        {
            get { return ExtendContainer.Current; }
        }
    }
}
