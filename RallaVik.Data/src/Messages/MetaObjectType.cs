/*
 * Numbers each kind of message object. Each message class sets its TypeID from one of these values
 * in its constructor. The number then identifies the class in serialized data, where a prototype
 * picks each element's class from its type ID.
 */
namespace RallaVik.Data.Messages
{
	internal enum MetaObjectType
	{
		/// <summary>
		/// InvalidMessageType, UnknownMetaObjectType and MetaMessageType all share 0. Converting 0
		/// back to this enum can't tell them apart, and ToString may give any of the three names.
		/// </summary>
		InvalidMessageType = 	0,
		UnknownMetaObjectType =	0,
		MetaMessageType =		0,
		SuccessMessageType = 	1,
		FailureMessageType = 	2,
		EchoMessageType = 		3,
		LogonRequestType =		4,
		StringMessageType =		5,
		GetEntityNamesRequestType =	6,
		EndConversationMessageType =	7,
		GetEntityValueRequestType =		8,
		SetEntityValueRequestType =		9,
		EntityStringValueMessageType =	10,
		RefreshValuesRequestType =	11,
		GetEntityRequestType	  =	12,
		GetEntityDetailsRequestType = 13,
		EntityDetailsResponseType =	14,
		GetAttributeListRequestType = 15,
		AttributeInfoMessageType = 16,
		StartMetascriptConversationRequestType = 17,
		MetascriptExecutionResultType = 18,
		MetascriptFailureMessageType =	19,
		RunRequestType = 20,

		GetEntityRowsRequestType = 21,	//  startRow, rowCount
		EntityRowMessageType = 22,
		EntityColumnValueType =	23,
		VariableValueType = 24,

		GetFileRequestType = 25, // fileName, chunkSize
		DataChunkMessageType = 26,
		PutFileRequestType =	27,
		ProgressMessageType = 28,
		DirectoryEntryMessageType =	29,
		GetDirectoryContentsRequestType = 30,
		GetCurrentDirectoryRequestType = 31,
		GetEntityValuesRequestType = 32,

		VncLogonRequestType = 33,
		LogonRunRequestType = 34,
		MetaServerMessageType = 35,
		GetServerListRequestType = 36,

		LicenseRequestType = 40,
		LicenseReplyType = 41,
		
	}
}
