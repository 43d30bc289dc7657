/*
 * Notice shown when another instance already runs; it closes itself three seconds after loading,
 * which lets the caller's ShowDialog return.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZenratorMain
{
	/// <summary>
	/// MutexWindow.xaml 的交互逻辑
	/// </summary>
	public partial class MutexWindow : Window
	{
        private DispatcherTimer timer = null;

        public MutexWindow()
		{
			this.InitializeComponent();
		}

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            timer = new DispatcherTimer();
            timer.Tick += new EventHandler(timer_Tick);
            timer.Interval = TimeSpan.FromSeconds(3);
            timer.Start();
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick fires only once before the window closes.
            timer.Stop();
            this.Close();
        }



	}
}
