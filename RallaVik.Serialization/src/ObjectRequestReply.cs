/*
 * Passes the Reply object to a HandleObjectReply delegate when the reply is forwarded.
 */
namespace RallaVik.Serialization
{
	public class ObjectRequestReply : RequestReply
	{
		HandleObjectReply handler;
		public ObjectRequestReply(HandleObjectReply handler)
		{
			this.handler = handler;
		}
		protected override void ForwardReply()
		{	handler(Reply);	}
	}
}
