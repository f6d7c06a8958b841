using System;


namespace GrapeCity.Documents.Imaging.Jpeg2k
{
  internal class JJ2KExceptionHandler
  {
    public static void handleException(System.Exception e)
    {
      // Store any stack trace if it is set to be shown
      SupportClass.WriteStackTrace(e);

      // Logs the message and then throws, so no caller continues after this method.
      FacilityManager.getMsgLogger().println("The Thread is being terminated bacause an Exception (shown above)\n" + 
        "has been thrown and no special action was defined for this Thread.", 0, 0);

      throw new InvalidOperationException();
    }
  }
}
