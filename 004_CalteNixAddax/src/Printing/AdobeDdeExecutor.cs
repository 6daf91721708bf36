using System;
using System.IO;
using System.Diagnostics;
using NDde.Client;
using CalteNix.Addax.Config;
using log4net;

namespace CalteNix.Addax.Printing
{
    /// <summary>
    /// Drives the PDF reader over DDE: starts its process when needed, opens a DDE conversation on
    /// the "Control" topic and sends bracketed command strings.
    /// </summary>
    public sealed class AdobeDdeExecutor
    {
        #region Private Members
        private readonly static ILog log = LogManager.GetLogger(typeof(AdobeDdeExecutor));
        private readonly static ILog Log = LogManager.GetLogger(typeof(AdobeDdeExecutor));

        private readonly DdeClient mClient;

        private Process ddeServerProccess;
        private bool isServerRunning;

        private bool serverProccessExited;
        /// <summary>
        /// Per-command DDE timeout in milliseconds, used by ExecuteCommand.
        /// </summary>
        private int timeout = 5000;
        #endregion

        #region Constructors
        public AdobeDdeExecutor()
        {
            string ddeAdobeName = Configuration.Root["Printing"]["AcrobatReader"]["DdeServerName"].SimpleValue;
            mClient = new DdeClient(ddeAdobeName, "Control");
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Uruchom komunikację w DDE z Adobe Reader.
        /// </summary>
        /// <returns>True, jeżeli komunikacja została nawiązana, w przeciwnym przypadku false.</returns>
        public bool Connect()
        {
            // When not connected the reader is started first, because the DDE server exists only
            // while its process runs.
            if (!mClient.IsConnected)
            {
                StartServer();

                if (!isServerRunning) throw new Exception(string.Format("nie udalo się uruchomić wydruku."));

                int numTries = 0, dderesult = 1;

                // The reader may accept DDE only some time after it starts, so connecting is
                // retried up to 10 times with one second between tries, which can block for about
                // 10 s.
                while (numTries < 10 && dderesult != 0)
                {
                    dderesult = mClient.TryConnect();
                    System.Threading.Thread.Sleep(1000);
                    numTries++;
                }

                if (dderesult != 0)
                    throw new Exception(string.Format("Brak Połączenia z adobede", (DdeError)dderesult));
            }

            return mClient.IsConnected;
        }

        /// <summary>
        /// Zakończ komunikację w DDE z Adobe Reader
        /// </summary>
        public void Disconnect()
        {
            if (isServerRunning)
            {
                if (!mClient.IsConnected) return;

                try
                {
                    mClient.Disconnect();
                }
                catch (Exception err)
                {
                    log.Error(err);
                }
            }
        }

        /// <summary>
        /// Start the DDE server.
        /// </summary>
        public void StartServer()
        {
            MemoryStream errStream = new MemoryStream();
            MemoryStream outStream = new MemoryStream();

            if (!isServerRunning)
            {
                ddeServerProccess = new Process()
                {
                    StartInfo = { FileName = Configuration.Root["Printing"]["AcrobatReader"]["AcrobatReaderPath"].SimpleValue, },
                    EnableRaisingEvents = true,
                };

                ddeServerProccess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                ddeServerProccess.StartInfo.CreateNoWindow = true;

                serverProccessExited = false;
                ddeServerProccess.Exited += new System.EventHandler(this.ServerProccessExited);
                ddeServerProccess.Start();

                // Waits until the reader is idle for input so the first connect has a chance to
                // succeed; if it has already exited, the Exited handler has cleared the running
                // flag.
                ddeServerProccess.WaitForInputIdle();

                isServerRunning = !serverProccessExited;
            }
        }

        /// <summary>
        /// Blokuj bieżący proces do czasu zatrzymania servera Adobe.
        /// </summary>
        public void WaitForServerExit()
        {
            if (isServerRunning) ddeServerProccess.WaitForExit();
        }

        /// <summary>
        /// Blokuj bieżący proces do czasu zatrzymania servera Adobe lub upływu zadanego czasu.
        /// </summary>
        /// <param name="miliseconds">Czas w ms lub -1</param>
        /// <returns>True, jeżeli server zakończył działanie lub false, gdy upłynął czas.</returns>
        public bool WaitForServerExit(int miliseconds)
        {
            // Returns true right away when no server is running; -1 waits with no limit.
            return !isServerRunning || ddeServerProccess.WaitForExit(miliseconds);
        }

        /// <summary>
        /// Czas w mili sekundach w którym wykonywana jest transakcja DDE.
        /// Domyślnie 5000.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Timeout must be greater than 0.</exception>
        public int Timeout
        {
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("AdobeDdeExecutor.Timeout must be greater than 0.");
                else
                    timeout = value;
            }
        }

        /// <summary>
        /// Zakończ serwer.
        /// </summary>
        public bool AppExit()
        {
            return ExecuteCommand("[AppExit]");
        }

        /// <summary>
        /// Otwórz plik.
        /// </summary>
        /// <param name="fileName">Ścieżka do pliku do otwarcia.</param>
        public void DocOpen(string fileName)
        {
            string command = "[DocOpen(\"" + fileName + "\")]";
            ExecuteCommand(command);
        }

        /// <summary>
        /// Zamknij plik.
        /// </summary>
        /// <param name="fileName">Ścieżka do pliku do zamknięcia.</param>
        public void DocClose(string fileName)
        {
            string command = "[DocClose(\"" + fileName + "\")]";
            ExecuteCommand(command);
        }

        /// <summary>
        /// Wydrukuj cały plik na domyślnej drukarce bez żadnych okien dialogowych.
        /// </summary>
        /// <param name="fileName">Ścieżka do pliku do wydrukowania.</param>
        public void FilePrintSilent(string fileName)
        {
            string command = "[FilePrintSilent(\"" + fileName + "\")]";
            ExecuteCommand(command);
        }

        /// <summary>
        /// Wydrukuj cały plik w standardowym oknie drukowania.
        /// </summary>
        /// <param name="fileName">Ścieżka do pliku do wydrukowania.</param>
        public void FilePrint(string fileName)
        {
            string command = "[FilePrint(\"" + fileName + "\")]";
            ExecuteCommand(command);
        }

        /// <summary>
        /// Wydrukuj plik na wybranej drukarce.
        /// </summary>
        /// <param name="fileName">Ścieżka do pliku do wydrukowania.</param>
        /// <param name="printerName">Nazwa drukarki, na której ma być wydrukowany plik.</param>
        public void FilePrintTo(string fileName, string printerName)
        {
            // Backslashes in the path are doubled for this command only; the other commands pass
            // the path as given.
            string fileName2 = fileName.Replace("\\", "\\\\");
            string command = string.Format("[FilePrintTo(\"{0}\",\"{1}\",\"\",\"\")]", fileName2, printerName);
            ExecuteCommand(command);
        }
        #endregion

        #region Helpers
        private void ServerProccessExited(object sender, System.EventArgs e)
        {
            // Unhooks itself so that a process which has exited cannot raise this handler again.
            if (ddeServerProccess != null) ddeServerProccess.Exited -= ServerProccessExited;
            serverProccessExited = true;
            isServerRunning = false;
        }

        private bool ExecuteCommand(string ddeExecutionString)
        {
            // DDE execute strings are limited to 255 characters here, so long file paths make
            // every file command throw.
            if (ddeExecutionString == null || ddeExecutionString.Length > 255)
                throw new Exception("Adobe De nieprawidłowa komenda wykonywania");
            if (!Connect()) return false;

            // A failing execute is only logged; the method still returns true after a successful
            // connect.
            int ddeErrorCode = mClient.TryExecute(ddeExecutionString, timeout);
            if (ddeErrorCode != 0) Log.Error("Wyjątek podczas wykonania metody adobe de." + ddeErrorCode);

            return true;
        }

        private void DisposeDdeClient(Action<DdeClient> postClientDisposeAction)
        {
            try
            {
                Disconnect();
            }
            finally
            {
                mClient.Dispose();
                postClientDisposeAction.Invoke(mClient);
            }
        }

        /// <summary>
        /// Kończy serwer DDE, jeżeli ten nie został zatrzymany
        /// oraz zwalnia zasoby wywołując metodę <code>DdeClient.Dispose()</code>.
        /// </summary>
        /// <param name="postClientDisposeAction">Akacja wywoływana po wywołaniu <code>Dispose()</code>.</param>
        private void CleanUp(Action<DdeClient> postClientDisposeAction)
        {
            if (ddeServerProccess != null)
            {
                // The reader is asked to exit over DDE before the client is disposed, since that
                // request needs a live connection; the wait afterwards is capped at 100 ms.
                StopServer();
                WaitForServerExit(100);

                try
                {
                    DisposeDdeClient(postClientDisposeAction);
                }
                finally
                {
                    ddeServerProccess.Dispose();
                    ddeServerProccess = null;
                }
            }
            else
            {
                DisposeDdeClient(postClientDisposeAction);
            }
        }

        /// <summary>
        /// Zakończ serwer DDE o ile ten ciągle działa.
        /// </summary>
        private void StopServer()
        {
            if (isServerRunning) AppExit();
        }

        /// <summary>
        /// Zwalnia wszystkie zasoby używane przez servery DDE.
        /// </summary>
        public void Dispose()
        {
            this.CleanUp(ddeClient => ddeClient.Context.Dispose());
        }
        #endregion

        public enum DdeError
        {
            InvalidParams = -3,
            NoConnected = -2,
            IsDisposed = -1,
            DMLERR_ADVACKTIMEOUT = 0x4000, /* request to establish a DDE conversation timed out */
            DMLERR_BUSY = 0x4001, /* tranaction failed because DDE service was busy */
            DMLERR_DATAACKTIMEOUT = 0x4002, /* pipe send timed out */
            DMLERR_DLL_NOT_INITIALIZED = 0x4003, /* app tried to call a DDE rpocedure before the
					   * DMLERR_POSTMSG_FAILEDLL was initialzized */
            DMLERR_DLL_USAGE = 0x4004, /* improper app usage. e.g. client issued an XTYP_EXECUTE
					   * from within an XTYPE_CONNECT_CONFIRMed callback */
            DMLERR_EXECACKTIMEOUT = 0x4005, /* transaction timed out waiting for an _ACK or _DATA pkt */
            DMLERR_INVALIDPARAMETER = 0x4006, /* an input parameter or combination of input pramaters
						   * to a dde route is illegal */
            DMLERR_LOW_MEMORY = 0x4007, /* allocation of memeory by a DDE procedure failedL */
            DMLERR_MEMORY_ERROR = 0x4008, /* allocation error */
            DMLERR_NOTPROCESSED = 0x4009, /* transaction failed for some reason. (please retry) */
            DMLERR_NO_CONV_ESTABLISHED = 0x400a, /* client's attempt to establish a DDE initialized
						  * conversation failed */
            DMLERR_POKEACKTIMEOUT = 0x400b, /* timeout waiting for an _ACK response to a poke
					   * transaction. probably due to deadlock. */
            DMLERR_POSTMSG_FAILED = 0x400c, /* internal error in DDE implementation */
            DMLERR_REENTRANCY = 0x400d, /* conversation was busy servicing another transaction */
            DMLERR_SERVER_DIED = 0x400e, /* client's advise loop transaction failed because the server
					 * app unexpectedly died, terminated, deadlocked, or otherwise failed
					 * to respond. */
            DMLERR_SYS_ERROR = 0x400f, /* system error, such as a communications error(eg net card failure) */
            DMLERR_UNADVACKTIMEOUT = 0x4010, /* timeout waiting for a response to an _UNADVISE request */
            DMLERR_UNFOUND_QUEUE_ID = 0x4011 /* unknown transaction ID used in an API call (should not happen) */

        }
    }

}
