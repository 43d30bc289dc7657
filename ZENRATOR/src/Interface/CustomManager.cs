namespace ZENRATOR.Interface
{
    /// <summary>
    /// 用于管理辅助器内部的状态，如联系人辅助栏中的项目显示等.
    /// 当在ExtendContainer中注册该类，并且该类是接口ICustomManager的实现，则会通过
    /// ExtendContainer.GetExtendInterface方法获取该类
    /// </summary>
    /// <example>
    ///   <![CDATA[
    /// public class CustomManager:ExtendInterface.ICustomManager
    /// {
    ///     public delegate void CustomManagerDelegate(ContactExtendItem item);
    ///     public CustomManagerDelegate AddContactExtendItemHandler;
    ///     public void AddContactExtendItem(ContactExtendItem item)
    ///     {
    ///         if (AddContactExtendItemHandler != null)
    ///         {
    ///             AddContactExtendItemHandler(item);
    ///         }
    ///     }
    /// }
    /// class Examples
    /// {
    ///     static void Main(string[] args)
    ///     {
    ///         //自定义管理器的实置
    ///         CustomManager mgr=new CustomManager();
    ///         
    ///         // 容器内注册该管理器
    ///         ExtendContainer oContainer = new ExtendContainer();
    ///         oContainer.RegisterType<CustomManager, CustomManager>();
    ///         mgr.AddContactExtendItemHandler = (item) => oContainer.GetExtendInterface<ContactExtender>().AddExtendItem(item);
    ///         
    ///         // 这时外部的程序，需要AddContactExtendItem方法时，可以通过下面的语句实现
    ///         oContainer.GetExtendInterface<CustomManager>().AddContactExtendItem(new ContactExtendItem());
    ///         
    ///     }
    /// }
    /// ]]>
    ///  </example>
    public interface ICustomManager
    {
        /// <summary>
        /// 在联系人扩展辅助栏中添加一个项目
        /// </summary>
        /// <param name="item"></param>
        void AddContactExtendItem(ContactExtendItem item);
    }
}
