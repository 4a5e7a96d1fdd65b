namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// The encodings of a framebuffer update rectangle.
	/// </summary>
	public enum PixelEncodingType
	{
		Raw = 0,
		CopyRectangle = 1,
		RiseAndRunLengthEncoding = 2,
		CompactRiseAndRunLengthEncoding = 4,
		HextileEncoding = 5
	}
}
