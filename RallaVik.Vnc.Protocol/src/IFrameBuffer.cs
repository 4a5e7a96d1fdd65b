using System.Drawing;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// The output device of an <see cref="RfbSession"/>: it holds the client's copy of the remote
	/// framebuffer and shows what else the server reports.
	/// </summary>
	public interface IFrameBuffer
	{
		/// <summary>
		/// Called once the server has sent its framebuffer size and pixel format.
		/// </summary>
		void InitializeServerSession();

		Size FrameBufferSize { get; }

		/// <summary>
		/// Every display update is drawn between StartUpdate and EndUpdate.
		/// </summary>
		void StartUpdate(IVncDisplayMessage rectangle);
		void EndUpdate();

		void UpdatePixel(int x, int y, Color color);
		void CopyRectangle(Rectangle source, Rectangle destination);
		void FillRectangle(Color color, Rectangle rectangle);

		void ReportError(string errorText);
		void SetClipboardText(string text);

		/// <summary>
		/// Called for server cut text of the form \x01Desktop.name\x02value\x03.
		/// </summary>
		void ProcessDesktopMessage(string destination, string message);
		void SoundBell();
	}
}
