using System.Threading;
using RallaVik.Common;



namespace RallaVik.Serialization
{
    public class WebChannel : BaseChannel
    {

        private string httpUri;
        private string connectionString;
        private WebSocket webSocket;
        private string host;
        private int port;
        private Thread pollingThread;

        public WebChannel()
        {
            this.httpUri = null;
        }

        public WebChannel(string host)
        {
            this.HttpUri = host;
        }

        public override int ReadTimeOut
        {
            get { return this.WebSocket.ReadTimeout; }
            set { this.WebSocket.ReadTimeout = value; }
        }

        public bool IsDataAvailable
        {
            get { return this.WebSocket.IsDataAvailable; }
        }

        public bool IsConnected
        {
            get { return this.WebSocket.Connected; }
        }

        public string HttpUri
        {
            get { return this.httpUri; }
            set
            {
                this.WebSocket.HttpUri = value;
                this.httpUri = value;
            }
        }

        public string HostName
        {
            get { return this.host; }
        }

        public int PortNumber
        {
            get { return this.port; }
        }

        public void SetDestination(string hostName, int portNumber)
        {
            // Changing the destination drops a live connection first.
            if (this.WebSocket.Connected)
            {
                this.Disconnect();
            }
            this.host = hostName;
            this.port = portNumber;
        }

        public string ConnectionString
        {
            get { return this.connectionString; }
            set {

                if (this.webSocket == null)
                {
                    this.webSocket = new WebSocket();                    
                }

                // The timeout is applied again on every assignment, including to a socket that
                // already existed.
                this.webSocket.ReadTimeout = 10000;
                this.webSocket.ConnectionString = value;
                this.connectionString = value;
            }
        }

        public WebSocket WebSocket
        {
            get
            {
                // The field is assigned before ReadTimeOut is set, since that property goes back
                // through this getter.
                if (this.webSocket == null)
                {
                    this.webSocket = new WebSocket();
                    this.webSocket.HttpUri = this.httpUri;
                    this.ReadTimeOut = 10000;
                }
                return webSocket;
            }
            set
            {
                // Replacing the socket first stops polling and closes the old one.
                this.Disconnect();
                this.webSocket = value;
            }
        }

        public void Connect()
        {
            // The getter creates the socket if needed, so the field is non-null when the polling
            // thread takes its method.
            this.WebSocket.Connect();
            this.pollingThread = new Thread(webSocket.PollWebServer);
            this.pollingThread.Start();
        }

        public void Disconnect()
        {
            if (this.pollingThread != null && this.pollingThread.IsAlive)
            {
                this.pollingThread.Abort();
                this.pollingThread.Join();
                this.pollingThread = null;
            }
            if (this.webSocket != null)
            {
                if (this.webSocket.Connected)
                {
                    this.webSocket.Close();
                }
                // The next use of WebSocket builds a new socket with the stored HttpUri.
                this.webSocket = null;
            }
        }

        protected override void Write(byte[] data, int offset, int count)
        {            
            this.WebSocket.Send(data, offset, count);

            // The polling thread is interrupted after each send and before each read.
            pollingThread.Interrupt();
        }

        protected override int Read(byte[] data, int offset, int count)
        {
            int actuallyRead = 0;
            pollingThread.Interrupt();
            // Loops over partial receives until count bytes arrive. A result of zero or less ends
            // the loop, so fewer bytes than asked may be returned.
            while (actuallyRead < count)
            {
                int receiveResult = this.WebSocket.Receive(data, 
                    offset + actuallyRead, count-actuallyRead);
                if (receiveResult <= 0)
                {
                    break;
                }
                actuallyRead += receiveResult;
            }                
            return actuallyRead;
        }

    }
}
