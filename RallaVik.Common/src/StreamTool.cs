/*
 * Static helpers for comparing, hashing and copying stream contents. The MemoryStream overloads
 * pass GetBuffer() with the stream's Length, because the buffer can be longer than the written
 * data. The byte-array versions then look only at the first length bytes.
 */
using System.IO;

namespace RallaVik.Common
{
	/// <summary>
	/// Summary description for StreamTool.
	/// </summary>
	public class StreamTool
	{
		/// <summary>
		/// Private so the class is used only through its static methods.
		/// </summary>
		private StreamTool()
		{
		}

		public static bool Equals( MemoryStream s1, MemoryStream s2 )
		{
			if ( s1.Length  != s2.Length )
			{
				return false;
			}

			return Equals( s1.GetBuffer(), s2.GetBuffer(), (int)s1.Length );
		}

		public static bool Equals( byte[] array1, byte[] array2, int length )
		{
			// An array shorter than length makes the result false instead of throwing.
			if ( array1.Length < length )
			{
				return false;
			}

			if ( array2.Length < length )
			{
				return false;
			}

			for ( int i = 0; i < length ; i++ )
			{
				if ( array1[i] != array2[i] )
				{
					return false;
				}
			}

			return true;
		}

		public static int GetByteArrayHashCode( MemoryStream stream )
		{
			return GetByteArrayHashCode( stream.GetBuffer(), (int)stream.Length );
		}

		public static int GetByteArrayHashCode( byte[] byteArray, int length )
		{
			int result = 0;

			// Clamps length to the array size, so an overlong length hashes the whole array.
			length = byteArray.Length < length ? byteArray.Length : length;
			
			for ( int i = 0; i < length; i++ )
			{
				// XOR of single bytes keeps the result within 0 to 255, and the same bytes in any
				// order give the same hash.
				result = result ^ byteArray[i];
			}

			return result;
		}

		public static byte[] ReadAll ( Stream stream )
		{
			// Reads from the current position to the end, which needs a stream that supports
			// Length and Position.
			byte[] result = new byte[ stream.Length - stream.Position ];
			
			int totalBytesRead = 0;
			int bytesRead;

			while ( ( bytesRead = ( result.Length - totalBytesRead ) ) > 0 )
			{
				bytesRead = stream.Read( result, totalBytesRead, bytesRead  );

				// A zero read means the stream ended early, which then leads to the IOException
				// below.
				if ( bytesRead <= 0 )
				{
					break;
				}

				totalBytesRead += bytesRead;
			}

			if ( totalBytesRead < result.Length )
			{
				throw new IOException ( "Failed to read all of the " + stream.Length + " bytes available in the stream." );
			}

			return result;
		}

		public static void WriteAll ( Stream source, Stream destination )
		{
			int bytesRead;

			byte[] buffer = new byte[ 0x1000 ];

			// Rewinds the source so the whole stream is copied whatever its prior position; the
			// destination is written from its current position.
			source.Position = 0;

			do 
			{
				bytesRead = source.Read( buffer, 0, buffer.Length );

				if ( bytesRead > 0 )
				{
					destination.Write ( buffer, 0, bytesRead );
				}
			} 
			while ( bytesRead > 0 );
		}
	}
}
