/*
 * Identifies a report by server and session ID. Equality, the hash code and the report address all
 * build on the base location and add the session ID. The session ID is compared and hashed without
 * regard to case under the current culture. A nested TypeConverter lets design-time code
 * serialization rebuild an instance through the public (reportServer, sessionID) constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using C1.Win.BeldaTor.Serialization;

namespace C1.Win.BeldaTor
{
  /// <summary>
  /// Attaches the converter below so that designers can emit a constructor call for this type.
  /// </summary>
  [TypeConverter(typeof(SSRSSessionReportLocation.TypeConverter))]
  public class SSRSSessionReportLocation : SSRSReportLocationBase
  {
    /// <summary>
    /// Shared by all instances and returned by GetPropsTable.
    /// </summary>
    private static readonly PropsTable s_PropsTable = new PropsTable();

    private string _sessionID;

    //------------------------------------------------------------------------
    private class PropsTable : SSRSReportLocationBase.PropsTable<SSRSSessionReportLocation>
    {
      private const string c_SessionID = "SID";

      public PropsTable()
      {
        // Adds only the session ID key. The base table type is given this class as its type
        // argument.
        RegisterProp(c_SessionID, (w, o) => { w.WriteIfNotNullOrEmpty(c_SessionID, o._sessionID); }, (r, o) => { o._sessionID = r.ReadString(); });
      }
    }

    //------------------------------------------------------------------------
    internal SSRSSessionReportLocation()
    {
    }

    //------------------------------------------------------------------------
    public SSRSSessionReportLocation(string reportServer, string sessionID)
      : base(reportServer)
    {
      _sessionID = sessionID;
    }

    //------------------------------------------------------------------------
    internal override IC1PropsTable GetPropsTable()
    {
      return s_PropsTable;
    }

    //------------------------------------------------------------------------
    internal override C1Ssrs.ReportAddressBase GetReportAddress()
    {
      // Only the session ID goes into the address. The report server is not passed here.
      return new C1Ssrs.SessionReportAddress(_sessionID);
    }

    //------------------------------------------------------------------------
    public override int GetHashCode()
    {
      // Hashes the session ID with the same culture-insensitive comparer that Equals uses. Without
      // it, IDs differing only in case would compare equal yet could hash differently.
      int retVal = base.GetHashCode();
      if(_sessionID != null)
        retVal ^= StringComparer.CurrentCultureIgnoreCase.GetHashCode(_sessionID);
      return retVal;
    }

    //------------------------------------------------------------------------
    public override bool Equals(object obj)
    {
      SSRSSessionReportLocation other = obj as SSRSSessionReportLocation;
      if(other == null)
        return false;
      // The base comparison must succeed first. Session IDs "abc" and "ABC" then compare equal.
      // Two null IDs compare as 0, so they are equal, but a null ID never equals a non-null one.
      return base.Equals(obj) &&
        string.Compare(_sessionID, other._sessionID, StringComparison.CurrentCultureIgnoreCase) == 0;
    }

    //------------------------------------------------------------------------
    /// <summary>
    /// Gets the ID of the report session.
    /// </summary>
    public string SessionID
    {
      get { return _sessionID; }
    }

    //------------------------------------------------------------------------
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeConverter : System.ComponentModel.TypeConverter
    {
      public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
      {
        // InstanceDescriptor is the target that design-time code serialization requests to
        // describe how to construct the value.
        if(type == typeof(InstanceDescriptor))
          return true;
        return base.CanConvertTo(context, type);
      }

      public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type type)
      {
        if(type == typeof(InstanceDescriptor))
        {
          SSRSSessionReportLocation val = (SSRSSessionReportLocation)value;
          // Looks up the public constructor taking two strings. If it is not found, control falls
          // through to the base conversion.
          ConstructorInfo ci = typeof(SSRSSessionReportLocation).GetConstructor(new Type[] { typeof(string), typeof(string) });
          if(ci != null)
            return new InstanceDescriptor(ci, new object[] { val.ReportServer, val.SessionID });
        }
        return base.ConvertTo(context, culture, value, type);
      }
    }
  }
}
