using System;
using ZENRATOR.Interface;

namespace ZENRATOR
{
    /// <summary>
    /// 插件基类
    /// </summary>
    public abstract class Plugin : IPlugin
    {
        public String Name { get; set; }

        public String Id { get; set; }

        public String Developer { get; set; }

        public String Description { get; set; }

        public abstract bool Load(ExtendContainer container);

        public virtual void LoadAfter(ExtendContainer container)
        {
        }

        public virtual bool UnLoad()
        {
            return true;
        }
    }
}
