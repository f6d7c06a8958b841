/*
 * Arguments for a security error on a path, with the number of failed attempts so far. Retry
 * starts false and is the only writable member, letting a handler ask for another attempt.
 */
using System;

namespace C1.Xaml.Document
{
  public class SecurityErrorEventArgs : EventArgs
  {
    private string _path;
    private bool _retry;
    private int _failedAttemptCount;

    public SecurityErrorEventArgs(string path, int failedAttemptCount)
    {
      _path = path;
      _failedAttemptCount = failedAttemptCount;
    }

    public string Path
    {
      get { return _path; }
    }

    public int FailedAttemptCount
    {
      get { return _failedAttemptCount; }
    }

    public bool Retry
    {
      get { return _retry; }
      set { _retry = value; }
    }
  }
}
