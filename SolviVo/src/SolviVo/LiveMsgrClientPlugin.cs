namespace SolviVo
{
    using ZENRATOR;
    using ZENRATOR.Interface;
    using ZENRATOR.Model;

    public class LiveMsgrClientPlugin : Plugin
    {
        public override bool Load(ExtendContainer container)
        {
            // Registers one messenger client with the host; the client only watches for windows
            // once Start is called.
            this.Name = "Window Live Message 2011";
            var client = new LiveMsgr2011Client();
            container.Clients.Add(client);
            return true;
        }

        public override void LoadAfter(ExtendContainer container)
        {
            base.LoadAfter(container);

            // The contact type is added only when the host provides a custom manager; TypeId 2
            // identifies this contact kind in that manager.
            if (container.CustomManager != null)
            {
                ContactExtendItem item = new ContactExtendItem();
                item.TypeId = 2;
                item.ItemName = "MSN";
                item.NameLabel = "昵称";
                item.ContactLabel = "帐号";
                container.CustomManager.AddContactExtendItem(item);
            }
        }

        public override bool UnLoad()
        {
            return true;
        }
    }
}
