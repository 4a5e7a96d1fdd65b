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
					// With TANK1.LEVEL at 3.25, a limit of 10 gives 10 - 3.25 = 6.75.
					script.SetParameter("limit", 10);
					script.RunAndWaitForReply();
					Assert.Equal(6.75m, script.DecimalResult);
				}

				// A result beyond the int range still arrives, as a decimal with no integer view.
				using (Metascript large = connection.CreateMetascript("RETURN 3000000000;"))
				{
					large.RunAndWaitForReply();
					Assert.Equal(3000000000m, large.Result);
				}

				using (Metascript broken = connection.CreateMetascript("RETURN 1;\nRETURN (2;"))
				{
					broken.RunAndWaitForReply();
					Assert.True(broken.HasSyntaxError);
					// The error is in the script's second line, and lines are counted from 1.
					Assert.Equal(2, broken.SyntaxErrorLine);
				}
			}
		}
	}
}
