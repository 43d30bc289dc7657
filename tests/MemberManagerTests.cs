using System.Threading;
using MemberManager;
using MemberManager.Model;
using ZENRATOR.Model;
using Xunit;

namespace ZENRATOR.Tests
{
    [Collection("Static state")]
    public class MemberManagerTests
    {
        private static Result Login(string account, string password)
        {
            Result result = null;
            LoginData data = new LoginData();
            data.Account = account;
            data.Password = password;
            data.Callback = (r, d) => result = r;
            Context.Login(data);
            return result;
        }

        [Fact]
        public void SavedAccountReplacesTheSameAccountAndComesFirst()
        {
            Platform.AppDataFolder = TempFolder.Create();
            Assert.Empty(DataHelper.GetLoginAccounts());
            DataHelper.SaveLoginAccount(new LoginAccount { Account = "a@x.cn", Password = "1" });
            DataHelper.SaveLoginAccount(new LoginAccount { Account = "b@x.cn", Password = "2" });
            DataHelper.SaveLoginAccount(new LoginAccount { Account = "a@x.cn", Password = "3", IsAutoLogin = true, IsRemember = true });

            var accounts = DataHelper.GetLoginAccounts();
            Assert.Equal(2, accounts.Count);
            Assert.Equal("a@x.cn", accounts[0].Account);
            Assert.Equal("3", accounts[0].Password);
            Assert.True(accounts[0].IsAutoLogin);
            Assert.Equal("b@x.cn", accounts[1].Account);
        }

        [Fact]
        public void RegisteredAccountLogsInOnlyWithItsPassword()
        {
            PlatformConfig.Current.ServerUrl = StandIn.Start();

            Result registered = Context.Register("a@x.cn", "小明", "e10adc3949ba59abbe56e057f20f883e");
            Assert.True(registered.Succeed);
            Result again = Context.Register("a@x.cn", "小红", "x");
            Assert.False(again.Succeed);
            Assert.False(string.IsNullOrEmpty(again.Message));

            Result logined = Login("a@x.cn", "e10adc3949ba59abbe56e057f20f883e");
            Assert.True(logined.Succeed);
            IMember member = (IMember)((object[])logined.Data)[0];
            Assert.Equal("小明", member.Name);
            Assert.Equal(((IMember)registered.Data).Id, member.Id);

            Result wrong = Login("a@x.cn", "bad");
            Assert.False(wrong.Succeed);
            Assert.False(string.IsNullOrEmpty(wrong.Message));
            Assert.False(Login("nobody@x.cn", "bad").Succeed);
        }

        [Fact]
        public void LoginWhereNothingListensCallsBackOnAWorkerThreadWithAMessage()
        {
            PlatformConfig.Current.ServerUrl = string.Format("http://127.0.0.1:{0}/", StandIn.FreePort());
            Result result = null;
            int callbackThread = 0;
            ManualResetEvent done = new ManualResetEvent(false);
            LoginData data = new LoginData();
            data.Account = "a@x.cn";
            data.Password = "x";
            data.IsAsync = true;
            data.Callback = (r, d) => { result = r; callbackThread = Thread.CurrentThread.ManagedThreadId; done.Set(); };

            Context.Login(data);

            Assert.True(done.WaitOne(30000));
            Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, callbackThread);
            Assert.False(result.Succeed);
            Assert.False(string.IsNullOrEmpty(result.Message));
        }
    }
}
