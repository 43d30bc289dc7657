using System.Windows;
using ZENRATOR.EventHandlers;
using ZENRATOR.Interface;
using ZENRATOR.Model;

namespace MemberManager
{
    /// <summary>
    /// 会员管理器：登录窗口登录成功后记下当前会员
    /// </summary>
    public class MemberManagerImpl : IMemberManager
    {
        private IMember currentMember;

        public IMember CurrentMember
        {
            get { return currentMember; }
        }

        public event MemberEventHandler.MemberLoginedHandler OnLogined;

        public event MemberEventHandler.MemberLoginOutHandler OnLoginOut;

        public event MemberEventHandler.MemberRegisterSucceedHandler OnMemberRegisterSucceed;

        public event SettingEventHandler.UserSettingChangedHandler OnUserSettingChanged;

        /// <summary>
        /// 打开登录窗口；有保存的自动登录帐号时不显示窗口而直接登录
        /// </summary>
        public Window OpenLoginWindow()
        {
            MemberLoginWindow window = new MemberLoginWindow();
            window.OnLogined += new MemberEventHandler.MemberLoginedHandler(window_OnLogined);
            window.Show();
            return window;
        }

        public Window OpenRegisterWindow()
        {
            Window window = Context.OpenRegisterWindow();
            ((IMemberRegisterWindow)window).OnMemberRegisterSucceed += new MemberEventHandler.MemberRegisterSucceedHandler(window_OnMemberRegisterSucceed);
            return window;
        }

        public void DoUserSettingChangedEvnet(IMember currentMember)
        {
            if (OnUserSettingChanged != null)
            {
                OnUserSettingChanged(currentMember);
            }
        }

        private void window_OnLogined(IMember member)
        {
            currentMember = member;
            if (OnLogined != null)
            {
                OnLogined(member);
            }
        }

        private void window_OnMemberRegisterSucceed(IMember member)
        {
            if (OnMemberRegisterSucceed != null)
            {
                OnMemberRegisterSucceed(member);
            }
        }
    }
}
