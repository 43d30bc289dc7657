namespace MemberManager.Model
{
    /// <summary>
    /// 保存的登录帐号；Password 是密码的 MD5
    /// </summary>
    public class LoginAccount
    {
        public string Account { get; set; }

        public string Password { get; set; }

        public bool IsRemember { get; set; }

        public bool IsAutoLogin { get; set; }
    }
}
