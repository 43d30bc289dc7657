/*
 * Runs the member sign-in window: it loads saved accounts, fills the form from the first one, and
 * sends credentials to Context.Login with LoginCallback as the asynchronous callback. When the
 * first saved account qualifies for auto-login, the window stays hidden and Init logs in straight
 * away. If that fails, the window is shown for manual entry. The combo box's Tag carries the
 * matched saved account from the text-change handler to DoLogin, so a stored password can be sent
 * unchanged. On success the account is saved again, OnLogined receives the member, and the window
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Animation;
using ZENRATOR.Interface;
using System.Windows;
using System.Windows.Controls;
using MemberManager.Model;
using ALRITRA.Common;
using ALRITRA.Common.Security;
using ZENRATOR.Model;
using ZENRATOR;
using System.Collections;
using ZENRATOR.EventHandlers;
using System.Windows.Input;

namespace MemberManager
{
    /// <summary>
    /// MemberLoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MemberLoginWindow : Window, IMemberLoginWindow
    {
        #region LoginMsg property

        private string _accountDefaultText;

        private IList<LoginAccount> loginAccounts;

        private bool isAutoLogin;

        private LoginAccount autoLoginUser;

        //登录成功事件
        public event MemberEventHandler.MemberLoginedHandler OnLogined;

        //登录失败
        public event MemberEventHandler.MemberLoginFailedHandler OnLoginFailed;

        #endregion

        public MemberLoginWindow()
        {
            // Accounts must be loaded before CheckAutoLogin, which reads them, and visibility is
            // chosen before the XAML is built.
            loginAccounts = DataHelper.GetLoginAccounts();
            isAutoLogin = CheckAutoLogin();
            if (isAutoLogin == true)
                this.Visibility = Visibility.Hidden;
            else
                this.Visibility = Visibility.Visible;
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MemberLoginWindow_Loaded);
        }

        /// <summary>
        /// Because this hides rather than overrides Window.Show, the auto-login branch only runs
        /// when the call goes through a MemberLoginWindow reference.
        /// </summary>
        public new void Show()
        {
            // A hidden window never raises Loaded, so in auto-login mode Init is called here
            // instead of from MemberLoginWindow_Loaded.
            if(isAutoLogin==false)
                base.Show();
            else//如果为自动登录不显示窗口
                Init();
        }
        private void MemberLoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
        }

        //加载登录账户的历史信息
        private void Init()
        {
            this.Title = string.Format("{0}登录", PlatformConfig.Current.Name);
            _accountDefaultText = "请输入您的帐号";
            // 自动登录失败后窗口显示时会再次 Init，先取下以免一次回车登录两次
            textBoxPassword.KeyDown -= new KeyEventHandler(textBoxPassword_KeyDown);
            textBoxPassword.KeyDown += new KeyEventHandler(textBoxPassword_KeyDown);

            // With no saved accounts the form stays empty and no auto-login is tried.
            if (loginAccounts != null && loginAccounts.Count > 0)
            {
                comboBoxAccount.ItemsSource = loginAccounts;
                // Only the first saved account prefills the form; Tag is left unset here, so
                // auto-login relies on autoLoginUser instead.
                LoginAccount account = loginAccounts[0];
                textBoxPassword.Password = account.Password;
                comboBoxAccount.SelectedValue = account;
                checkBoxIsRemember.IsChecked = account.IsRemember;
                checkBoxIsAutoLogin.IsChecked = account.IsAutoLogin;
                if (isAutoLogin == true)
                {
                    DoLogin();
                }
            }
        }

        private bool CheckAutoLogin()
        {
            if (loginAccounts == null || loginAccounts.Count == 0)
            {
                return false;
            }
            // autoLoginUser is assigned even when the method returns false. DoLogin reads it only
            // while isAutoLogin is true.
            autoLoginUser = loginAccounts[0];
            // Auto-login needs both flags set and a non-empty account and password. For example,
            // IsAutoLogin true with IsRemember false returns false.
            if (autoLoginUser.IsAutoLogin == true && autoLoginUser.IsRemember == true
                && !string.IsNullOrEmpty(autoLoginUser.Account) && !string.IsNullOrEmpty(autoLoginUser.Password))
            {
                return true;
            }
            return false;
        }

        #region  combobox的值改变

        /// <summary>
        /// Tag is set only when the typed name matches a remembered account, which marks the
        /// password box as holding that account's stored value.
        /// </summary>
        private void comboBoxAccount_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            LoginAccount theLoginAccount = FindInLoginAccounts(comboBoxAccount.Text);
            if (theLoginAccount != null)
            {
                if (theLoginAccount.IsRemember == true)
                {
                    comboBoxAccount.Tag = theLoginAccount;
                    textBoxPassword.Password = theLoginAccount.Password;
                }
                else
                {
                    comboBoxAccount.Tag = null;
                    textBoxPassword.Password = "";
                }
                checkBoxIsRemember.IsChecked = theLoginAccount.IsRemember;
                checkBoxIsAutoLogin.IsChecked = theLoginAccount.IsAutoLogin;
            }
            else
            {
                comboBoxAccount.Tag = null;
                textBoxPassword.Password = "";
                checkBoxIsRemember.IsChecked = false;
                checkBoxIsAutoLogin.IsChecked = false;
            }
        }

        /// <summary>
        /// 从loginAccounts查找帐号的登录信息
        /// </summary>
        /// <param name="account">帐号名</param>
        /// <returns></returns>
        private LoginAccount FindInLoginAccounts(string account)
        {
            if (loginAccounts == null)
            {
                return null;

            }
            foreach (var item in loginAccounts)
            {
                // This is an exact, case-sensitive comparison, and with duplicate names the first
                // entry wins.
                if (item.Account == account)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region  键盘按下

        private void textBoxPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                DoLogin();
            }
            else
            {
                // Any key other than Enter clears Tag, so an edited password is treated as newly
                // typed.
                comboBoxAccount.Tag = null;
            }
        }
        #endregion 

        #region 用户登录
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            DoLogin();
        }


        //执行登录操作
        private void DoLogin()
        {
            // Login is skipped silently when the account is empty or still shows the placeholder
            // text, or when the password is empty.
            if (string.IsNullOrEmpty(comboBoxAccount.Text) || comboBoxAccount.Text == _accountDefaultText ||
                                        string.IsNullOrEmpty(textBoxPassword.Password))
            {
                return;
            }
            //进行登录
            LoginAccount account;
            if (isAutoLogin == true)
            {
                account = autoLoginUser;
            }
            else
            {
                account = (LoginAccount)comboBoxAccount.Tag;
            }
            string pwd = "";
            // Stored passwords are already in the form sent to the server, so they pass through
            // unchanged. Typed text goes through Encrypt.Md5Encrypt32 instead. For example, after
            // a remembered account is picked and Enter is pressed at once, the stored value is
            // sent as-is. If the user types a key first, Tag is null and the box text is
            // converted.
            if (account != null && account.Password == textBoxPassword.Password)
            {
                pwd = account.Password;
            }
            else
            {
                pwd = Encrypt.Md5Encrypt32(textBoxPassword.Password);
            }
            LoginData loginData = new LoginData();
            loginData.Account=comboBoxAccount.Text;
            loginData.Password=pwd;
            loginData.IsAutoLogin = Convert.ToBoolean(checkBoxIsAutoLogin.IsChecked);
            loginData.IsRemember = Convert.ToBoolean(checkBoxIsRemember.IsChecked);
            loginData.Callback = LoginCallback;
            // The call is asynchronous, so the result arrives later through LoginCallback.
            loginData.IsAsync = true;
            Context.Login(loginData);
        }

        //完成登录
        public void LoginCallback(Result re, LoginData loginData)
        {
            if (re.Succeed == false)
            {
                //自动登录失败后由会员手动登录，用所选的帐号
                isAutoLogin = false;
                //提示错误
                MessageBox.Show(string.Format("登录失败，原因是：{0}", re.Message));
                if (OnLoginFailed != null)
                {
                    OnLoginFailed(this,loginData.Account);
                }
                return;
            }
            //保存登录信息
            DataHelper.SaveLoginAccount(new LoginAccount
            {
                Account = loginData.Account,
                Password = loginData.Password,
                IsRemember = loginData.IsRemember,
                IsAutoLogin = loginData.IsAutoLogin,
            });
            //获取用户信息
            if (OnLogined!=null)
            {
                // Success is expected to return an object array whose first element is the
                // IMember.
                object[] datas = (object[])re.Data;
                IMember member = (IMember)datas[0];
                
                OnLogined(member);
            }
            //关闭窗体
            this.Dispatcher.Invoke(new Action(() => { this.Close(); }));
        }

        #endregion

        #region 注册新账户

        //注册新账户
        private void lableBtnRegUser_Click(object sender, MouseButtonEventArgs e)
        {
            // The returned window is cast to MemberRegWindow so its registration event can be
            // subscribed to.
            MemberRegWindow regWin=(MemberRegWindow)Context.OpenRegisterWindow();
            regWin.OnMemberRegisterSucceed += new MemberEventHandler.MemberRegisterSucceedHandler(regWin_OnMemberRegisterSucceed);
        }

        private void regWin_OnMemberRegisterSucceed(IMember member)
        {
            //设置登录帐号
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Setting the text raises comboBoxAccount_TextChanged. A new name matches no saved
                // account, so the password and check boxes are cleared.
                comboBoxAccount.Text = member.Account;
            }));
            
        }
        #endregion

        #region 忘记密码
        private void lableBtnForgetPwd_Click(object sender, MouseButtonEventArgs e)
        {
            // 找回密码由登录服务器处理，在默认浏览器中打开它的页面
            System.Diagnostics.Process.Start(PlatformConfig.Current.ServerUrl + "member/forgetpwd?account="
                + Uri.EscapeDataString(comboBoxAccount.Text));
        }
        #endregion
    }
}
