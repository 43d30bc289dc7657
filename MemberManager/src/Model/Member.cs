using System;
using ZENRATOR.Model;

namespace MemberManager.Model
{
    /// <summary>
    /// 会员
    /// </summary>
    public class Member : IMember
    {
        public int Id { get; set; }

        public int UserType { get; set; }

        public String Name { get; set; }

        public String Account { get; set; }

        public bool IsAutoLogin { get; set; }

        public bool IsRemember { get; set; }
    }
}
