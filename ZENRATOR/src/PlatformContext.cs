/*
 * Central shared state for the platform: it holds the extension widgets, content tabs, tray menu
 * items and installed client helpers, and raises events when the current client helper changes, a
 * quick search is requested or startup finishes. Database and sync managers are created lazily on
 * first read, and the database file sits in a per-member folder under the application data folder.
 * Configuration and user settings are not stored here; both properties pass through to static
 * Current instances. The per-member folder is fixed on its first read, so the member should be
 * known before DataHelper, the setting file name or the folder path is first used.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Controls;

using ZENRATOR.Interface;
using EventHandlers = ZENRATOR.EventHandlers;
using ZENRATOR.Model;
using Newtonsoft.Json;
using System.Web;
using ZENRATOR.Helper;
using System.IO;
using System.Security.Cryptography;


namespace ZENRATOR
{
    public class PlatformContext
    {
        public delegate void ClientHelperChangeHandler(object sender, IClientHelper clientHelper);
        public delegate void PlatformStartedHandler(object sender);
        public event ClientHelperChangeHandler OnClientHelperChanged;
        public event EventHandlers.PlatformEventHandler.QuickSearchHandler OnQuickSearch;
        public event PlatformStartedHandler OnPlatformStartCompleted;
        public event EventHandlers.ClientEventHandler.ClientHelperChangingHandler OnClientHelperChanging;

        /// <summary>
        /// Collections and the content window manager are created up front so callers can add to
        /// them at once; the member manager and current client helper start as null.
        /// </summary>
        public PlatformContext()
        {
            _mainWindowExtendItems = new ArrayList();
            _contentTabItems = new List<TabPageItem>();
            _contentWinMgr = new ContentWindowManager();
            _clients = new List<IClientHelper>();
            _trayMenuItems = new List<MenuItem>();        
        }



        #region obobjects
        /// <summary>
        /// Հարթակի քարթեր
        /// </summary>
        public PlatformConfig Config
        {
            get
            {
                return PlatformConfig.Current;
            }
        }


        // օժանդակ widget՝ կառավարելու համար
        //    - որոնում
        //    - լեզվի կարգավորում
        //    - օգտատեր ընտրելու
        private ArrayList _mainWindowExtendItems;
        /// <summary>
        /// Holds plain objects, so any control type can be added; MainWindowExtendContainer adds
        /// and removes entries here.
        /// </summary>
        public ArrayList MainWindowExtendItems
        {
            get { return _mainWindowExtendItems; }
            set { _mainWindowExtendItems = value; }
        }



        private ContentWindowManager _contentWinMgr;
        /// <summary>
        /// Օժնադակ քցլքների կառավարիչ
        /// </summary>
        public ContentWindowManager ContentWinMgr
        {
            get { return _contentWinMgr; }
            set { _contentWinMgr = value; }
        }


        /// <summary>
        /// The setter replaces the whole list, so code holding the old reference keeps adding to a
        /// list the context no longer exposes.
        /// </summary>
        private IList<TabPageItem> _contentTabItems;
        /// <summary>
        /// Հիմնական էջի tabի կարգավորումը
        /// </summary>
        public IList<TabPageItem> ContentTabItems
        {
            get { return _contentTabItems; }
            set { _contentTabItems = value; }
        }


        private DataBase.DataBaseManager _dataHelper;
        /// <summary>
        /// Տվյալների բազայի կառավարիչը
        /// </summary>
        public DataBase.DataBaseManager DataHelper
        {
            // Created on first read and then reused; the database file is "zenrator.db" inside
            // CurrentUserDataFolderPath, which also creates that folder if needed.
            get
            {
                if (_dataHelper == null)
                {
                    _dataHelper = new DataBase.DataBaseManager(CurrentUserDataFolderPath, "zenrator.db");
                }

                return _dataHelper;
            }
            set { _dataHelper = value; }
        }


        private IList<IClientHelper> _clients;
        /// <summary>
        /// Տեղադրված հարթակների թղթակիցներ
        /// </summary>
        public IList<IClientHelper> Clients
        {
            get { return _clients; }
            set { _clients = value; }
        }


        private IMemberManager _memberManager;
        /// <summary>
        /// Օգտատերների կառավարիչ
        /// </summary>
        public IMemberManager MemberManager
        {
            get { return _memberManager; }
            set { _memberManager = value; }
        }


        private DataBase.SyncDataManager _syncDataMgr;
        /// <summary>
        /// Սինխրոնիզացման կառավարիչ
        /// </summary>
        public DataBase.SyncDataManager SyncDataMgr
        {
            // Created on first read with no arguments, unlike DataHelper, so it does not depend on
            // the current member's folder.
            get
            {
                if (_syncDataMgr == null)
                    _syncDataMgr = new DataBase.SyncDataManager();

                return _syncDataMgr;
            }
            set { _syncDataMgr = value; }
        }


        private IClientHelper _currentClientHelper;
        /// <summary>
        /// Ընթացիկ թղթակից
        /// </summary>
        public IClientHelper CurrentClientHelper
        {
            get { return _currentClientHelper; }
            // Every assignment raises both events, even when the new value equals the current one.
            set
            {
                // Raised before the field changes, so handlers receive the outgoing helper
                // together with the incoming one.
                if (OnClientHelperChanging != null)
                    OnClientHelperChanging(this, _currentClientHelper, value);

                _currentClientHelper = value;

                // Raised after the field changes, passing the helper now stored.
                if (OnClientHelperChanged != null)
                    OnClientHelperChanged(this, _currentClientHelper);
            }
        }


        private IList<MenuItem> _trayMenuItems;
        /// <summary>
        /// tray menu-ի տարրերի ընդարձակիչ
        /// </summary>
        public IList<MenuItem> TrayMenuItems
        {
            get { return _trayMenuItems; }
            set { _trayMenuItems = value; }
        }

        /// <summary>
        /// Ընթացիկ օգտատիրոջ ցուցադրման կարգավորումների տվյալները
        /// </summary>
        public Setting UserSetting
        {
            // Reads and writes go straight to the static Setting.Current, so every PlatformContext
            // shares one setting object.
            get
            {
                return Setting.Current;
            }
            set
            {
                Setting.Current = value;
            }
        }


        /// <summary>
        /// For example, if the folder path is "D:\App\7", this yields "D:\App\7\setting.cfg".
        /// </summary>
        public string CurrentUserSettingFileName
        {
            get
            {
                return string.Format("{0}\\setting.cfg", CurrentUserDataFolderPath);
            }
        }

        private string currentUserFolder;
        public string CurrentUserDataFolderPath
        {
            get
            {
                // Only the first read builds the path; later changes to the current member are not
                // picked up until the setter clears or replaces the cached value.
                if (string.IsNullOrEmpty(currentUserFolder))
                {
                    // Uses the member Id as the folder name, or 0 when no member is set, so an
                    // application data folder "C:\Data" with member Id 12 gives "C:\Data\12".
                    string dirPath = string.Format("{0}\\{1}", Platform.AppDataFolder, ExtendContainer.Current.CurrentMember == null ? 0 : ExtendContainer.Current.CurrentMember.Id);
                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);
                    }

                    currentUserFolder = dirPath;
                }

                return currentUserFolder;
            }
            // Setting null or an empty string makes the next read rebuild the path from the
            // current member.
            set
            {
                currentUserFolder = value;
            }
        }



        #endregion


        #region main methods

        /// <summary>
        /// Որոնել
        /// </summary>
        /// <param name="keyword">Բանալի բառը</param>
        public void DoSearch(string keyword, ref IList<ISearchHintData> returnList)
        {
            // The list is passed by ref through a multicast event, so each handler sees the list
            // left by the previous one and may add to it or replace it; with no subscribers the
            // caller's list is left as it was.
            if (OnQuickSearch != null)
                OnQuickSearch(keyword, ref returnList);
        }
        
        /// <summary>
        /// Տվյալների կարդացման գործիքի ստեղծում
        /// </summary>
        /// <returns>UserDataHelper օբյեկտ</returns>
        public UserDataHelper GetUserDataHelper()
        {
            // Each call returns a new helper; nothing is cached on the context.
            return new UserDataHelper();
        }

        /// <summary>
        /// Նշանակում է, որ պլատֆորմի գործարկումը ավարտվեց
        /// </summary>
        public void StartCompleted()
        {
            // Raises the event once per call; calling it again notifies subscribers again.
            if (OnPlatformStartCompleted != null)
                OnPlatformStartCompleted(this);
        }

        #endregion
    }
}
