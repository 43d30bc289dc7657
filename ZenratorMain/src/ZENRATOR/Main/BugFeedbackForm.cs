using System;
using System.Windows.Forms;

namespace ZENRATOR.Main
{
    /// <summary>
    /// 错误反馈窗口：显示异常，点“发送反馈”触发 OnSendFeedback 后关闭
    /// </summary>
    public class BugFeedbackForm : Form
    {
        public delegate void SendFeedbackEvent(object sender, Exception exception, Tracker tracker);

        public event SendFeedbackEvent OnSendFeedback;

        private TextBox textBoxException;

        private Exception exception;
        public Exception Exception
        {
            get { return exception; }
            set
            {
                exception = value;
                textBoxException.Text = exception == null ? "" : exception.ToString();
            }
        }

        public BugFeedbackForm()
        {
            Text = "程序错误";
            Width = 520;
            Height = 360;
            StartPosition = FormStartPosition.CenterScreen;

            textBoxException = new TextBox();
            textBoxException.Multiline = true;
            textBoxException.ReadOnly = true;
            textBoxException.ScrollBars = ScrollBars.Both;
            textBoxException.Dock = DockStyle.Fill;

            Button btnSend = new Button();
            btnSend.Text = "发送反馈";
            btnSend.Dock = DockStyle.Bottom;
            btnSend.Click += new EventHandler(btnSend_Click);

            Controls.Add(textBoxException);
            Controls.Add(btnSend);
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            if (OnSendFeedback != null)
            {
                OnSendFeedback(this, exception, new Tracker { Version = PlatformConfig.Current.Version, Time = DateTime.Now });
            }
            Close();
        }
    }

    /// <summary>
    /// 随错误反馈一起交出的跟踪信息
    /// </summary>
    public class Tracker
    {
        /// <summary>
        /// 程序版本
        /// </summary>
        public decimal Version { get; set; }

        /// <summary>
        /// 发送反馈的时间
        /// </summary>
        public DateTime Time { get; set; }
    }
}
