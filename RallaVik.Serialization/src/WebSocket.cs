/*
 * Carries a byte stream over plain HTTP requests to a gateway URI, so it behaves like a socket.
 * Connect gets a session pair from the server, and every later request puts it in the query with
 * an action name and a rising request number. Send only queues bytes. SendReceive posts the queue,
 * reads a one-byte status from the reply and appends the rest of the reply to a receive queue that
 * Receive drains. PollWebServer runs SendReceive in an endless loop, and Send and Receive work
 * against the queues it moves data through.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime;
using System.Threading;
using RallaVik.Common;



namespace RallaVik.Serialization
{
    public class WebSocket
    {

        /// <summary>
        /// Bit masks tested on the first byte of each SendReceive reply: bit 0 says the server side
        /// is still connected, bit 1 that the posted bytes were accepted.
        /// </summary>
        private const byte SERVER_CONNECTED = 1;
        private const byte SEND_TO_SERVER_OK = 2;
        /// <summary>
        /// Pause in milliseconds between two rounds of PollWebServer.
        /// </summary>
        private const int POLLING_WAIT = 20;

        /// <summary>
        /// Step in milliseconds used by Receive while waiting and by SendReceive between retries;
        /// the constructor sets it to 5.
        /// </summary>
        private readonly int sleepTime;

        private bool connected;
        /// <summary>
        /// Appended as request= to every URL and post-incremented on each attempt, retries
        /// included, so successive requests carry distinct numbers.
        /// </summary>
        private int transaction;
        private string httpUri;
        /// <summary>
        /// Holds the whole query pair, name included, and is spliced into URLs as is; it stays
        /// sessionID=-1 until Connect stores the server's value.
        /// </summary>
        private string sessionID;
        private string disconnectUri;
        private int readTimeout;
        private readonly byte[] receiveBuffer;
        private readonly byte[] sendBuffer;
        private int bytesInSendBuffer;
        private readonly BufferStream sendStream = new BufferStream();      
        private readonly BufferStream receiveStream = new BufferStream();   


        public WebSocket()
        {
            connected = false;
            transaction = 0;
            sleepTime = 5;
            sessionID = "sessionID=-1";

            httpUri = null;
            receiveBuffer = new byte[BufferStream.BUFFER_SIZE];
            sendBuffer = new byte[BufferStream.BUFFER_SIZE];
        } // Constructor

        public bool IsDataAvailable
        {
            get { return receiveStream.Available > 0; }
        }


        public string ConnectionString { get; set; }

        public bool Connected
        {
            get { return connected; }
        }

        public int ReadTimeout
        {
            get { return this.readTimeout; }
            set { this.readTimeout = value; }
        }

        public string HttpUri
        {
            get { return this.httpUri; }
            set { this.httpUri = value; }
        }

        private static string GetMessage(Stream message)
        {
            StringWriter writer = new StringWriter();
            int returnValue;
            do
            {
                returnValue = message.ReadByte();
                if (returnValue >= 0)
                {
                    writer.Write(Convert.ToChar(returnValue));
                }
            } while (returnValue != -1);
            return writer.ToString();
        }


        /// <summary>
        /// Requires ConnectionString, HttpUri and an unconnected instance; the connection string is
        /// appended to the query without escaping.
        /// </summary>
        public void Connect()
        {
            if (this.ConnectionString == null )
            {
                throw new Exception( "Attempted WebSocket connect with no Connection String." );
            }

            if (this.HttpUri == null)
            {
                throw new Exception("Attempted WebSocket connect with no URI.");
            }
            if (this.Connected)
            {
                throw new RallaVikException(
                    "Trying to connect a connected session: \"" + ConnectionString + "\"");
            }

            string connectUri = HttpUri + "?" + sessionID + "&action=connect";
            {
                connectUri += "&connectionString=" + ConnectionString;
            }

            try
            {
                WebRequest request = WebRequest.Create(connectUri + "&request=" + transaction++);
                request.Method = "post";
                WebResponse response = request.GetResponse();

                if (response != null)
                {
                    string result = GetMessage(response.GetResponseStream());

                    // The reply counts as a success only if it starts with sessionID=. The text up
                    // to the first space becomes the session pair: the reply sessionID=42 ok gives
                    // sessionID=42.
                    int delimiter = result.IndexOf('=');
                    if (delimiter > 0 &&
                        result.Substring(0, delimiter) == "sessionID")
                    {
                        int end = result.IndexOf(' ');
                        sessionID = result.Substring(0, end);
                        disconnectUri = this.HttpUri + "?" + sessionID + "&action=disconnect";
                        this.connected = true;
                    }
                    else
                    {
                        // Thrown inside the try, so it is logged by the handler below and then
                        // rethrown to the caller.
                        throw new RallaVikException("Connection failed: \"" + result + "\"");
                    }
                    response.Close();
                }
            }                        
            catch (Exception e)
            {
                Console.WriteLine("WebChannel.Connect(): Error attempting to get a web reply:");
                Console.WriteLine(e.ToString());
                throw;
            }
        }

        public void Close()
        {
            Trace.WriteLine("Disconnecting.");
            // Cleared before the request, so later Receive and SendReceive calls are refused even
            // if the disconnect fails; failures here are only logged.
            this.connected = false;
            try
            {
                WebRequest request = WebRequest.Create(
                    this.disconnectUri + "&request=" + transaction++);
                request.GetResponse();
            }
            catch (Exception e)
            {
                Console.WriteLine("WebChannel.Disconnect(): Error attempting to get a web reply:");
                Console.WriteLine(e.ToString());
            }
        }

        public void Send(byte[] data, int offset, int count)
        {            
            // Only queues the bytes; nothing reaches the network until SendReceive next runs.
            sendStream.Write(data, offset, count);            
        }

        public int Receive(byte[] data, int offset, int count)
        {
            // Waits in sleepTime steps until data arrives or the budget runs out; with readTimeout
            // 12 it sleeps at most three times (12, 7, 2 left), about 15 ms, and with 0 or less it
            // does not wait at all.
            int remaining = readTimeout;
            if (connected == false)
            {
                throw new InvalidOperationException("Attempt to read a closed web socket.");
            }

            while( receiveStream.Available == 0 && remaining > 0 )
            {
                Thread.Sleep(sleepTime);
                remaining -= sleepTime;
            }
            int actualCount = receiveStream.Read(data, offset, count);
            return actualCount;
        }


        private void SendReceive(string action)
        {

            bool isWriteFinished = false;
            if (this.Connected == false)
            {
                throw new RallaVikException(
                    "Trying to write on a session that is not connected: \"" + this.sessionID + "\"");
            }
            // The queue is drained once, before the loop, so each retry posts the same bytes again
            // until the server sets the accepted flag.
            bytesInSendBuffer = sendStream.Read(this.sendBuffer, 0, sendStream.Available);
            do
            {
                try
                {
                    string uri = httpUri + "?" + sessionID + "&action=" + action;
                    WebRequest request = WebRequest.Create(uri + "&request=" + transaction);
                    transaction++;
                    request.Credentials = CredentialCache.DefaultCredentials;
                    
                    // With nothing queued, the request goes out with the default method and no
                    // body and acts as a plain poll for incoming data.
                    if (this.bytesInSendBuffer > 0)
                    {
                        request.Method = "POST";
                        request.ContentLength = this.bytesInSendBuffer;
                        request.ContentType = "application/x-www-form-urlencoded";
                        Stream streamOut = request.GetRequestStream();
                        streamOut.Write(this.sendBuffer, 0, this.bytesInSendBuffer);
                        streamOut.Close();
                    }
                    WebResponse response = request.GetResponse();
                    Stream streamIn = response.GetResponseStream();
                    byte[] statusFlags = new byte[1];
                    // A status byte of 3 means connected and accepted and ends the loop; 1 keeps
                    // the session connected but repeats the post after a short sleep.
                    int receiveResult = streamIn.Read(statusFlags, 0, 1);
                    if (receiveResult > 0)
                    {
                        connected = ((statusFlags[0] & SERVER_CONNECTED) == 0) ? false : true;
                        if (!this.connected)
                        {
                            Trace.WriteLine("(" + "): " + "WebSocket is not connected.");
                        }
                        isWriteFinished = ((statusFlags[0] & SEND_TO_SERVER_OK) == 0) ? false : true;

                        // Everything after the status byte is payload and is appended to the
                        // receive queue in chunks of at most the buffer size.
                        while ((receiveResult = streamIn.Read(receiveBuffer, 0, BufferStream.BUFFER_SIZE)) > 0)
                        {
                            if (receiveResult > BufferStream.BUFFER_SIZE)
                            {
                                Trace.WriteLine("receiveResult " + receiveResult +
                                    " is greater than BUFFER_SIZE " + BufferStream.BUFFER_SIZE + ".");
                                throw new Exception("receiveResult " + receiveResult +
                                    " is greater than BUFFER_SIZE " + BufferStream.BUFFER_SIZE);
                            }
                            receiveStream.Write(receiveBuffer, 0, receiveResult);
                        }
                    }
                    else
                    {
                        throw new Exception("Empty response recieved form WebGateway");
                    }
                    if (isWriteFinished == false)
                    {
                        Thread.Sleep(sleepTime);
                    }
                    streamIn.Close();
                }
                catch (Exception e)
                {
                    Console.WriteLine("Web Socket.Write(): Error attempting to get a web reply:");
                    Console.Beep();
                    Console.WriteLine(e.ToString());
                    Thread.Sleep(sleepTime);
                }

            } while (isWriteFinished == false);
        }

        /// <summary>
        /// Each round flushes queued output with the read action, collects reply data and then
        /// waits POLLING_WAIT milliseconds. An interrupt during the pause is ignored. The loop ends
        /// only when SendReceive throws, for example when the session is no longer connected.
        /// </summary>
        public void PollWebServer()
        {
            while (true)
            {
                
                this.SendReceive("read");
                
                try
                {
                    Thread.Sleep(WebSocket.POLLING_WAIT);
                }
                catch (ThreadInterruptedException)
                {
                }
            } // while
        }

    }
}
