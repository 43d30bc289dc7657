using ZENRATOR.Model;

namespace ZENRATOR.EventHandlers
{
    public class MemberEventHandler
    {
        public delegate void MemberLoginedHandler(IMember member);

        public delegate void MemberLoginFailedHandler(object sender, string account);

        public delegate void MemberLoginOutHandler(IMember member);

        public delegate void MemberRegisterSucceedHandler(IMember member);
    }
}
