/*
 * Implements a self-closing notice window. On first activation it formats Message with
 * TimeoutSeconds and starts a one-second timer. Each tick counts down, updates Seconds and
 * MessageFormatted on the UI thread, and closes the window at zero. Message and TimeoutSeconds
 * must be set before the window is shown, because they are read on activation. Message is used as
 * a composite format string with the seconds as item {0}.
 */
namespace GarriVel.GraphicsAmplifier.ServiceController.Views.Xaml
{
    using System;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using CommonTools;
    using CommonTools.Classes;

    /// <summary>
    /// Interaction logic for TimeoutDialog.xaml
    /// </summary>
    public partial class TimeoutDialog : FXWindow
    {
        /// <summary>
        /// Registered as dependency properties so they take part in WPF data binding and change
        /// notification.
        /// </summary>
        private static readonly DependencyProperty messageProperty = DependencyProperty.Register("Message", typeof(string), typeof(TimeoutDialog));

        private static readonly DependencyProperty messageFormattedProperty = DependencyProperty.Register("MessageFormatted", typeof(string), typeof(TimeoutDialog));

        private static readonly DependencyProperty timeoutSecondsProperty = DependencyProperty.Register("TimeoutSeconds", typeof(int), typeof(TimeoutDialog));

        private static readonly DependencyProperty secondsProperty = DependencyProperty.Register("Seconds", typeof(int), typeof(TimeoutDialog));

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the handler marshals UI
        /// updates through the Dispatcher.
        /// </summary>
        private Timer timer = new Timer { Interval = 1000 };

        private int timeoutCounter;

        public TimeoutDialog()
            : base()
        {
            this.InitializeComponent();
            this.imageIcon.Source = SystemIconLoader.Information;
        }

        public string Message
        {
            get { return (string)this.GetValue(messageProperty); }
            set { this.SetValue(messageProperty, value); }
        }

        private string MessageFormatted
        {
            get { return (string)this.GetValue(messageFormattedProperty); }
            set { this.SetValue(messageFormattedProperty, value); }
        }

        public int TimeoutSeconds
        {
            get { return (int)this.GetValue(timeoutSecondsProperty); }
            set { this.SetValue(timeoutSecondsProperty, value); }
        }

        public int Seconds
        {
            get { return (int)this.GetValue(secondsProperty); }
            set { this.SetValue(secondsProperty, value); }
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// OnActivated fires again whenever the window regains focus; the Enabled check keeps the
        /// countdown from restarting and the Elapsed handler from being attached twice.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (this.timer.Enabled)
            {
                return;
            }

            this.MessageFormatted = string.Format(this.Message, this.TimeoutSeconds);
            this.timeoutCounter = this.TimeoutSeconds;
            this.timer.Elapsed += this.timer_Elapsed;
            this.timer.Start();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Releases the timer when the window closes.
            this.timer.Dispose();
            base.OnClosed(e);
        }

        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Example with TimeoutSeconds 3: the first two ticks leave 2 and 1, which refresh the
            // text, and the third tick reaches 0, stops the timer and closes the window about
            // three seconds after activation. A TimeoutSeconds of 0 or less closes on the first
            // tick.
            this.timeoutCounter -= 1;
            if (this.timeoutCounter <= 0)
            {
                this.timer.Stop();
                if (this.Dispatcher.CheckAccess())
                {
                    this.closeWindow();
                }
                else
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(this.closeWindow));
                }
            }
            else
            {
                if (this.Dispatcher.CheckAccess())
                {
                    this.refreshTimeout(this.timeoutCounter);
                }
                else
                {
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<int>(this.refreshTimeout), this.timeoutCounter);
                }
            }
        }

        private void refreshTimeout(int seconds)
        {
            this.Seconds = seconds;
            this.MessageFormatted = string.Format(this.Message, seconds);
        }

        private void closeWindow()
        {
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Lets the window be moved by dragging it anywhere with the left mouse button.
            this.DragMove();
        }
    }
}
