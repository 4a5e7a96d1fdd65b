using System.IO;
using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Data.Messages;
using RallaVik.Serialization;
using Xunit;

namespace RallaVik.Tests.Data
{
   public class MessageEncodingTests
   {  [Fact]
      public void RequestSurvivesSerializationRoundTrip()
      {  LogonRequest request=new LogonRequest("operator","s3cret","macros");
         request.ConversationID=42;
         MemoryStreamSession session=new MemoryStreamSession();
         session.Send(request);
         byte[] wire=session.SendBuffer.ToArray();
         // Big-endian frame: type 4, body length, message ID, conversation ID.
         Assert.Equal(new byte[]{0,0,0,4},new byte[]{wire[0],wire[1],wire[2],wire[3]});
         // Bytes 4 to 7 hold the body length. The 8 header bytes before it are not counted, so it
         // equals the wire length minus 8.
         Assert.Equal((uint)(wire.Length-8),(uint)(wire[4]<<24|wire[5]<<16|wire[6]<<8|wire[7]));
         // The sent bytes are fed back in as received data. The position is reset to 0 so Receive
         // reads from the start.
         session.ReceiveBuffer.Write(wire,0,wire.Length);
         session.ReceiveBuffer.Position=0;
         LogonRequest back=(LogonRequest)session.Receive(new MetaObject());
         Assert.Equal(request.MessageID,back.MessageID);
         Assert.Equal(42u,back.ConversationID);
         Assert.Equal("operator",back.UserName);
         Assert.Equal("s3cret",back.Password);
         Assert.Equal("macros",back.Macrodir);
      }

      [Fact]
      public void PasswordIsSentEncoded()
      {  LogonRequest request=new LogonRequest();
         request.Password="Ab1";
         Assert.NotEqual("Ab1",request.EncryptedPassword);
         // A 3-character password gives 6 encoded characters, while Password still returns the
         // plain text.
         Assert.Equal(6,request.EncryptedPassword.Length);
         Assert.Equal("Ab1",request.Password);
      }

      [Fact]
      public void ConnectionStringSetsPropertiesAndIsRebuiltFromThem()
      {  RallaVikConnection connection=new RallaVikConnection();
         connection.ConnectionString="HostName=metahost; Port=5000; UserName=op";
         Assert.Equal("metahost",connection.HostName);
         Assert.Equal(5000,connection.Port);
         Assert.Equal("op",connection.UserName);
         // Changing a property rebuilds the connection string from the properties.
         connection.Port=6000;
         Assert.Contains("Port=6000",connection.ConnectionString);
         // An unknown key raises instead of being ignored.
         Assert.Throws<RallaVikException>(() => connection.ConnectionString="NoSuchThing=1");
      }
   }
}
