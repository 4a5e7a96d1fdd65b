using System;
using System.Net.Sockets;

namespace RallaVik.Serialization
{
	/// <summary>
	/// This is a bit of a misnomer because you can connect this channel
	/// to a UDP socket by actually passing in a UDP socket.
	/// </summary>
	public class TcpChannel : BaseChannel
	{
		public TcpChannel()
		{
		}

		// This should be a socket created from socket.Accept() upon receiving
		// an Accept event from e.g. a TcpListener.
		public TcpChannel(Socket socket)
		{
			this.socket = socket;
		}

		protected override void DisposeOfManagedResources()
		{
			DisposeOf(socket);
			base.DisposeOfManagedResources();
		}

		/// <summary>
		/// Created lazily as an IPv4 TCP socket with a 10 second receive timeout; after Disconnect
		/// a new socket is built on next access.
		/// </summary>
		public Socket Socket
		{
			get
			{
				if (socket == null)
				{
					socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream,
						ProtocolType.Tcp);
					ReadTimeOut = 10000;
				}

				return socket;
			}

			set
			{
				Disconnect();
				socket = value;
			}
		}

		/// <summary>
		/// The caller takes ownership; this channel will create a new socket if used again.
		/// </summary>
		public Socket ExtractSocket()
		{
			Socket socketToReturn = Socket;
			socket = null;	// Detach from TcpChannel, do not dispose.
			return socketToReturn;
		}

		public override int ReadTimeOut
		{
			// Reading or setting the timeout may create the socket.
			get { return (int)Socket.GetSocketOption(SocketOptionLevel.Socket,
				SocketOptionName.ReceiveTimeout); }

			set { Socket.SetSocketOption(SocketOptionLevel.Socket,
				SocketOptionName.ReceiveTimeout, value); }
		}

		public void SetDestination(string hostName, int portNumber)
		{
			if (Socket.Connected)
				Disconnect();

			host = hostName;
			port = portNumber;
		}

		public string HostName
		{
			get { return host; }
		}

		public int PortNumber
		{
			get { return port; }
		}

		public IAsyncResult BeginConnect(AsyncCallback callback, object state)
		{
			return Socket.BeginConnect(host, port, callback, state);
		}

		public void EndConnect(IAsyncResult result)
		{
			Socket.EndConnect(result);
		}

		/// <summary>
		/// A socket that is no longer connected is dropped and replaced before connecting, since a
		/// closed socket cannot reconnect.
		/// </summary>
		public void Connect()
		{
			if (!Socket.Connected)
			{
				Disconnect();	// Close any existing connection from a lost connection.
				Socket.Connect(host, port);
			}
		}

		/// <summary>
		/// Only connected sockets are closed; an unconnected one is dropped without Close.
		/// </summary>
		public void Disconnect()
		{
			if (socket != null)
			{
				if (socket.Connected)
					socket.Close();

				socket = null;
			}
		}

		public bool IsConnected
		{
			get { return Socket.Connected; }
		}

		public bool IsDataAvailable
		{
			get { return !ReceiveBufferEmpty || (Socket.Available > 0); }
		}

		public int Available
		{
			get { return Socket.Available; }
		}

		protected override void Write(byte[] data, int offset, int count)
		{
			Socket.Send(data, offset, count, SocketFlags.None);
		}

		/// <summary>
		/// Loops until count bytes arrive; a zero return means the peer closed, so the result can
		/// be short.
		/// </summary>
		protected override int Read(byte[] data, int offset, int count)
		{
			int actualCount = 0;
			
			while (actualCount < count)
			{
				int available = Socket.Receive(data, offset + actualCount, count - actualCount,
					SocketFlags.None);

				// available should now have the count in it, but need to get more.
				if (available <= 0)
					break;

				// more data, tally available so far, try again
				actualCount += available;
			}

			return actualCount;
		}

		#region Members
		private string	host;
		private int		port;
		private Socket	socket;
		#endregion Members
	}
}
