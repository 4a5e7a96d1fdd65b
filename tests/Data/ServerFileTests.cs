using System.IO;
using System.Linq;
using System.Text;
using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Data
{
	public class ServerFileTests
	{
		[Fact]
		public void FilesAreListedOpenedSavedAndReadBack()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				DirectoryContents contents = connection.GetDirectoryContents("/data");
				Assert.Contains("table.dbf", contents.Entries.Cast<IDirectoryEntry>().Select(e => e.FileName));

				RemoteFile opened = new RemoteFile(connection, "readme.txt");
				bool received = false;
				// Using |= keeps received true once any chunk reports Completed.
				opened.FileDataReceived += (sender, args) => received |= args.Completed;
				opened.StartFileOpen();
				// The file data only arrives as messages are read, so the contents are whole only
				// after Completed.
				while (!received)
					connection.ReadOneMessage();
				Assert.StartsWith("Files served", Encoding.UTF8.GetString(opened.FileContents.ToArray()));

				connection.PutFile("scripts/saved.ms", new MemoryStream(Encoding.UTF8.GetBytes("RETURN 1;")));
				// The save is checked on disk under server.Root as well as read back over the
				// connection.
				Assert.Equal("RETURN 1;", File.ReadAllText(Path.Combine(server.Root, "scripts/saved.ms")));
				RemoteFile readBack = connection.GetFile("scripts/saved.ms");
				Assert.Equal("RETURN 1;", Encoding.UTF8.GetString(readBack.FileContents.ToArray()));
			}
		}

		[Fact]
		public void ASaveTheServerRefusesAfterTheLastChunkRaises()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				// readme.txt is a file, so nothing can be written beneath it.
				Assert.Throws<RallaVikException>(() => connection.PutFile("readme.txt/copy.txt", new MemoryStream(new byte[10])));
			}
		}

		[Fact]
		public void ASaveOfAFileChangedSinceItWasOpenedIsRefused()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				RemoteFile file = connection.GetFile("readme.txt");
				// Moving the write time past the time the file was opened makes the save look like
				// it follows a change made elsewhere.
				File.SetLastWriteTime(Path.Combine(server.Root, "readme.txt"), System.DateTime.Now.AddHours(1));

				file.StartFileSave(new MemoryStream(new byte[] { 1 }), true);
				// CommunicateIfNeeded drives the exchange until the server has answered the save.
				while (!file.FileSaveComplete)
					connection.CommunicateIfNeeded();

				// The save completes but reports the outside change, rather than raising.
				Assert.True(file.FileSaveFailedModifiedExternally);
			}
		}
	}
}
