using ZENRATOR;

namespace MemberManager
{
    /// <summary>
    /// 会员管理插件：把会员管理器交给平台
    /// </summary>
    public class MemberManagerPlugin : Plugin
    {
        public override bool Load(ExtendContainer container)
        {
            this.Name = "会员管理";
            container.MemberManager = new MemberManagerImpl();
            return true;
        }
    }
}
