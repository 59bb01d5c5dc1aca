/*
 * Keeps one process-wide push connection and controls when it starts. InitPushConnection records
 * the host and URL from PrepareUrl and creates a first PushConnection. EnablePushHandling allows
 * starts only after that, and InvokePushHandling replaces the connection with a freshly started
 * one when it is not alive. Cancel and Disable stop the current connection; the host, URL and
 * connection live in static fields behind the single instance.
 */
using Alteno.Utils;

namespace Alteno.Engine
{
    public class PushHandling
	{	         
        private static PushHandling	instance;

        private static bool     pushAllowed;
        private static PushConnection pushConn;
        private static string host;
        private static string sendString;
        /// <summary>
        /// Set when InvokePushHandling starts a connection and cleared only by CancelPushHandling,
        /// so a connection that ends on its own blocks new starts until Cancel is called.
        /// </summary>
        private bool isRun;

		private PushHandling() :base() 
		{
            
        }

        public static PushHandling Instance
        {
            get
            {
                if (PushHandling.instance == null)
                    PushHandling.instance = new PushHandling();

                return instance;
            }
        }

        public void EnablePushHandling()
        {
            if ( pushConn != null && sendString != null)
                pushAllowed = true;
        }

        public void DisablePushHandling()
        {
            PushHandling.pushAllowed = false;

            if (pushConn != null)
                pushConn.Stop(true);
        }

        public void InvokePushHandling()
        {
            lock(this)
            {
                // A new object is made each time because a PushConnection stopped with Stop(true)
                // never reconnects; the one built by InitPushConnection only satisfies the null
                // check and is not started here.
                if (pushConn != null && pushAllowed && !pushConn.IsAlive && !isRun)
                {
                    pushConn = new PushConnection(PrepareUrl.HttpStates.HTTP_OPEN_PUSH_CONNECTION , host ,sendString);
                    pushConn.Start();
                    isRun = true;
                }
            }
        }

        public void CancelPushHandling()
        {
            lock(this)
            {
                if (pushConn != null)
                {
                    pushConn.Stop(true);
                    isRun = false;
                }
            }
        }

        public void InitPushConnection(PrepareUrl urlGenerator)
        {
        lock(this)
        {
            host = urlGenerator.GetPushHost();
            sendString = urlGenerator.GetPushSendStringUrl();
            // Later calls update host and sendString without replacing an existing connection; the
            // new values take effect when InvokePushHandling next creates one.
            if (pushConn == null)
                pushConn = new PushConnection( PrepareUrl.HttpStates.HTTP_OPEN_PUSH_CONNECTION , host , sendString);
        }
        }

        public bool IsPushKindRequest(PrepareUrl.HttpStates i_id)
        {
            switch (i_id)
            {
                case PrepareUrl.HttpStates.HTTP_STATE_GET_DELTA_BUDDIES:
                    return true ;
                case PrepareUrl.HttpStates.HTTP_STATE_GET_FULL_BUDDIES:
                    return true ;
            }

            return false ;
        }
    }
}
