using System;
using System.IO;

using RallaVik.Common;

namespace RallaVik.Data
{
	/// <summary>
	/// Initiates and controls loading of a local file.
	/// </summary>
	public class LocalFile : DisposableResource, IFile
	{
		private string fileName;
		private string openErrorMessage;
		private MemoryStream fileContents;
		private DateTime modificationTime = DateTime.MinValue;
		private CommsReplyHandler fileDataReceived;
		private CommsReplyHandler fileDataSent;
		private string saveErrorMessage;
		private bool fileSaveFailedSinceModifiedExternally;
		private bool fileSaveComplete;

		/// <summary>
		/// Constructs one of these and initializes local variables.
		/// </summary>
		/// <param name="fileName">
		/// The name of the file to load or save.
		/// </param>
		public LocalFile(string fileName)
		{
			this.fileName = fileName;
		}

		/// <summary>
		/// Frees managed resources like delegate lists
		/// </summary>
		protected override void DisposeOfManagedResources()
		{
			this.fileDataReceived = null;
			this.fileDataSent = null;
			base.DisposeOfManagedResources();
		}

		/// <summary>The name of the file to load or save.</summary>
		public string FileName
		{
			get { return fileName; }
		}

		/// <summary>Gets the name of the machine on which the file resides.</summary>
		public string HostName
		{
			get { return Environment.MachineName; }
		}

		/// <summary>Gets the address of the machine on which the file resides.</summary>
		public string ServerAddress
		{
			get { return HostName; }
		}

		/// <summary>Returns true if the file is on the local machine.</summary>
		public bool IsLocal
		{
			get { return true; }
		}

		/// <summary>Gets the title of the file.</summary>
		public string Title
		{
			get { return Path.GetFileName(fileName); }
		}

		/// <summary>No activities to be cancelled.</summary>
		public void Cancel()
		{
		}

		/// <summary>Loads the file and reports completion.</summary>
		public void StartFileOpen()
		{
			// Resets all results first, so a failed open never leaves the contents or time of an
			// earlier load.
			fileContents = null;
			modificationTime = DateTime.MinValue;
			openErrorMessage = null;

			try
			{
				if (File.Exists(fileName))
				{
					using(FileStream _stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
					{
						byte[] _fileData = StreamTool.ReadAll(_stream);
						// The stream is read-only over the loaded bytes, and its buffer can be
						// taken without a copy.
						fileContents = new MemoryStream(_fileData, 0, _fileData.Length, false, true);
                        modificationTime = DateTime.Now;

                    }
				    // The file's own write time replaces the clock time set inside the using
				    // block; this is what a later save compares against.
				    modificationTime = File.GetLastWriteTime(fileName);
				}
				else
				{
					openErrorMessage = "The file '" + fileName + "' does not exist.";
				}
			}
			catch (Exception e)
			{
				openErrorMessage = "The file '" + fileName + "' could not be opened." + Environment.NewLine + "(" + e.Message + ")";
			}

			// Subscribers are told in both outcomes; a null error message in the arguments means
			// success.
			if (fileDataReceived != null)
			{
				CommsReplyArgs args = new CommsReplyArgs(openErrorMessage, this);
				fileDataReceived(this, args);
			}
		}

		/// <summary>Indicates that the file has been loaded.</summary>
		public event CommsReplyHandler FileDataReceived
		{
			add { fileDataReceived += value; }
			remove { fileDataReceived -= value; }
		}

		/// <summary>Returns true if the file has been loaded successfully.</summary>
		public bool FileContentsAvailable
		{
			get { return !(this.fileContents == null); }
		}

		/// <summary>The contents of the file, which are ready for decoding.</summary>
		public MemoryStream FileContents
		{
			get { return this.fileContents; }
		}

		/// <summary>
		/// Writes the contents to the file
		/// </summary>
		public void StartFileSave(Stream contents)
		{
			StartFileSave(contents, false);
		}

		/// <summary>
		/// Saves the contents to a local file, keeping a backup of the previous file
		/// </summary>
		/// <param name="contents">The contents to write to the file</param>
		/// <param name="checkWhetherModifiedSinceOpen">If true, asserts that the file has not changed since it was opened.</param>
		public void StartFileSave(Stream contents, bool checkWhetherModifiedSinceOpen)
		{
			saveErrorMessage = null;
			fileSaveFailedSinceModifiedExternally = false;

			string backupName = null;
			bool fileExists;

			try
			{
				fileExists = File.Exists(this.FileName);
				// The check is skipped when the file was never opened, did not exist at open, or
				// no longer exists.
				if (fileExists && checkWhetherModifiedSinceOpen && modificationTime != DateTime.MinValue && modificationTime != File.GetLastWriteTime(this.FileName))
				{
					saveErrorMessage = "The '" + Path.GetFileName(this.FileName) + "' file has been modified since it was opened.";
					fileSaveFailedSinceModifiedExternally = true;
				}
				else
				{
					if (fileExists)
					{
						string bakDir = Path.Combine(Path.GetDirectoryName(this.FileName), "bak");
						backupName = Path.Combine(bakDir, Path.GetFileName(this.FileName));

						if (!System.IO.Directory.Exists(bakDir))
						{
							System.IO.Directory.CreateDirectory(bakDir);
						}
						else if (System.IO.File.Exists(backupName))
						{
							// An old backup is deleted before copying; the copy also overwrites.
							System.IO.File.Delete(backupName);
						}

						System.IO.File.Copy(this.FileName, backupName, true);
						// Clearing the name after the copy lets the catch block tell a backup
						// failure from a write failure.
						backupName = null;
					}

					// Create truncates an existing file, so the backup above must finish first.
					using(FileStream stream = new FileStream(FileName, FileMode.Create, FileAccess.Write))
					{
						StreamTool.WriteAll(contents, stream);
					}

					// Taking the new write time lets a following checked save see only changes
					// made by others.
					this.modificationTime = File.GetLastWriteTime(this.fileName);
				}
			}
			catch(Exception e)
			{
				if (backupName != null)
				{
					saveErrorMessage = "Failed to create the backup file " + backupName;
				}
				else
				{
					saveErrorMessage = "Failed to save the file " + this.FileName;
				}
				saveErrorMessage = saveErrorMessage + Environment.NewLine + "(" + e.Message + ")";
			}
			// Set even when the save failed or was refused; check FileSaveErrorMessage for the
			// outcome.
			fileSaveComplete = true;

			if (fileDataSent != null)
			{
				CommsReplyArgs args = new CommsReplyArgs(saveErrorMessage, this);
				fileDataSent(this, args);
			}
		}

		/// <summary>Indicates that the file was saved.</summary>
		public event CommsReplyHandler FileDataSent
		{
			add { fileDataSent += value; }
			remove { fileDataSent -= value; }
		}

		/// <summary>Converts instances of this type to its file name.</summary>
		public static implicit operator string(LocalFile file)
		{
			// Throws if the file is null.
			return file.fileName;
		}

		/// <summary>Returns the file name.</summary>
		public override string ToString()
		{
			return fileName;
		}

		/// <summary>Returns the error message indicating a failure to open the file, or null.</summary>
		public string FileOpenErrorMessage
		{
			get { return this.openErrorMessage; }
		}

		/// <summary>Indicates whether the file existed when it was tested.</summary>
		public bool OpenedFileExists
		{
			get { return this.modificationTime != DateTime.MinValue; }
		}

		/// <summary>Indicates whether the file has been saved.</summary>
		public bool FileSaveComplete
		{
			get { return fileSaveComplete; }
		}

		/// <summary>Null if the file was saved, or an error message indicating a failure to save it.</summary>
		public string FileSaveErrorMessage
		{
			get { return this.saveErrorMessage; }
		}

		/// <summary>
		/// Indicates that the file could not be saved because it was modified since it was opened.
		/// </summary>
		public bool FileSaveFailedModifiedExternally
		{
			get { return this.fileSaveFailedSinceModifiedExternally; }
		}
	}
}
