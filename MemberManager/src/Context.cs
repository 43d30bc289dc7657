using System;
using System.Threading;
using System.Windows;
using ALRITRA.Common.Serialization;
using MemberManager.Model;
using Newtonsoft.Json.Linq;
using ZENRATOR;
using ZENRATOR.Ajax;
using ZENRATOR.Model;

namespace MemberManager
{
    /// <summary>
    /// 与登录服务器（App 设置的 ServerUrl）的往来
    /// </summary>
    public class Context
    {
        /// <summary>
        /// 登录，结束时总会调用 loginData.Callback：成功时 Data 为 object[] { 会员 }
        /// </summary>
        public static void Login(LoginData loginData)
        {
            if (loginData.IsAsync)
            {
                Thread thread = new Thread(() => DoLogin(loginData));
                thread.IsBackground = true;
                thread.Start();
            }
            else
            {
                DoLogin(loginData);
            }
        }

        /// <summary>
        /// 注册；password 是密码的 MD5。成功时 Data 为新会员
        /// </summary>
        public static Result Register(string account, string name, string password)
        {
            return Post("member/register", string.Format("account={0}&name={1}&password={2}",
                Uri.EscapeDataString(account), Uri.EscapeDataString(name), Uri.EscapeDataString(password)));
        }

        /// <summary>
        /// 打开注册窗口
        /// </summary>
        public static Window OpenRegisterWindow()
        {
            MemberRegWindow window = new MemberRegWindow();
            window.Show();
            return window;
        }

        private static void DoLogin(LoginData loginData)
        {
            Result result = Post("member/login", string.Format("account={0}&password={1}",
                Uri.EscapeDataString(loginData.Account), Uri.EscapeDataString(loginData.Password)));
            if (result.Succeed)
            {
                Member member = (Member)result.Data;
                member.IsAutoLogin = loginData.IsAutoLogin;
                member.IsRemember = loginData.IsRemember;
                result.Data = new object[] { member };
            }
            loginData.Callback(result, loginData);
        }

        /// <summary>
        /// 提交表单；服务器答 {Succeed, Message, Data}，Data 是会员。连不上服务器时 Succeed 为 false
        /// </summary>
        private static Result Post(string path, string form)
        {
            Result result = new Result();
            try
            {
                JObject reply = (JObject)JsonHelper.DeserializeObject(WebContext.CurrentContext.Send(
                    PlatformConfig.Current.ServerUrl + path, "POST", "application/x-www-form-urlencoded", form));
                result.Succeed = (bool)reply["Succeed"];
                result.Message = JsonHelper.GetString(reply, "Message", "");
                if (result.Succeed)
                {
                    result.Data = reply["Data"].ToObject<Member>();
                }
            }
            catch (Exception ex)
            {
                result.Succeed = false;
                result.Message = ex.Message;
            }
            return result;
        }
    }
}
