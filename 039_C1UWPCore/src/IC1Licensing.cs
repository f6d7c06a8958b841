/*
 * Internal contract for a license checker: verify a string, report days remaining and a status
 * message.
 */
#define C1DEBUG
using System.Security.Cryptography;

namespace C1.UWP.Core
{
  internal interface IC1Licensing
  {
    int VerifyLicense(string LicenseString);
    bool PreviousLicenseCheck();
    int GetDaysRemaining();
    string GetStatusMessage();
  }
}
