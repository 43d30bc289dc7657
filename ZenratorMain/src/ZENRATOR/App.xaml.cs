/*
 * Runs the application as a single instance and, outside debugging, turns unhandled UI-thread
 * exceptions into a bug feedback dialog. The constructor claims a named mutex; a second instance
 * shows a notice and exits before startup runs. OnStartup then sets the debug flag, and only in
 * non-debug runs hooks the dispatcher handler that opens BugFeedbackForm, whose send event posts
 * the exception and tracker to the server.
 */
using System;
using System.Windows;
using System.Threading;
using System.Windows.Forms;
using ZENRATOR.Model;
using System.Reflection;
using System.Diagnostics;
using Main;
using System.IO;
using ZENRATOR.Main;
using ZENRATOR.Ajax;
using ALRITRA.Common.Serialization;

namespace ZENRATOR
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Kept in a field so the named mutex stays referenced for the life of the App.
        /// </summary>
        System.Threading.Mutex mutex = null;

        public App()
        {
            this.Startup += new StartupEventHandler(App_Startup);

           // 程序唯一性实现
            bool ret=false;
            // ret is true only when this call created the mutex; since it is owned from creation,
            // a later instance gets false.
            mutex = new Mutex(true, "WpfMuerterrrterterttex",out ret);

            if(!ret)
            { // 已有一个程序存在
                // MutexWindow closes itself after three seconds, so ShowDialog returns and the
                // process then ends.
                var win = new ZenratorMain.MutexWindow();
                win.ShowDialog();

                System.Environment.Exit(0);
            }


        }

        void App_Startup(object sender, StartupEventArgs e)
        {

        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // 是否是调试状态程序,需要特殊处理
            base.OnStartup(e);

            string file = this.GetType().Assembly.Location;

            // Debug mode is on with an attached debugger or a marker file beside the assembly,
            // e.g. App.exe.debug next to App.exe.
            if (System.Diagnostics.Debugger.IsAttached || 
                File.Exists(String.Format("{0}.debug", file )) )
            {
                Platform.IsDebug = true;             
            }
            else
            {
                Platform.IsDebug = false;
                System.Windows.Application.Current.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
            }

            return;


        }

        void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            ExceptionFeedback(e.Exception);                        
        }


        void ExceptionFeedback(Exception exception)
        {

            BugFeedbackForm fb = new BugFeedbackForm();
            fb.Exception = exception;
            fb.TopMost = true;
            fb.OnSendFeedback += new BugFeedbackForm.SendFeedbackEvent(fb_OnSendFeedback);
                  
            fb.ShowDialog();
        }

        void fb_OnSendFeedback(object sender , Exception exception, Tracker tracker)
        {
            // This runs inside the error handler, so a failed send is told to the user and
            // raises no new error.
            try
            {
                WebContext.CurrentContext.Send(PlatformConfig.Current.ServerUrl + "feedback", "POST", "application/json;charset=utf-8",
                    JsonHelper.SerializeObject(new { Exception = exception.ToString(), Tracker = tracker }));
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("反馈发送失败：" + ex.Message);
            }
        }

    }
}
