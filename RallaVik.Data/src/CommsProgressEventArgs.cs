/*
 * Event data carrying a progress value and a flag for whether the operation is synchronous; any
 * handler can change both after construction.
 */
using System;

namespace RallaVik.Data
{
  public class CommsProgressEventArgs : EventArgs
  {
    int progress;
    bool isSynchronous;

    public CommsProgressEventArgs(int progress, bool isSynchronous)
    {
      this.progress = progress;
      this.isSynchronous = isSynchronous;
    }

    public int Progress
    {
      get { return progress; }
      set { progress = value; }
    }

    public bool IsSynchronous
    {
      get { return isSynchronous; }
      set { isSynchronous = value; }
    }
  }
}
