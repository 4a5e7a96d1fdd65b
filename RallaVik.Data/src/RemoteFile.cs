/*
 * Represents a file on the host behind a RallaVikConnection, fetched and stored through
 * GetFileConversation and PutFileConversation. StartFileOpen and StartFileSave first cancel any
 * running conversation, then start a new one on the connection. The conversations report back
 * through OnFileDataReceived and OnFileDataSent, which update contents, host name, error message
 * and modification time before raising the public events. The modification time links the two: a
 * completed save records the server's time, and a later checked save passes it to
 * PutFileConversation.
 */
using System;
using System.IO;
using RallaVik.Common;
using RallaVik.Data.Conversations;

namespace RallaVik.Data
{
  public class RemoteFile : RallaVikConnectedObject, IFile
  {
    private string fileName, hostName, serverAddress;

    public RemoteFile(RallaVikConnection connection, string fileName) : base(connection)
    {
      // The name is stored in portable form, and the host name and server address are captured
      // now; completed transfers later refresh the host name.
      this.fileName = FileTool.GetPortablePath(fileName);
      this.hostName = connection.HostName;
      this.serverAddress = connection.ServerAddress;
    }

    protected override void DisposeOfManagedResources()
    {
      // Dropping the delegates releases subscribers once the file is disposed.
      fileDataReceived = null;
      fileDataSent = null;
      base.DisposeOfManagedResources();
    }

    public string FileName
    {
      get { return fileName; }
    }

    public string HostName
    {
      get { return hostName; }
    }

    public string ServerAddress
    {
      get { return serverAddress; }
    }

    public string Title
    {
      get { return Path.GetFileName(fileName); }
    }

    public bool IsLocal
    {
      get { return false; }
    }

    DateTime fileModificationTime;

    internal DateTime FileModificationTime
    {
      get { return fileModificationTime; }
      set { fileModificationTime = value; }
    }

    #region Open

    /// <summary>
    /// Get the file from the host.
    /// </summary>
    public void StartFileOpen()
    {
      // Cancel finishes any running get or put conversation; a fresh empty stream and a MinValue
      // time then mark a new open, so FileContentsAvailable is true before any data arrives.
      Cancel();
      fileContents = new MemoryStream();
      fileModificationTime = DateTime.MinValue;
      getConversation = new GetFileConversation(this);
      Connection.StartConversation(getConversation);
    }

    GetFileConversation getConversation;

    /// <summary>
    /// Cancels any open or save operation in progress
    /// </summary>
    public void Cancel()
    {
      // The conversation fields are not cleared, so FileSaveComplete and the save error properties
      // keep reporting on the last put conversation.
      if (getConversation != null)
        Connection.FinishConversation(getConversation);

      if (putConversation != null)
        Connection.FinishConversation(putConversation);
    }

    /// <summary>
    /// Asynchronous notification that file data was received.
    /// </summary>
    public event CommsReplyHandler FileDataReceived
    {
      add { fileDataReceived += value; }
      remove { fileDataReceived -= value; }
    }

    CommsReplyHandler fileDataReceived;

    public bool FileContentsAvailable
    {
      get { return fileContents != null; }
    }

    MemoryStream fileContents;

    public MemoryStream FileContents
    {
      get { return fileContents; }
    }
    #endregion

    #region Save

    /// <summary>
    /// Put file to the host.
    /// </summary>
    /// <param name="contents">Stream to read file content from.</param>
    public void StartFileSave(Stream contents)
    {
      StartFileSave(contents, false);
    }

    /// <summary>
    /// Put file to the host.
    /// </summary>
    /// <param name="contents">Stream to read file content from.</param>
    /// <param name="checkWhetherModifiedSinceOpen">Whether to ensure the file has not been changed since it was opened.</param>
    public void StartFileSave(Stream contents, bool checkWhetherModifiedSinceOpen)
    {
      Cancel();

      DateTime fileModificationTimeToCheckForConflicts = DateTime.MinValue;

      // With the flag, the time held in fileModificationTime (set by the internal setter or a
      // completed save) is passed; otherwise MinValue is passed.
      if (checkWhetherModifiedSinceOpen)
        fileModificationTimeToCheckForConflicts = fileModificationTime;

      putConversation = new PutFileConversation(this, contents, fileModificationTimeToCheckForConflicts);
      Connection.StartConversation(putConversation);
    }

    PutFileConversation putConversation;

    /// <summary>
    /// Asynchronous notification that file data was sent.
    /// </summary>
    public event CommsReplyHandler FileDataSent
    {
      add { fileDataSent += value; }
      remove { fileDataSent -= value; }
    }

    CommsReplyHandler fileDataSent;
    #endregion

    public static implicit operator string(RemoteFile file)
    {
      return file.fileName;
    }

    public override string ToString()
    {
      return fileName;
    }

    internal void OnFileDataReceived(CommsReplyArgs args)
    {
      if (args.Completed)
      {
        // Rewinding lets consumers read the received contents from the start.
        fileContents.Position = 0;
        openErrorMessage = args.ErrorMessage;
        hostName = Connection.HostName;
      }

      // The event fires on every call, not only on completion, so handlers should check Completed.
      if (fileDataReceived != null)
        fileDataReceived(this, args);
    }

    internal void OnFileDataSent(CommsReplyArgs args)
    {
      if (args.Completed)
      {
        if (Connection != null)
          hostName = Connection.HostName;
        // Adopting the server's time means a later checked save compares against this save rather
        // than the earlier open.
        if (putConversation != null && putConversation.ServerFileModificationTime != DateTime.MinValue)
          fileModificationTime = putConversation.ServerFileModificationTime;
      }

      if (fileDataSent != null)
        fileDataSent(this, args);
    }

    public bool FileSaveComplete
    {
      get
      {
        return putConversation != null && putConversation.IsOver;
      }
    }

    #region Later stuff

    string openErrorMessage;

    public string FileOpenErrorMessage
    {
      get { return openErrorMessage; }
    }

    public bool OpenedFileExists
    {
      // An empty received file counts as not existing, unlike FileContentsAvailable, which only
      // needs the stream to exist.
      get { return fileContents != null && fileContents.Length > 0; }
    }

    #endregion

    public string FileSaveErrorMessage
    {
      get
      {
        if (putConversation != null)
          return putConversation.FileSaveErrorMessage;
        else
          return null;
      }
    }

    public bool FileSaveFailedModifiedExternally
    {
      get { return putConversation != null && putConversation.FileSaveFailedModifiedExternally; }
    }
  }
}
