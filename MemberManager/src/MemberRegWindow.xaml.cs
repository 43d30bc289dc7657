using System.Windows;
using ALRITRA.Common.Security;
using ZENRATOR.EventHandlers;
using ZENRATOR.Interface;
using ZENRATOR.Model;

namespace MemberManager
{
    /// <summary>
    /// MemberRegWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MemberRegWindow : Window, IMemberRegisterWindow
    {
        //注册成功事件
        public event MemberEventHandler.MemberRegisterSucceedHandler OnMemberRegisterSucceed;

        public MemberRegWindow()
        {
            InitializeComponent();
        }

        private void btnReg_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(textBoxAccount.Text) || string.IsNullOrEmpty(textBoxName.Text)
                || string.IsNullOrEmpty(textBoxPassword.Password) || string.IsNullOrEmpty(textBoxPassword2.Password))
            {
                MessageBox.Show("请填写邮箱、昵称和密码");
                return;
            }
            if (textBoxPassword.Password != textBoxPassword2.Password)
            {
                MessageBox.Show("两次输入的密码不一致");
                return;
            }

            Result result = Context.Register(textBoxAccount.Text, textBoxName.Text, Encrypt.Md5Encrypt32(textBoxPassword.Password));
            if (result.Succeed == false)
            {
                MessageBox.Show(string.Format("注册失败，原因是：{0}", result.Message));
                return;
            }
            if (OnMemberRegisterSucceed != null)
            {
                OnMemberRegisterSucceed((IMember)result.Data);
            }
            Close();
        }
    }
}
