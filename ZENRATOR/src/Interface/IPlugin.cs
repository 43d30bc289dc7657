using System;

namespace ZENRATOR.Interface
{
    /// <summary>
    /// Plugin lifecycle. Load receives the shared ExtendContainer and reports success as a bool.
    /// LoadAfter takes the same container and runs once every helper is loaded, so cross-plugin
    /// lookups belong there. UnLoad also returns success.
    /// </summary>
    public interface IPlugin
    {
        #region 属性

        /// <summary>
        /// 插件名称
        /// </summary>
        String Name { get; set; }

        /// <summary>
        /// 插件ID
        /// </summary>
        String Id { get; set; }

        /// <summary>
        /// 插件开发者
        /// </summary>
        String Developer { get; set; }

        /// <summary>
        /// 插件描述
        /// </summary>
        String Description { get; set; }

        #endregion

        /// <summary>
        /// 载入
        /// </summary>
        bool Load(ExtendContainer container);


        /// <summary>
        /// 加载所有的辅助器后在执行,保证设置插件时所有辅助器都已经加载
        /// </summary>
        /// <param name="container"></param>
        void LoadAfter(ExtendContainer container); 

        /// <summary>
        /// 卸载
        /// </summary>
        /// <returns></returns>
        bool UnLoad();
    }
}
