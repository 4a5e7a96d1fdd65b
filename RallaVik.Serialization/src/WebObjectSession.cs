/*
 * Adapts ObjectChannelSession to a WebChannel: the channel, connection and data-availability
 * members all delegate to that one channel. Setting HttpUri or ConnectionString writes both the
 * session copy and the channel, and a static counter is incremented by each session built with a
 * serializer and deserializer.
 */
using System.Net.Sockets;

using RallaVik.Common;

namespace RallaVik.Serialization
{
	public class WebObjectSession : ObjectChannelSession
	{
		WebChannel channel;
		bool isDataAvailable;
		string httpUri;
		static int count;

		/// <summary>
		/// This constructor creates no WebChannel, so Channel and WebChannel return null.
		/// </summary>
		public WebObjectSession()
		{
		}
		
		public WebObjectSession(
			ISerializer serializer,
			IDeserializer deserializer)
		: base(serializer, deserializer)
		{
			// httpUri is still unset here, so the channel starts without a URI until HttpUri is
			// assigned.
			channel = new WebChannel(HttpUri);
			++count;
		}
		
		public override IDataChannel Channel
		{
			get{ return channel; }
		}
		
		protected override bool IsChannelConnected
		{
			get{ return channel.IsConnected; }
		}

		public WebChannel WebChannel
		{
			get{ return channel; }
		}

		public override string HttpUri
		{
			get{ return httpUri;}
			set
			{
				httpUri = value;
				channel.HttpUri = value;
			}
		}

		public override string ConnectionString
		{
			// Reads the base copy, which SetConnection keeps equal to the channel's.
			get{ return base.ConnectionString; }
			set{ SetConnection(value);	}
		}

		void SetConnection(string connectionString)
		{
			channel.ConnectionString = connectionString;
			// Set the base ConnectionString property as well, so that
			// when the session dies and is loaded into the recycle
			// pool, we'll know where it last connected to.
			base.ConnectionString = connectionString;
		}
		
		protected override void ConnectChannel()
		{
			channel.Connect();
		}

		protected override void DisconnectChannel()
		{
			channel.Disconnect();
		}

		public override bool IsDataAvailable
		{
			get{ return channel.IsDataAvailable; }
		}
	}
}
