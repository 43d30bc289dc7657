using ZENRATOR.Model;

namespace ZENRATOR.EventHandlers
{
    public class SettingEventHandler
    {
        public delegate void UserSettingChangedHandler(IMember currentMember);
    }
}
