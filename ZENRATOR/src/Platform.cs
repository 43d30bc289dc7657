using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using ALRITRA.Common.Win;
using Updater;
using ZENRATOR.Interface;
using ZENRATOR.Model;

namespace ZENRATOR
{
    /// <summary>
    /// 平台：载入插件，会员登录后启动各辅助器，退出时保存设置并卸载插件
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

        private IList<IPlugin> plugins = new List<IPlugin>();

        private Action started;

        // The login callback comes on a worker thread; the start goes on on the UI thread.
        private SynchronizationContext uiContext;

        /// <summary>
        /// 平台与插件共享的容器
        /// </summary>
        public ExtendContainer Context
        {
            get { return ExtendContainer.Current; }
        }

        /// <summary>
        /// 启动平台：载入插件；有会员管理器时先登录。启动完成（Context.StartCompleted 之后）调用 started
        /// </summary>
        public void Start(Action started)
        {
            this.started = started;
            uiContext = SynchronizationContext.Current;
            ExtendContainer.Current = new ExtendContainer();

            LoadPlugins();

            foreach (KeyValuePair<string, string> page in PlatformConfig.Current.ContentPages)
            {
                WebBrowserTabItem item = new WebBrowserTabItem();
                item.Title = page.Key;
                item.Url = page.Value;
                Context.ContentTabItems.Add(item);
            }

            if (Context.MemberManager == null)
            {
                StartCompleted();
                return;
            }
            Context.MemberManager.OnLogined += MemberManager_OnLogined;
            Context.MemberManager.OpenLoginWindow();
        }

        /// <summary>
        /// 退出：保存用户设置，停止各辅助器，卸载插件
        /// </summary>
        public void Exit()
        {
            Setting.SaveCurrentToFile(Context.CurrentUserSettingFileName);
            foreach (IClientHelper client in Context.Clients)
            {
                client.Stop();
            }
            foreach (IPlugin plugin in plugins)
            {
                plugin.UnLoad();
            }
        }

        /// <summary>
        /// 载入程序目录下各 DLL 中的插件：先逐个 Load，再逐个 LoadAfter
        /// </summary>
        private void LoadPlugins()
        {
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                Type[] types;
                try
                {
                    Assembly assembly = Assembly.LoadFrom(file);
                    // Only an assembly built against this platform can hold a plug-in; the
                    // libraries beside the exe are left unread.
                    if (!Array.Exists(assembly.GetReferencedAssemblies(), name => name.Name == typeof(IPlugin).Assembly.GetName().Name))
                    {
                        continue;
                    }
                    types = assembly.GetTypes();
                }
                catch (Exception)
                {
                    // Not an assembly, or one whose types can't be loaded: it holds no plug-in.
                    continue;
                }
                foreach (Type type in types)
                {
                    if (typeof(IPlugin).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                    {
                        plugins.Add((IPlugin)Activator.CreateInstance(type));
                    }
                }
            }
            foreach (IPlugin plugin in plugins)
            {
                plugin.Load(Context);
            }
            foreach (IPlugin plugin in plugins)
            {
                plugin.LoadAfter(Context);
            }
        }

        private void MemberManager_OnLogined(IMember member)
        {
            Context.MemberManager.OnLogined -= MemberManager_OnLogined;
            if (uiContext == null)
            {
                StartCompleted();
            }
            else
            {
                uiContext.Post(state => StartCompleted(), null);
            }
        }

        /// <summary>
        /// 会员已知：切换到会员的目录、数据库和设置，启动各辅助器，检查更新
        /// </summary>
        private void StartCompleted()
        {
            Context.CurrentUserDataFolderPath = null;
            Context.DataHelper = null;
            if (File.Exists(Context.CurrentUserSettingFileName))
            {
                Setting.ReadFileToCurrent(Context.CurrentUserSettingFileName);
            }

            foreach (IClientHelper client in Context.Clients)
            {
                client.OnChatWindowForeground += client_OnChatWindowForeground;
                client.OnChatWindowUnForeground += client_OnChatWindowUnForeground;
                client.Start();
            }

            CheckUpdate();

            Context.StartCompleted();
            if (started != null)
            {
                started();
            }
        }

        private void client_OnChatWindowForeground(object sender, WindowInfo winInfo)
        {
            IClientHelper client = (IClientHelper)sender;
            if (Context.CurrentClientHelper != client)
            {
                Context.CurrentClientHelper = client;
            }
        }

        /// <summary>
        /// 前台换成本程序自己的窗口（搜索框、知识面板的粘贴、发送）时保留聊天窗口，否则放开
        /// </summary>
        private void client_OnChatWindowUnForeground(object sender, WindowInfo winInfo, IntPtr hwnd, out bool isClosed)
        {
            uint processId;
            Win32.GetWindowThreadProcessId(hwnd, out processId);
            isClosed = processId == (uint)Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// 版本检查：服务器版本较新时保存 ver.txt 并打开升级窗口
        /// </summary>
        private void CheckUpdate()
        {
            VerCheck verCheck = new VerCheck();
            verCheck.UpdatePath = PlatformConfig.Current.UpdateUrl;
            verCheck.LocalVer = PlatformConfig.Current.Version;
            if (verCheck.CheckIsNeedUpdate())
            {
                verCheck.SaveVerFile();
                VerCheck.UpdateWindow();
            }
        }
    }
}
