/*
 * Declares a callback that receives a reply-received flag and an error message.
 */
namespace RallaVik.Data
{
	public delegate void HandleSimpleReply(bool replyReceived, string errorMessage);
}
