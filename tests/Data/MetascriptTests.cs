using RallaVik.Data;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Data
{
	public class MetascriptTests
	{
		[Fact]
		public void AScriptRunsWithItsParameterAndASyntaxErrorReportsItsLine()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				using (Metascript script = connection.CreateMetascript("DECLARE ARGUMENTS limit;\nRETURN @limit - TANK1.LEVEL;"))
				{
					script.SetParameter("limit", 10);
					script.RunAndWaitForReply();
					Assert.Equal(6.75m, script.DecimalResult);
				}

				using (Metascript broken = connection.CreateMetascript("RETURN 1;\nRETURN (2;"))
				{
					broken.RunAndWaitForReply();
					Assert.True(broken.HasSyntaxError);
					Assert.Equal(2, broken.SyntaxErrorLine);
				}
			}
		}
	}
}
