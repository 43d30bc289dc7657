using System;
using ZENRATOR.Model;

namespace MemberManager.Model
{
    /// <summary>
    /// 一次登录的数据；登录结束时调用 Callback，IsAsync 时在工作线程上
    /// </summary>
    public class LoginData
    {
        public string Account { get; set; }

        /// <summary>
        /// 密码的 MD5
        /// </summary>
        public string Password { get; set; }

        public bool IsAutoLogin { get; set; }

        public bool IsRemember { get; set; }

        public Action<Result, LoginData> Callback { get; set; }

        public bool IsAsync { get; set; }
    }
}
