using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalteNix.Addax.Controls;

namespace CalteNix.Addax.Views
{
    /// <summary>
    /// Provides generic status window, used to display message about process status.
    /// </summary>
    public partial class StatusWindow : AdvancedWindow
    {
        /// <summary>
        /// Timer, when elapses closes status window.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Initializes window along with message and starts timer.
        /// After the given number of seconds closes window.
        /// </summary>
        /// <param name="message"> Message that should be displayed. </param>
        public StatusWindow(string message, int seconds = 1, double left = 50.0, double top = 100.0)
        {
            InitializeComponent();

            MessageBlock.Text = message;
            MessageBlock.UpdateLayout();

            // The timer is created on Loaded, so the countdown starts once the window is shown,
            // not when it is constructed.
            Loaded += (s, args) =>
                          {
                              timer = new DispatcherTimer();
                              timer.Interval = new TimeSpan(0, 0, seconds);
                              timer.Tick += (o, t) =>
                                                {
                                                    // Stopped before closing so the tick cannot fire a
                                                    // second Close.
                                                    timer.Stop();
                                                    Close();
                                                };
                              timer.Start();
                          };

            // left/top give the window's centre. With the XAML size 300x100 and the defaults
            // 50/100, the top-left corner lands at (-100, 50).
            Left = left - Width/2;
            Top = top - Height/2;
        }
    }
}
