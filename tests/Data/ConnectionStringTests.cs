using Xunit;

namespace RallaVik.Tests.Data
{
   public class ConnectionStringTests
   {  [Fact]
      public void Placeholder()
      {  Assert.True(true);
      }
   }
}
