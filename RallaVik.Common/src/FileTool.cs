using System;
using System.IO;
using System.Text;

namespace RallaVik.Common
{
	/// <summary>
	/// Summary description for FileTool.
	/// </summary>
	public class FileTool
	{
		private FileTool()
		{
		}

		/// <summary>
		/// Returns a path from directory to filename, such as "..\b\f.txt". When no common base is
		/// found, filename is returned fully qualified.
		/// </summary>
		public static string GetRelativePath ( string filename, string directory )
		{
			// Make sure we've got a directory to work with
			if ( ! IsDirectory( directory ) )
			{
				// IsDirectory reads attributes from disk, so a directory argument that does not
				// exist throws here.
				directory = Path.GetDirectoryName( directory );
			}
			
			// The filename must be fully qualified or Path.GetFullPath() won't work
			filename = Path.GetFullPath( filename );

			// If the directory path isn't fully qualified Path.GetFullPath() will
			// work from the root directory of the current drive
			directory = Path.GetFullPath( directory );
			
			string commonBase = GetCommonBase( filename, directory );

			if ( commonBase != null && commonBase.Length > 0 )
			{
				commonBase = Path.GetFullPath( commonBase );

				StringBuilder backPath = new StringBuilder ();

				// Each step up from the directory to the common base adds one "..\"; for C:\a\x\y
				// against base C:\a\ that gives "..\..\".
				while ( directory != null && directory.Length > commonBase.Length )
				{
					backPath.Append ( ".." );
					backPath.Append ( Path.DirectorySeparatorChar );

					directory = Path.GetDirectoryName( directory );
				}

				// Remove the commonBase from the filename and then add 
				// on the appropriate number of back paths
				filename = filename.Substring( commonBase.Length );

				if ( filename.Length > 0 )
				{
					// Strips a leading separator so the joined result never holds two separators
					// in a row.
					if ( filename[0] == Path.DirectorySeparatorChar || 
						filename[0] == Path.AltDirectorySeparatorChar )
					{
						filename = filename.Substring(1);
					}
				}
				backPath.Append( filename );

				return backPath.ToString();

			}

			return filename;
		}


		/// <summary>
		/// Returns the longest shared leading part of both full paths, cut back to the last shared
		/// separator. It returns null when even the first character differs.
		/// </summary>
		public static string GetCommonBase ( string p1, string p2 )
		{
			p1 = Path.GetFullPath ( p1 );
			p2 = Path.GetFullPath ( p2 ); 

			int i;
			int lastSeparator = 0;

			for ( i = 0; i < p1.Length && i < p2.Length; i++ )
			{
				if ( p1[i] != p2[i] )
				{
					break;
				}

				if ( p1[i] == Path.DirectorySeparatorChar || p1[i] == Path.AltDirectorySeparatorChar )
				{
					lastSeparator = i + 1;
				}
			}

			if ( i == 0 )
			{
				return null;
			}
			else
			{
				// When one path is a whole prefix of the other and ends at a name boundary in the
				// other, it is returned uncut, even if it does not end at a separator.
				if ( i == p1.Length && p2.StartsWith ( p1 ) && ( i == p2.Length || lastSeparator == i ||
					p2[i] == Path.DirectorySeparatorChar || p2[i] == Path.AltDirectorySeparatorChar ) )
				{
					return p1;
				}

				if ( i == p2.Length && p1.StartsWith ( p2 ) && ( i == p1.Length || lastSeparator == i ||
					p1[i] == Path.DirectorySeparatorChar || p1[i] == Path.AltDirectorySeparatorChar ) )
				{
					return p2;
				}

				if ( lastSeparator > i )
				{
					lastSeparator = i;
				}

				return p1.Substring( 0, lastSeparator );
			}
		}

		public static bool IsDirectory ( string path )
		{
			return (File.GetAttributes ( path ) & FileAttributes.Directory) != 0;
		}

		/// <summary>
		/// Turns every backslash into a forward slash; the text is otherwise unchanged.
		/// </summary>
		public static string GetPortablePath ( string path )
		{
			return path.Replace ( '\\', '/' );
		}
	}
}
