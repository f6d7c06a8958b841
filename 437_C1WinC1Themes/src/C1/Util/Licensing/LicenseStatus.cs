namespace C1.Util.Licensing
{
  /// <summary>
  /// Values describe the runtime license only, from valid to absent.
  /// </summary>
  internal enum LicenseStatus       // Status of the runtime license.
  {
    Valid,                          // The license is valid.  
    Expired,                        // The license is expired.
    Unlicensed,                             // There is no license at all. 
  }

}
