// STAND-IN: the sign-in, sync and update servers are services this project can't have. This is a
// plain stand-in for them, run on this machine only: it registers accounts and logs them in
// against the MD5 password it holds, keeps the last rows synced per member and table, serves
// a ver.html file, shows a password page that resets nothing and prints the crash feedback it is
// sent. Everything is held in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

namespace ServerStandIn
{
    public class StandInServer
    {
        private class Account
        {
            public int Id;
            public string Name;
            public string Password;
        }

        private HttpListener listener = new HttpListener();
        private string verFile;
        private Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private Dictionary<string, string> syncedRows = new Dictionary<string, string>();

        /// <summary>
        /// verFile: the ver.html to serve, or null
        /// </summary>
        public StandInServer(string host, int port, string verFile)
        {
            this.verFile = verFile;
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", host, port));
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Listen);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string reply;
            lock (accounts)
            {
                if (path == "/member/register")
                {
                    reply = Register(HttpUtility.ParseQueryString(body)).ToString();
                }
                else if (path == "/member/login")
                {
                    reply = Login(HttpUtility.ParseQueryString(body)).ToString();
                }
                else if (path == "/member/forgetpwd")
                {
                    reply = ForgetPassword(context.Request.QueryString["account"] ?? "");
                }
                else if (path == "/feedback")
                {
                    Console.WriteLine(body);
                    reply = "{\"Succeed\":true}";
                }
                else if (path.StartsWith("/sync/"))
                {
                    string key = context.Request.QueryString["member"] + path;
                    if (context.Request.HttpMethod == "POST")
                    {
                        syncedRows[key] = body;
                    }
                    reply = syncedRows.ContainsKey(key) ? syncedRows[key] : "[]";
                }
                else if (path == "/ver.html" && verFile != null)
                {
                    reply = File.ReadAllText(verFile, Encoding.UTF8);
                }
                else
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "text/html;charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JObject Register(NameValueCollection form)
        {
            string account = form["account"];
            if (string.IsNullOrEmpty(account) || accounts.ContainsKey(account))
            {
                return Failed("该帐号已被注册");
            }
            Account item = new Account();
            item.Id = accounts.Count + 1;
            item.Name = form["name"];
            item.Password = form["password"];
            accounts.Add(account, item);
            return Succeed(account, item);
        }

        private JObject Login(NameValueCollection form)
        {
            string account = form["account"] ?? "";
            if (!accounts.ContainsKey(account))
            {
                return Failed("帐号不存在");
            }
            Account item = accounts[account];
            if (item.Password != form["password"])
            {
                return Failed("密码错误");
            }
            return Succeed(account, item);
        }

        /// <summary>
        /// The password page: it names the account and whether the stand-in holds it, and
        /// resets nothing.
        /// </summary>
        private string ForgetPassword(string account)
        {
            return string.Format("<html><body><p>ServerStandIn: the stand-in's password page. It resets nothing.</p>"
                + "<p>Account: {0}. {1}</p></body></html>", HttpUtility.HtmlEncode(account),
                accounts.ContainsKey(account) ? "The stand-in holds this account." : "The stand-in holds no such account.");
        }

        private static JObject Succeed(string account, Account item)
        {
            JObject member = new JObject();
            member["Id"] = item.Id;
            member["Name"] = item.Name;
            member["Account"] = account;
            member["UserType"] = 1;
            JObject result = new JObject();
            result["Succeed"] = true;
            result["Data"] = member;
            return result;
        }

        private static JObject Failed(string message)
        {
            JObject result = new JObject();
            result["Succeed"] = false;
            result["Message"] = message;
            return result;
        }
    }
}
