/*
 * Wraps the exception raised for a path, passing a null message so the base Exception supplies its
 * default text.
 */
using System;

namespace C1.Xaml.Document
{
  public class SecurityException : Exception
  {
    private string _path;

    public SecurityException(string path, Exception ex)
      : base(null, ex)
    {
      _path = path;
    }

    public string Path
    {
      get { return _path; }
    }
  }
}
