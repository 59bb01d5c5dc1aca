/*
 * Holds one long-lived HTTP-style connection to a push server on a background thread and turns
 * each line the server sends into engine actions. Start launches Run, which loops. On each pass,
 * Download opens a TCP socket, sends a GET for the configured URL and reads bytes one at a time,
 * handing every completed line to Evaluate. Evaluate updates isAlive, averages the intervals
 * between PING lines and calls into AlteNoEngine for the other commands. When the socket ends,
 * Download closes it, and Run waits two seconds and reconnects until Stop(true) sets needToStop.
 * Stop runs on the caller's thread and closes the same socket that Download is reading.
 */
using System;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Alteno.Utils;
using Alteno.Engine;

namespace Alteno.Engine
{
    /// <summary>
    /// Keeps a socket open to the push server and evaluates the events it sends.
    /// </summary>
    public class PushConnection
    {
        /// <summary>
        /// Starting value for averageTime, set again at every reconnect; Evaluate blends it with
        /// PING intervals measured in milliseconds.
        /// </summary>
        private const long DEFAULT_AVERAGE_TIME = 100*1000;

        private const int WSAECONNABORTED = 10053;

        private string socketHost;
        private string sendUrl;
        private int port;

        /// <summary>
        /// Passed unchanged to DownloadFinished after each connection.
        /// </summary>
        private PrepareUrl.HttpStates httpId;

        /// <summary>
        /// Shared between the reading thread in Download and callers of Stop, which close it to end
        /// a blocked Receive.
        /// </summary>
        private Socket socketConn;

        /// <summary>
        /// Set by the 200 OK status line and by PING, cleared by BTL, END, LOGOFF and by
        /// CloseConnection; PushHandling reads it through IsAlive to decide whether a new
        /// connection is needed.
        /// </summary>
        private bool isAlive;
        
        /// <summary>
        /// Set only by a PING line and cleared in the same Evaluate call once the interval has been
        /// averaged.
        /// </summary>
        private bool updateTimer;
        /// <summary>
        /// Once true, Run leaves its loop and Download returns null at its next check; only
        /// Stop(true) sets it and this class never resets it, so a stopped instance does not
        /// reconnect.
        /// </summary>
        private bool needToStop;

        private bool isRun;

        public bool IsAlive
        {
            get { return isAlive; }
            set { isAlive = value; }
        }

        public bool IsRun
        {
            get 
            { 
                // A connection counts as running only while it is also alive, so IsRun reads false
                // after CloseConnection and until a 200 OK or PING line sets isAlive.
                if (!this.isAlive)
                    return false;
                else
                    return this.isRun; 
            }
            
            set 
            { 
                this.isRun = value; 
            }
        }

        // Initialize Commands time
        private long startTime = 0;
        /// <summary>
        /// Millisecond timestamps: startTime marks the start of the current PING interval, endTime
        /// the PING that closes it.
        /// </summary>
        private long endTime = 0;

        private long averageTime = 15;

        /// <summary>
        /// Number of PINGs averaged on the current connection; Run resets it to zero at every
        /// reconnect.
        /// </summary>
        private int  pingCounter = 0;
                
        public PushConnection(PrepareUrl.HttpStates id, string host ,string urlString)
        {
            // host must have the form name:port and is split at the first colon, so name:8080
            // gives socketHost name and port 8080; a host with no colon makes Substring throw, and
            // a null host leaves socketHost null and port 0.
            if (host != null)
            {
                int hostPort = host.IndexOf(":");
                
                this.socketHost = host.Substring(0 ,hostPort );

                this.port = int.Parse(host.Substring(hostPort +1 ,host.Length - hostPort - 1));

            }
            this.httpId = id;
            sendUrl = urlString;

        }

        public virtual void LogMessage(string msg)
        {
            String outMsg = "Push : " + msg;
            Logger.Log.Debug (outMsg);
        }

        public void Start() 
        {
            // Start returns at once; Run then keeps reconnecting on its own thread until
            // Stop(true).
            IsRun = true;
            Thread pushThread = new Thread(new ThreadStart(Run));
            pushThread.Start();
            Logger.Log.Debug ("start");
        }

        private void CloseConnection()
        {
            // Reached both from Download's finally block on the reading thread and from Stop on
            // the caller's thread; either way isRun and isAlive are cleared, even when closing the
            // socket threw an IOException.
            try
            {
                if (socketConn != null)
                    socketConn.Close();
            }
            catch (System.IO.IOException e) 
            {
                LogMessage("Could not close push connection :" + e.ToString());
            }
            isRun = false;
            isAlive = false;
        }

        /// <summary>
        /// Called by Run with whatever Download returned; this version only logs, so subclasses
        /// that need the result override it.
        /// </summary>
        public virtual void DownloadFinished(PrepareUrl.HttpStates id, string result, bool timedOut)
        {
            lock(this)
            {
                Logger.Log.Debug ("Push connection Finished.");
            }
        }

        /// <summary>
        /// Stop(false) only drops the current socket, so Run reconnects after its two-second pause;
        /// Stop(true) also sets needToStop so Run ends once the current Download returns.
        /// </summary>
        public virtual void Stop(bool isExitPush)
        {
            lock(this)
            {
                if (isExitPush)
                {
                    LogMessage("Canceled");
                    needToStop = true;
                }

                CloseConnection();
                Logger.Log.Debug ("end");
            }
        }

        /// <summary>
        /// needToStop is tested only after the two-second pause, so a Stop(true) during a pass
        /// still lets that pass finish before the thread ends.
        /// </summary>
        public void Run()
        {
            LogMessage("Invoke Push Run ");
            do
            {
                // DateTime ticks are 100-nanosecond units, so subtracting the fixed offset and
                // dividing by 10000 gives a millisecond count.
                startTime = (DateTime.Now.Ticks - 621355968000000000)/10000;
                averageTime = DEFAULT_AVERAGE_TIME;
                pingCounter = 0;
                string result = Download();
                DownloadFinished (httpId, result, false);

                Application.DoEvents();
                Thread.Sleep(2000);

            } while(! needToStop);
            
        }

        /// <summary>
        /// Returns null when needToStop was seen, a fixed message when ConnectSocket gave no
        /// socket, and otherwise the text collected after the last newline; every exception is
        /// logged by the catch blocks instead of escaping to Run.
        /// </summary>
        private string Download()
        {
            Logger.Log.Debug("Push: PushConnection Download Start");
            string strOutCome = "";
            string protocol = "";
            
            try 
            {
                Logger.Log.Debug("host = " + socketHost + " , port = " + port);

                socketConn = ConnectSocket(socketHost + protocol,port);

                if (socketConn == null)
                    return "Socket Connection is null";

                string request = "GET " + sendUrl + "  HTTP/1.1  \r\n\r\n" ;
                Logger.Log.Debug("sendUrl = " + sendUrl); 
                // Checked after connecting, so a Stop(true) issued during the connect skips the
                // send.
                if (needToStop) return null;

                sbyte[] temp = Alteno.Utils.SupportClass.ToSByteArray(Alteno.Utils.SupportClass.ToByteArray(request));

                Logger.Log.Debug("Push: PushConnection Socket Send");
                socketConn.Send(Alteno.Utils.SupportClass.ToByteArray(temp), 0, temp.Length, SocketFlags.None);

                Logger.Log.Debug("Push: PushConnection Socket Recevie");

                // One byte per Receive lets each newline be handled as soon as it arrives on a
                // connection the server keeps open.
                byte[] oneByte = new byte[1];

                int i = 0;

                // Read 1 byte
                while (i != -1 )
                {
                    if (needToStop) return null;

                    // i holds a byte value from 0 to 255 after this, so the loop ends only through
                    // this break when Receive returns zero or less, through needToStop, or through
                    // an exception such as one raised when Stop closes the socket.
                    i = socketConn.Receive (oneByte ,1 ,SocketFlags.None);
                    if (i <= 0)
                        break;
                    i = oneByte[0];                    

                    // '\n' == 10
                    if ( i == 10 )
                    {
                        // For the bytes P, I, N, G, CR, LF, the range test below drops CR, and LF
                        // hands PING to Evaluate before the buffer restarts; if Evaluate called
                        // Stop(true), the loop returns null at the next needToStop check.
                        Evaluate(strOutCome);
                        strOutCome = "";
                    }

                    // Only printable ASCII is kept; control bytes and bytes from 128 up are
                    // dropped.
                    if ( i > 31 && i < 128 ) 
                    {
                        char c = (char)i;
                        strOutCome = strOutCome + c;
                    }

                }
            
            } 
            catch (System.ArgumentException e)
            {
                Logger.Log.Error("Push ArgumentException " + e.ToString());
            }
            catch (System.Net.Sockets.SocketException e)
            {
                if (e.ErrorCode == WSAECONNABORTED)
                {
                    // Ignore this exception , because this is caused by an interrupted 
                    // network operation due to some reason like timeout or cancelled 
                    // command ..etc.
                }
                // For socket error code 10004, two extra seconds are waited here on top of Run's
                // pause before the error is logged like the others.
                if (e.ErrorCode == 10004)
                {
                    Application.DoEvents();
                    Thread.Sleep(2000);
                }
                Logger.Log.Error("Push SocketException " + e.ToString());
            }
            catch (System.IO.IOException e)
            {
                // IOExceptions whose text names IOCancelledException or InterruptedIOException are
                // logged as an interruption at debug level; other IOExceptions are logged as
                // errors.
                if (e != null)
                if (-1 != e.ToString().IndexOf("IOCancelledException") || -1 != e.ToString().IndexOf("InterruptedIOException"))
                {
                    LogMessage("Connection interrupted " );
                }
                else
                    Logger.Log.Error("Push IOException " + e.ToString());
            }
            catch (System.Security.SecurityException e)
            {
                Logger.Log.Error("Push SecurityException " + e.ToString());
            }
            catch (System.NullReferenceException e)
            {
                Logger.Log.Error("Push NullReferenceException " + e.ToString());
            }
            catch (Exception e)
            {
                Logger.Log.Error("Push Exception " + e.ToString());
            }
            finally
            {
                // !!!!!!!!!!!! .. CloseConnection must stay it here ..!!!!!
                CloseConnection();
            }
 
            Logger.Log.Debug("Push: PushConnection Download end");
            return strOutCome;

        }
                

        /// <summary>
        /// Drops only the current socket through Stop(false), leaving needToStop unset so that Run
        /// connects again.
        /// </summary>
        private void DownloadTimeout()
        {
            LogMessage("Timeout ... retrying to connect");
            Stop(false);
        }

        /// <summary>
        /// Commands match the whole line after uppercasing, so ping or Ping also match, while
        /// header lines, blank lines and unknown text fall through every branch. BTL, END and
        /// LOGOFF clear isAlive and call Stop(true), which ends both the read loop and the Run
        /// thread.
        /// </summary>
        private void Evaluate(string strEvent)
        {

            if ( string.CompareOrdinal(strEvent.ToUpper(), "HTTP/1.0 200 OK") == 0 )
            {
                LogMessage("Push 200 OK");
                this.isAlive = true;
            }
            else
            if ( string.CompareOrdinal(strEvent.ToUpper(), "PING") == 0 )
            {
                LogMessage("Push PING"); 
                this.isAlive = true;
                updateTimer = true;
            }
            else
            if ( string.CompareOrdinal(strEvent.ToUpper(), "BTL") == 0 )
            {
                LogMessage("Push BTL");
                this.isAlive = false;
                AlteNoEngine.Instance.RefreshBuddies(false ,null);
                this.Stop(true);
            }
            else
            if ( string.CompareOrdinal(strEvent.ToUpper(), "END") == 0 )
            {
                AlteNoEngine.Instance.RefreshBuddies(false ,null);
                LogMessage("Push END");
                this.isAlive = false;
                this.Stop(true);
            }
            else
            if ( string.CompareOrdinal(strEvent.ToUpper(), "LOGOFF") == 0 )
            {
                LogMessage("LOGOFF");
                this.isAlive = false;
                AlteNoEngine.Instance.ReLogin(false);
                this.Stop(true);
            }
            else
            if ( string.CompareOrdinal(strEvent.ToUpper(), "CALLME") == 0 )
                LogMessage("CALLME - Reserved for future use.");
            else
            if ( string.CompareOrdinal(strEvent.ToUpper(), "GCD") == 0 )
            {
                LogMessage("GCD");
                Engine.AlteNoEngine.Instance.FetchChats();
                
            }

            // With averageTime 100000, a first PING 30000 ms after connecting makes pingCounter 1
            // and the average (30000 + 100000) / 2 = 65000; another 30000 ms later gives (30000 +
            // 2 × 65000) / 3 = 53333 in integer division, so the default weighs like one extra
            // sample.
            if (isAlive && updateTimer)
            {
                updateTimer = false;
                pingCounter++;

                endTime = (DateTime.Now.Ticks - 621355968000000000)/10000;
                averageTime = ((endTime - startTime) + (pingCounter * averageTime)) / (pingCounter + 1);
                LogMessage("Event : " + strEvent + " Average : " + averageTime + " Start : " + startTime + " End : " + endTime);

                startTime = (DateTime.Now.Ticks - 621355968000000000)/10000;
            }

        }

        /// <summary>
        /// A server made only of digits and dots is parsed as an IP address; anything else is
        /// resolved through DNS, and the first listed address is used. A failed Connect throws to
        /// Download's handlers, and null is returned only when Connect returns without the socket
        /// being connected.
        /// </summary>
        private Socket ConnectSocket(string server, int port)
        {
            IPEndPoint hostEP =null;

            Regex regex = new Regex(@"^[0-9.]*$");
            Match matchRes = regex.Match(server);

            if(!matchRes.Success)
            {
                IPHostEntry ipHostInfo = System.Net.Dns.Resolve(server);

                // Uses the first Ip adress in list
                if (ipHostInfo != null && ipHostInfo.AddressList != null && ipHostInfo.AddressList.Length > 0)
                    hostEP  = new IPEndPoint(ipHostInfo.AddressList[0] ,port);
            }
            else
                hostEP  = new IPEndPoint(IPAddress.Parse(server) ,port);

            Socket socketConnection = new Socket(hostEP.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            
            socketConnection.Connect(hostEP);

           if(socketConnection.Connected)
                return socketConnection;

            return null;
        }

    }
}
