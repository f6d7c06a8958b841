/*
 * A LicenseProvider whose checks are forwarded to LicenseValidator, plus a result record, an
 * event-log helper and a string encoder. GetLicense and both Validate overloads call
 * LicenseValidator directly. ParseLicenseKey reads the executing assembly's ProductAttribute to
 * decide design mode, gets a LicenseState from LicenseValidator, then marks runtime use without an
 * entry assembly. EventLogWriter reports failure through its return value instead of exceptions.
 */
namespace Bridge.Win
{
	using System;
	using System.Drawing;
	using System.Security.Cryptography;
	using System.Reflection;
	using System.Resources;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Diagnostics;

	/// <summary>
	/// Mutable result record; fields start as not valid, not design time, not unlicensed library,
	/// with zero expiry year and quarter.
	/// </summary>
	internal sealed class LicenseState
	{
		public SlotIndex Record;
		public bool IsTrial;
		public string KeyText;
		public string OwnerName;
		public bool IsValid = false;
		public int ExpiryYear = 0;
		public int ExpiryQuarter = 0;
		public bool IsDesignTime = false;
		public bool IsUnlicensedLibrary = false;
	}

	internal class EventLogWriter
	{
		private const string sLog = "VelteNor";

		private static string GetHeaderInfo()
		{
			Assembly a = Assembly.GetExecutingAssembly();
			string an = a.FullName;
			int idx = an.IndexOf(',', an.IndexOf(',')+1);
			return an.Substring(0, idx) + "\r\nCodebase: " + a.CodeBase + "\r\n";
		}

		public static bool WriteError(string sSource, string sEvent)
		{
			return EventLogWriter.TryWriteEntry(sSource, sEvent, EventLogEntryType.Error, false);
		}

		public static bool WriteInformation(string sSource, string sEvent)
		{
			return EventLogWriter.TryWriteEntry(sSource, sEvent, EventLogEntryType.Information, false);
		}

		public static bool WriteWarning(string sSource, string sEvent)
		{
			return EventLogWriter.TryWriteEntry(sSource, sEvent, EventLogEntryType.Warning, false);
		}

		public static bool WriteEntry(string sSource, string sEvent,
			EventLogEntryType eType)
		{
			return EventLogWriter.TryWriteEntry(sSource, sEvent,eType, false);
		}

		/// <summary>
		/// Writes only when the fixed log and the given source already exist; otherwise nothing is
		/// written and true is still returned. False comes only from an exception.
		/// </summary>
		public static bool TryWriteEntry(string sSource, string sEvent,
			EventLogEntryType eType, bool bTestFirst)
		{
			bool bSuccessful = true;

			try 
			{
				System.Diagnostics.EventLog evLog;

				if ((EventLog.Exists(EventLogWriter.sLog)) && (EventLog.SourceExists(sSource)))
				{
					evLog = new EventLog (EventLogWriter.sLog, ".", sSource);
					string strHeaderInfo = GetHeaderInfo();
					try 
					{
						evLog.WriteEntry(strHeaderInfo + sEvent, eType);
					}
					catch
					{
						bSuccessful = false;
					}
					// A failure while disposing is ignored, so it cannot turn a completed write
					// into false.
					try 
					{
						evLog.Dispose();
					}
					catch
					{
					}
				}
			}
			catch 
			{
				bSuccessful = false;
			} 
			return bSuccessful;
		}
	}

	internal class ProviderInfo
		:LicenseProvider
	{
		/// <summary>
		/// Passes LicenseManager.CurrentContext rather than the context argument, and a null
		/// license string.
		/// </summary>
		public override License GetLicense(LicenseContext context, 
			Type type, object instance, bool allowExceptions)
		{
			return LicenseValidator.Validate( Assembly.GetExecutingAssembly()
							 , LicenseManager.CurrentContext
							 , type
							 , instance
							 , null );
		}

		internal static LicenseState ParseLicenseKey(string licenseKey)	
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			ProductAttribute prodAsm = (ProductAttribute)
				Attribute.GetCustomAttribute(assembly
										   , typeof(ProductAttribute) );
			bool isDesignMode = LicenseValidator.IsDesignMode(assembly, LicenseManager.CurrentContext, prodAsm);
			
			LicenseState licenseInfo = LicenseValidator.GetValidLicenseFileType(
									licenseKey, assembly, null, isDesignMode);

			// Runtime license, not run from a real application 
			licenseInfo.IsUnlicensedLibrary = !isDesignMode && (Assembly.GetEntryAssembly() == null);

			return licenseInfo;
		}

		internal static LicenseState Validate(Type type, object instance)
		{
			return LicenseValidator.Validate(type, instance, null);
		}

		internal static LicenseState Validate(Type type, object instance, string internalLicenseString)
		{
			return LicenseValidator.Validate(type, instance, internalLicenseString);
		}

		internal static void ShowAboutBox(object instance)
		{
			LicenseValidator.ShowAboutBox(instance);
		}

		/// <summary>
		/// Packs height, top, width and left into one long, one byte per field from the top, takes
		/// its eight lowest nibbles as a repeating key, XORs both bytes of each UTF-16 character
		/// with it, then Base64-encodes. Fields above 255 carry into the next field.
		/// </summary>
		internal static string ChangeString(string s, Control c)
		{
			// A null string or control yields an empty string rather than an exception.
			if (s == null || c == null)
				return "";
			long val = c.Size.Height;
			val = val * 0x100 + c.Location.Y;
			val = val * 0x100 + c.Size.Width;
			val = val * 0x100 + c.Location.X;
			// Example: height 1, top 0, width 2, left 0 gives val 0x01000200, so the low-first
			// nibbles are 0,0,2,0,0,0,1,0.
			byte[] valArr = (byte[])System.Array.CreateInstance(typeof(byte), 8);
			for (int i=0; i < 8; i++)
			{
				valArr[i] = (byte)(val & 0xF);
				val = val / 0x10;
			}
			byte[] sBytes = (byte[])System.Array.CreateInstance(typeof(byte), s.Length * 2);
			int j = 0;
			for (int i=0; i < s.Length; i++)
			{
				// Output byte k uses key nibble k mod 8, so only its low four bits change.
				sBytes[j] = (byte)((s[i] & 0xFF) ^ valArr[j%8]);
				j++;
				sBytes[j] = (byte)((s[i] >> 8) ^ valArr[j%8]);
				j++;
			}
			return Convert.ToBase64String(sBytes);
		}
	}
}
