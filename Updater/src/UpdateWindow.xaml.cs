using System;
using System.IO;
using System.Text;
using System.Windows;
using ALRITRA.Common.Serialization;
using Newtonsoft.Json.Linq;

namespace Updater
{
    /// <summary>
    /// 告诉会员有新版本：显示程序目录下 ver.txt（VerCheck.SaveVerFile 所写）的内容
    /// </summary>
    public partial class UpdateWindow : Window
    {
        public UpdateWindow()
        {
            InitializeComponent();

            JObject verCfg = (JObject)JsonHelper.DeserializeObject(File.ReadAllText(string.Format("{0}\\ver.txt", AppDomain.CurrentDomain.BaseDirectory), Encoding.UTF8));
            labelVer.Content = string.Format("发现新版本：{0}", JsonHelper.GetDecimal(verCfg, "Ver", 0));
            StringBuilder info = new StringBuilder();
            foreach (var item in verCfg)
            {
                info.AppendLine(string.Format("{0}：{1}", item.Key, item.Value));
            }
            textBoxInfo.Text = info.ToString();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
