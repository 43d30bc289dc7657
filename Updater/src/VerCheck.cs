/*
 * Downloads a JSON version document from the update server, compares its "Ver" value with the
 * local version, and reports the result through an event and a boolean. CheckIsNeedUpdate must
 * succeed before SaveVerFile runs, because it fills svrCfg, which SaveVerFile extends with the
 * local version and base directory and writes to ver.txt. One update window is kept in a static
 * field and cleared when it closes.
 */
using System;
using Newtonsoft.Json;
using ALRITRA.Common.Serialization;
using System.Net;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Text;

namespace Updater
{
    public class VerCheck
    {
        private string svrVerURL;
        private JObject svrCfg;
        private string svrVerConfig;

        //升级窗口
        private static UpdateWindow updateWin;

        /// <summary>
        /// 版本校验完成
        /// </summary>
        public delegate void VerCheckCompletedHandler(object sender, bool isNeedUpdate, decimal localVer, decimal svrVer,JObject verConfig);
        /// <summary>
        /// 版本校验完成事件
        /// </summary>
        public event VerCheckCompletedHandler VerCheckCompleted;

        string updatePath;
        string vername;
        decimal localver;

        public string UpdatePath
        {
            get { return updatePath; }
            set { updatePath = value; }
        }

        public string Name
        {
            get { return vername; }
            set { vername = value; }
        }

        public decimal LocalVer
        {
            get { return localver; }
            set { localver = value; }
        }

        bool openHitWindow;

        public bool IsOpengHitWindow
        {
            get { return openHitWindow; }
            set { openHitWindow = value; }
        }


        public bool CheckIsNeedUpdate()
        {
            // UpdatePath is joined directly to "ver.html", so it needs a trailing separator such
            // as "/".
            svrVerURL = string.Format("{0}ver.html",UpdatePath);

            decimal svrVer;

            if (!GetWeb(svrVerURL, out svrVerConfig))
                return false;

            if (string.IsNullOrEmpty(svrVerConfig)) return false;

            svrCfg = (JObject)JsonHelper.DeserializeObject(svrVerConfig);

            if (svrCfg == null) return false;

            svrVer = JsonHelper.GetDecimal(svrCfg, "Ver", 0);

            // A Ver of 0, which is also the fallback passed in, counts as no update, and the event
            // is not raised.
            if (svrVer == 0) return false;

            // Subscribers are notified only after a successful fetch and parse.
            if (VerCheckCompleted != null)
                VerCheckCompleted(this, svrVer > LocalVer, LocalVer, svrVer, svrCfg);

            // The comparison is strict: server 1.2 against local 1.2 gives false, and server 1.3
            // gives true.
            return svrVer > LocalVer;
        }

        public void SaveVerFile()
        {
            // JObject.Add throws on an existing key, so a second call needs a fresh
            // CheckIsNeedUpdate first.
            svrCfg.Add("AppVer", LocalVer);
            svrCfg.Add("AppPath", AppDomain.CurrentDomain.BaseDirectory);


            string path = string.Format("{0}\\ver.txt", AppDomain.CurrentDomain.BaseDirectory);

            File.WriteAllText(path, JsonHelper.SerializeObject(svrCfg), Encoding.UTF8);
        }

        /// <summary>
        /// 获取HTML源代码
        /// </summary>
        public bool GetWeb(string strURL, out string result)
        {
            try
            {
                HttpWebRequest Req = (HttpWebRequest)HttpWebRequest.Create(strURL);

                Req.Method = "GET";
                Req.ContentType = "text/html;charset=utf-8";
                // Disposed on every path, so a failed read also releases the connection.
                using (HttpWebResponse Response = (HttpWebResponse)Req.GetResponse())
                {
                    Stream stream = Response.GetResponseStream();//获取响应的字符串流 
                    StreamReader sr = new StreamReader(stream, Encoding.UTF8); //创建StreamReader对象
                    result = sr.ReadToEnd();//从头读到尾

                    sr.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                // On failure, result holds the exception message rather than page content, so
                // callers must check the return value first.
                result = ex.Message;
                return false;
            }
        }

        public static void UpdateWindow()
        {
            // The Closed handler nulls the field, so the next call creates a new window instead of
            // reusing the closed one.
            if (updateWin == null)
            {
                updateWin = new UpdateWindow();
                updateWin.Closed += new EventHandler(updateWin_Closed);
            }

            updateWin.Show();
        }

        static void updateWin_Closed(object sender, EventArgs e)
        {
            updateWin = null;
        }

    }
}
