using System;
using System.Xml.Serialization;

namespace ZENRATOR.Model
{
    /// <summary>
    /// 会员数据模型，用于在插件层共享
    /// </summary>
    public interface IMember
    {
        /// <summary>
        /// 会员ID
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// 会员类型，1为个人，2为公司，默认为1
        /// </summary>
        int UserType { get; set; }
        /// <summary>
        /// 会员昵称
        /// </summary>
        String Name { get; set; }

        /// <summary>
        /// 登陆账号，对于会员而言，邮箱地址即为“账号”
        /// </summary>
        String Account { get; set; }

        /// <summary>
        /// 是否自动登陆
        /// </summary>
        bool IsAutoLogin { get; set; }
        /// <summary>
        /// 是否记住密码
        /// </summary>
        bool IsRemember { get; set; }
        
    }
}
