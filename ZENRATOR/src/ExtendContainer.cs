using ZENRATOR.Interface;
using ZENRATOR.Model;

namespace ZENRATOR
{
    /// <summary>
    /// 平台与各插件共享的容器：平台的 Context 就是它，插件在 Load/LoadAfter 中拿到它
    /// </summary>
    public class ExtendContainer : PlatformContext
    {
        private static ExtendContainer current;
        /// <summary>
        /// 当前容器，由平台启动时设置
        /// </summary>
        public static ExtendContainer Current
        {
            get { return current; }
            set { current = value; }
        }

        /// <summary>
        /// 当前登录的会员，没有会员管理器或尚未登录时为 null
        /// </summary>
        public IMember CurrentMember
        {
            get { return MemberManager == null ? null : MemberManager.CurrentMember; }
        }

        private ICustomManager customManager;
        /// <summary>
        /// 宿主注册的自定义管理器，未注册时为 null
        /// </summary>
        public ICustomManager CustomManager
        {
            get { return customManager; }
            set { customManager = value; }
        }
    }
}
