/*
 * Thrown when license validation fails, with an optional message.
 */
using System;

namespace C1.Util.Licensing
{
  public class LicenseException : Exception
  {
    public LicenseException(string message = null) : base(message) { }
  }
}
