/*
 * Fetches the values of several entity attributes in one round trip and writes each reply into the
 * caller's EntityValue array. The constructor builds one GetEntityValuesRequest holding a
 * sub-request per array item, in array order. Start sends it, and Process fills items as replies
 * arrive until a terminator or success message ends the conversation.
 */
using System;

using RallaVik.Common;
using RallaVik.Serialization;
using RallaVik.Data.Messages;

namespace RallaVik.Data.Conversations {
	internal sealed class GetEntityValuesConversation: RallaVikConversation {
		GetEntityValuesRequest request;
		private int replyIndex;
		EntityValue[] entityValues;

		/// <summary>
		/// Every sub-request is associated with this conversation, so its replies are routed to
		/// Process here.
		/// </summary>
		public GetEntityValuesConversation (EntityValue[] entityValues)	{
			this.entityValues = entityValues;
			this.request = new GetEntityValuesRequest();
			request.Associate(this);
			this.replyIndex = 0;
			GetEntityValueRequest entityValueRequest;
			foreach (EntityValue item in entityValues) {
				entityValueRequest = new GetEntityValueRequest();
				entityValueRequest.Associate(this);
				entityValueRequest.EntityName = item.EntityName;
				entityValueRequest.AttributeName = item.AttributeName;
				request.EntityValueNames.Add(entityValueRequest);
				}
		}

		public override void Start (IObjectSession session) {
			session.Send(request);
		}

		public override void Process (IConversationMessage message, IObjectSession session) {
			EntityStringValueMessage stringValueMessage = message as EntityStringValueMessage;
			if (stringValueMessage != null)	{
				// Replies are matched to items purely by arrival order, so the reply order must
				// follow the order the sub-requests were added.
				entityValues[replyIndex].Set(stringValueMessage.StringValue, stringValueMessage.ValueType);
				replyIndex++;
				}
			else if (message is FailureMessage)	{
				FailureMessage messageInfo = (FailureMessage) message;
				CommsReplyArgs args = new CommsReplyArgs(messageInfo);
				args.ThrowExceptionIfFailed();
				}
			else if (message.IsConversationTerminator || message is SuccessMessage)	{
				this.SetConversationOver();
				}
			}
		}
	}
