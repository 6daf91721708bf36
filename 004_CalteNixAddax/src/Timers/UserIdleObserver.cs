using System;
using System.Runtime.InteropServices;

namespace CalteNix.Addax.Timers
{
    /// <summary>
    /// Represents user idle observer. Class offers event which invokes after detecting user absence.
    /// </summary>
    public class UserIdleObserver : IDisposable
    {
        /// <summary>
        /// Provides information about the last user actions.
        /// </summary>
        private struct Lastinputinfo
        {
            /// <summary>
            /// Must hold the struct size before the call, as GetLastInputInfo requires.
            /// </summary>
            public uint CbSize;
            public uint DwTime;
        }

        /// <summary>
        /// Logout timeout in ms.
        /// </summary>
        private readonly long logoutTimeoutInMs;

        /// <summary>
        /// Timer invoked after presetted amount of time to check if user is still working in the application.
        /// </summary>
        private readonly System.Timers.Timer userIdleTimer;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="checkIntervalInMs">Checking interval in ms.</param>
        /// <param name="logoutTimeoutInMs">Logout timeout in ms.</param>
        public UserIdleObserver(double checkIntervalInMs, long logoutTimeoutInMs)
        {
            this.logoutTimeoutInMs = logoutTimeoutInMs;
            // The check runs on a thread-pool thread, so UserIdleTimeout handlers are not on the
            // UI thread.
            userIdleTimer = new System.Timers.Timer(checkIntervalInMs);
            userIdleTimer.Elapsed += UserIdleTimerOnElapsed;
            userIdleTimer.Start();
        }

        /// <summary>
        /// Notifies after logout timeout elapses.
        /// </summary>
        public event EventHandler UserIdleTimeout = (o, s) => { };

        /// <summary>
        /// Not actively working user detection.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event parameters.</param>
        private void UserIdleTimerOnElapsed(object sender, EventArgs e)
        {
            var tickCount = Environment.TickCount;
            // If GetLastInputInfo fails, idle time stays 0 and no timeout is raised.
            long idleTime = 0;
            var lastinps = new Lastinputinfo();
            lastinps.CbSize = (uint)Marshal.SizeOf(lastinps);
            lastinps.DwTime = 0;                    

            if (GetLastInputInfo(ref lastinps))
            {
                // Both values are taken as 32-bit unsigned, so the subtraction stays right when
                // the tick count wraps; for example a tick count of 5 and a last input at
                // 4294967291 give an idle time of 10.
                idleTime = unchecked((uint)tickCount - lastinps.DwTime);                
            }
            // The event fires again on every check while the user stays idle, not just once.
            if (idleTime > logoutTimeoutInMs)
                UserIdleTimeout(this, EventArgs.Empty);

        }

        /// <summary>
        /// Provides user system activity checking machanism.
        /// </summary>
        /// <param name="plii">Pointer to last user input in the system.</param>
        /// <returns>Indicating thet information about last user input was gotten successfully.</returns>
        [DllImport("user32.dll")]
        static extern bool GetLastInputInfo(ref Lastinputinfo plii);

        /// <summary>
        /// IDisposable interface implementation.
        /// </summary>
        public void Dispose()
        {
            // Detached before disposal so no further checks reach this object.
            userIdleTimer.Elapsed -= UserIdleTimerOnElapsed;
            userIdleTimer.Dispose();
        }
    }
}
