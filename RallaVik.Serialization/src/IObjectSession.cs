/*
 * A connectable session that sends objects and receives them against a prototype, with a read
 * timeout.
 */
using System;


namespace RallaVik.Serialization
{
	public interface IObjectSession: IDisposable
	{
		string ConnectionString{ get; set; }
		int ReadTimeOut{ get; set; }
		bool IsConnected{ get; }
		void Connect();
		void Disconnect();

		void Send(IVisitable visitable);
		IVisitable Receive(IVisitable prototype);
	}
}
