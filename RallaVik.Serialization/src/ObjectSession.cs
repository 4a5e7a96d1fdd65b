/*
 * Object-level sessions over a byte channel. ObjectChannelSession pairs an ISerializer and an
 * IDeserializer with an abstract IDataChannel: it sends a visitable by serializing it into the
 * channel and receives one by deserializing against a prototype. TcpObjectSession supplies a
 * TcpChannel and maps a host:port connection string onto it. Send connects on demand but Receive
 * does not, and by default a failed receive disconnects the session before rethrowing.
 */
using System;
using System.Net.Sockets;
using System.Runtime.Serialization;

using RallaVik.Common;

namespace RallaVik.Serialization
{
	public abstract class ObjectChannelSession : DisposableResource, IObjectSession
	{
		/// <summary>
		/// Defaults to the binary serializer pair; the other constructor uses whichever pair is
		/// passed in.
		/// </summary>
		public ObjectChannelSession()
		{
			serializer = new BinarySerializer();
			deserializer = new BinaryDeserializer();
		}

		public ObjectChannelSession(ISerializer serializer, IDeserializer deserializer)
		{
			this.serializer = serializer;
			this.deserializer = deserializer;
		}

		public abstract IDataChannel Channel { get; }

		public virtual string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}

		public virtual string HttpUri
		{
			get { return httpUri; }
			set { httpUri = value; }
		}

		/// <summary>
		/// Forwards to the channel, so for a TcpChannel this reads and sets the socket's receive
		/// timeout option.
		/// </summary>
		public int ReadTimeOut
		{
			get { return Channel.ReadTimeOut; }
			set { Channel.ReadTimeOut = value; }
		}

		public bool IsConnected
		{
			get { return IsChannelConnected; }
		}

		public void Connect()
		{
			ConnectChannel();
		}

		public void Disconnect()
		{
			DisconnectChannel();
		}

		/// <summary>
		/// A nonzero nesting level after serializing means a StartBufferedSend had no matching
		/// EndBufferedSend, so the buffered bytes were never written out.
		/// </summary>
		public void Send(IVisitable visitable)
		{
			if (!IsChannelConnected)
				Connect();

			serializer.Serialize(visitable, Channel);

			// Make sure nesting level is 0 (properly balanced) at this point in the deserialization.
			if (Channel.BufferedSendNestingLevel != 0)
				throw new SerializationException("The send buffer nesting level is "
					+ Channel.BufferedSendNestingLevel + " at the end of a serialization.");
		}

		public IVisitable Receive(IVisitable prototype)
		{
			try
			{
				// Any exception from deserializing, including timeouts, leads to the disconnect
				// below when DisconnectOnChannelException is true; the bare throw keeps the
				// original stack trace.
				IVisitable reply = deserializer.Deserialize(Channel, prototype);
				return reply;
			}
			catch (Exception exception)
			{
				if (DisconnectOnChannelException)
				{
					System.Diagnostics.Trace.WriteLine("Disconnecting " + ConnectionString
						+ " because of channel exception.");
					System.Diagnostics.Trace.WriteLine(exception.ToString());
					Disconnect();
				}

				throw;
			}
		}

		/// <summary>
		/// Subclasses return false here to keep the connection open after a failed receive.
		/// </summary>
		protected virtual bool DisconnectOnChannelException
		{
			get { return true; }
		}

		/// <summary>
		/// TcpObjectSession uses this only when the connection string has no colon, so it must be
		/// set before ConnectionString.
		/// </summary>
		public int DefaultPort
		{
			get { return defaultPort; }
			set { defaultPort = value; }
		}

		protected abstract bool IsChannelConnected { get; }
		// Throws a SocketException if can't connect.
		protected abstract void ConnectChannel();
		protected abstract void DisconnectChannel();
		public abstract bool IsDataAvailable { get; }

		#region Members
		string		connectionString;
		ISerializer	serializer;
		IDeserializer	deserializer;
		int defaultPort;
		string httpUri;
		#endregion Members
	}

	public class TcpObjectSession : ObjectChannelSession
	{
		public TcpObjectSession()
		{
			channel = new TcpChannel();
		}

		public TcpObjectSession(ISerializer serializer, IDeserializer deserializer)
			: base(serializer, deserializer)
		{
			channel = new TcpChannel();
		}

		public TcpObjectSession(Socket socket)
		{
			channel = new TcpChannel(socket);
		}

		public TcpObjectSession(Socket socket, ISerializer serializer, IDeserializer deserializer)
			: base(serializer, deserializer)
		{
			channel = new TcpChannel(socket);
		}

		/// <summary>
		/// Disposing the channel also disposes the socket it holds.
		/// </summary>
		protected override void DisposeOfManagedResources()
		{
			DisposeOf(channel);
			base.DisposeOfManagedResources();
		}

		public override string ConnectionString
		{
			get { return base.ConnectionString; }

			set
			{
				SetConnection(value);
			}
		}

		/// <summary>
		/// Splits at the first colon: "server:9000" gives host "server" and port 9000, while
		/// "server" alone uses DefaultPort. A non-numeric port makes Convert.ToInt32 throw before
		/// anything changes, and SetDestination closes a connected socket, so changing the string
		/// drops the current link.
		/// </summary>
		void SetConnection(string connectionString)
		{
			// Of the format "<host>:<port number>" or just "<host>"
			int colonPos = connectionString.IndexOf(':');

			if (colonPos >= 0)
			{
				string hostName	= connectionString.Substring(0, colonPos);
				int portNumber	= Convert.ToInt32(connectionString.Substring(colonPos + 1));
				channel.SetDestination(hostName, portNumber);
			}
			else
			{
				// No port number in connection string, use the default port number
				channel.SetDestination(connectionString, DefaultPort);
			}

			// SetDestination used MachineName to lookup ip address and set
			// it in the channel.  MachineName becomes host.  Match this
			// connectionString to it.
			base.ConnectionString = connectionString;
		}

		public TcpChannel TcpChannel
		{
			get { return channel; }
		}

		public override bool IsDataAvailable
		{
			get { return channel.IsDataAvailable; }
		}

		public override IDataChannel Channel
		{
			get { return channel; }
		}
		
		protected override bool IsChannelConnected
		{
			get { return channel.IsConnected; }
		}

		protected override void ConnectChannel()
		{
			channel.Connect();
		}

		protected override void DisconnectChannel()
		{
			channel.Disconnect();
		}

		/// <summary>
		/// Connects to the host and port taken from ConnectionString; the returned result must be
		/// passed to EndConnect.
		/// </summary>
		public IAsyncResult BeginConnect(AsyncCallback callback, object state)
		{
			return channel.BeginConnect(callback, state);
		}

		public void EndConnect(IAsyncResult result)
		{
			channel.EndConnect(result);
		}

		#region Members
		TcpChannel channel;
		#endregion Members
	}
}
