/*
 * Keeps a per-user registry record of which product codes and versions were used in a designer,
 * and decides when to show the update reminder dialog. DesignTimeTriggerOperations is the entry
 * point: it only acts in a host or web-forms designer context in an interactive session. It then
 * records this assembly's version under its product code when that version is newer. Next it
 * compares the stored last-check time, or a date derived from the build number, against
 * GetRefreshDelay. Registry text goes through GetRegistryStringValue and PutRegistryStringValue,
 * which store it as Base64 of ASCII. Interned strings serve as process-wide flags, so each of the
 * two stages runs at most once.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace C1.Win
{
	internal class ProductRegistration
	{
		/// <summary>
		/// TimeSpan.Zero means "not loaded yet": GetRefreshDelay fills it on first use, and passing
		/// Zero to SetRefreshDelay makes the next read reload it from the assembly attribute.
		/// </summary>
		private static TimeSpan defaultDelay = TimeSpan.Zero;

		#region API

		public static TimeSpan GetRefreshDelay()
		{
            lock (typeof(Util))
            {
                if (defaultDelay == TimeSpan.Zero)
                {
                    // The delay comes from the Days of the assembly's C1ReminderAttribute, or
                    // C1ReminderAttribute.DefDays when that attribute is absent; for example, Days
                    // = 30 gives a 30-day span.
                    C1ReminderAttribute reminder = System.Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(),
                        typeof(C1ReminderAttribute)) as C1ReminderAttribute;
                    if (reminder != null)
                        defaultDelay = new TimeSpan(reminder.Days, 0, 0, 0);
                    else
                        defaultDelay = new TimeSpan(C1ReminderAttribute.DefDays, 0, 0, 0);
                }
            }

			return defaultDelay;
		}

		public static void SetRefreshDelay(TimeSpan refreshDelay)
		{
			defaultDelay = refreshDelay;
		}

		/// <summary>
		/// Returns null when the value is missing or is not a REG_SZ string. Non-empty text whose
		/// length is a multiple of 4 is Base64-decoded as ASCII, and becomes null if decoding
		/// fails. Any other string is returned exactly as stored; for example, "abc" comes back
		/// unchanged.
		/// </summary>
		public static string GetRegistryStringValue(RegistryKey hkey, string name)
		{
			string ret = null;

			object objval = hkey.GetValue(name);
			if (objval != null && hkey.GetValueKind(name) == RegistryValueKind.String)
			{
				string val = objval as string;
				// (Length & 3) == 0 tests for a multiple of 4, which every Base64 string has.
				if (val != null && val.Length > 0 && (val.Length & 3) == 0)
				{
					try
					{
						byte[] ba = Convert.FromBase64String(val);
						val = System.Text.Encoding.ASCII.GetString(ba);
					}
					catch
					{
						val = null;
					}
				}

				ret = val;
			}

			return ret;
		}

		/// <summary>
		/// Stores the value as Base64 of its ASCII bytes, so GetRegistryStringValue can read it
		/// back. Any exception, such as a null value or a write that is refused, is swallowed, and
		/// the method returns false.
		/// </summary>
		public static bool PutRegistryStringValue(RegistryKey hkey, string name, string value)
		{
			bool success = false;

			try
			{
				byte[] ba = System.Text.Encoding.ASCII.GetBytes(value);
				string sval = Convert.ToBase64String(ba);
				hkey.SetValue(name, sval, RegistryValueKind.String);
				success = true;
			}
			catch
			{
			}

			return success;
		}

		/// <summary>
		/// Matches on the text of context.ToString(), which by default is the context's type name.
		/// Only host or web-forms designer contexts in an interactive session return true.
		/// </summary>
		static bool isValidReminderContext(System.ComponentModel.LicenseContext context)
		{
			string ctxStr = context.ToString();

			// First verify a design-time context
			bool valid = 
                ctxStr.IndexOf("HostDesigntimeLicenseContext", StringComparison.OrdinalIgnoreCase) >= 0;
            if (!valid)
                valid = ctxStr.IndexOf("WebFormsDesigntimeLicenseContext", StringComparison.OrdinalIgnoreCase) >= 0;

			if (valid)
			{
				// Remindes should not be displayed in design-time regardless
				if (!Environment.UserInteractive)
					valid = false;
			}
			
			return valid;
		}

		/// <summary>
		/// Writes the time as the decimal text of DateTime.ToBinary, Base64-encoded, into the key's
		/// default ("") value. DesignTimeTriggerOperations reads that same value back as the
		/// last-check time.
		/// </summary>
		static public void ResetReminder(DateTime newDateTime)
		{
			const string ctrlUsageKey = "Software\\VelteNor\\CtrlUsage";

			// HCU
			using (RegistryKey hkUsage = Registry.CurrentUser.CreateSubKey(ctrlUsageKey))
			{
				if (hkUsage != null)
				{
					string sval = newDateTime.ToBinary().ToString();
					ProductRegistration.PutRegistryStringValue(hkUsage, "", sval);
					hkUsage.Close();
				}
			}
		}

		/// <summary>
		/// Joins every two-character value name with its decoded value as "code,version" pairs
		/// separated by ';', then Base64-encodes the whole string. For example, AB=1.2 and CD=3.4
		/// give the Base64 of "AB,1.2;CD,3.4". The default value has an empty name, so the
		/// last-check time is never included. Returns null when the key is missing or no pair
		/// qualifies.
		/// </summary>
		public static string GetEncodedProductInfo()
		{
			string ret = null;

			const string ctrlUsageKey = "Software\\VelteNor\\CtrlUsage";

			RegistryKey hkUsage;
            hkUsage = Registry.CurrentUser.OpenSubKey(ctrlUsageKey);
            if (hkUsage != null)
            {
                System.Text.StringBuilder b = new System.Text.StringBuilder();

                string[] pcodes = hkUsage.GetValueNames();

                foreach (string pc in pcodes)
                {
                    if (pc == null || pc.Length == 2)
                    {
                        string pver = GetRegistryStringValue(hkUsage, pc);
                        if (pver != null)
                        {
                            if (b.Length > 0)
                                b.Append(";");
                            b.Append(pc + "," + pver);
                        }
                    }
                }

                hkUsage.Close();

                if (b.Length > 0)
                {
                    byte[] ba = System.Text.Encoding.ASCII.GetBytes(b.ToString());
                    ret = Convert.ToBase64String(ba);
                }
            }

			return ret;
		}

		public static void DesignTimeTriggerOperations(System.ComponentModel.LicenseContext context, Type type, object instance)
		{
			// This code should be ran at design-time, only
			// Avoid potential issues raised by disabled designer threading frameworks
			if (isValidReminderContext(context))
			{
				string strname = System.Reflection.Assembly.GetExecutingAssembly().FullName;
				string version = strname.Split(new char[] { ',', '=' })[2];

				C1ProductInfoAttribute productInfo = System.Attribute.GetCustomAttribute(
					System.Reflection.Assembly.GetExecutingAssembly(),
					typeof(C1ProductInfoAttribute)) as C1ProductInfoAttribute;

				// The assembly must carry C1ProductInfoAttribute; otherwise the as-cast yields
				// null and these reads throw.
				string prodCode = productInfo.ProductCode;
				string prodGuid = productInfo.ProductGUID;

				const string reminderProdName = "veltenor.license.reminder";

				// IsInterned returns null until the string is interned further down, so this block
				// runs once per process for each product.
				if (string.IsInterned(prodCode + prodGuid + reminderProdName) == null)
				{
					string strLastCheck = null;

					const string ctrlUsageKey = "Software\\VelteNor\\CtrlUsage";
					const string suppresserProdGuid = "c6b9ca61-cf7f-4dfc-83d4-b70a24566db5";
					const string suppressAll = "SuppressAllReminders";

					// Save the product code and version being used in registry
					RegistryKey hkUsage;
                    hkUsage = Registry.CurrentUser.CreateSubKey(ctrlUsageKey);
                    if (hkUsage != null)
                    {
                        // Read Last Access DateTime
                        strLastCheck = ProductRegistration.GetRegistryStringValue(hkUsage, "");

                        // Write product data if changed
                        bool recordCode = true;
                        if (hkUsage.ValueCount > 0)
                        {
                            string prodLastVer = ProductRegistration.GetRegistryStringValue(hkUsage, prodCode);
                            // The version is rewritten when none is stored, or when the stored
                            // text is shorter than 7 characters, as "4.0" would be.
                            recordCode = (prodLastVer == null || prodLastVer.Length < 7);
                            if (!recordCode)
                            {
                                // Parse prodVers and record if this assembly number is higher
                                try
                                {
                                    Version lastver = new Version(prodLastVer);
                                    Version newver = new Version(version);
                                    recordCode = newver > lastver;
                                }
                                catch
                                {
                                    recordCode = true;
                                }
                            }
                        }
                        if (recordCode)
                            ProductRegistration.PutRegistryStringValue(hkUsage, prodCode, version);

                        hkUsage.Close();
                    }

                    string.Intern(prodCode + prodGuid + reminderProdName);

                    // This second flag is shared by all products, so at most one reminder check
                    // runs per process, whichever product triggers it first.
                    if (string.IsInterned(reminderProdName + suppresserProdGuid) == null)
                    {
                        // Check if Reminders are suppressed
                        if (strLastCheck == null || (strLastCheck != null && strLastCheck != suppressAll))
                        {
                            // Not suppressed

                            DateTime now = DateTime.UtcNow;

                            DateTime lastCheck = DateTime.MaxValue;
                            bool refreshNeeded = false;

                            if (strLastCheck != null && strLastCheck.Length > 0)
                            {
                                // Reminder was not stripped, read Last Check value
                                long val = 0;
                                // If the text does not parse, lastCheck stays MaxValue and no
                                // reminder is shown, but the block further down still stores the
                                // current time.
                                if (long.TryParse(strLastCheck, out val))
                                {
                                    lastCheck = DateTime.FromBinary(val);
                                    TimeSpan span = now.Subtract(lastCheck);
                                    refreshNeeded = span > GetRefreshDelay();
                                }
                            }
                            else
                            {
                                // Reminder has been stripped, read Build Number
                                try
                                {
                                    Version v = new Version(version);

                                    int build = v.Build;
                                    // The build number is read as year*10 plus a digit d, with
                                    // month (d-1)*4+1. For example, build 1002 gives year 100 and
                                    // month 5. A digit of 0 or above 3 gives an invalid month,
                                    // which throws and forces the reminder.
                                    int year = build / 10;
                                    build = ((build - year * 10) - 1) * 4 + 1;
                                    DateTime r = new DateTime(year, build, 1, 0, 0, 0);
                                    TimeSpan span = now.Subtract(r);
                                    refreshNeeded = span > GetRefreshDelay();
                                }
                                catch
                                {
                                    refreshNeeded = true;
                                }
                            }

                            // Check if a refresh is needed
                            bool postponeReminder = false;
                            if (refreshNeeded)
                            {
                                // Show Reminder
                                string encProdInfo = GetEncodedProductInfo();
                                ReminderForm reminderForm = new ReminderForm(encProdInfo);
                                DialogResult result = reminderForm.ShowDialog();
                                // Cancel is the "Check Later" result of ReminderForm, which means
                                // postpone.
                                postponeReminder = result == DialogResult.Cancel;
                            }

                            // Set registry if strange or needed
                            if (lastCheck == DateTime.MaxValue || refreshNeeded)
                            {
                                lastCheck = now;
                                if (postponeReminder)
                                {
                                    // Assume that we recheck in one third less of the default delay time
                                    TimeSpan checkDelay = TimeSpan.FromTicks(GetRefreshDelay().Ticks / 3 * 2);
                                    lastCheck = lastCheck.Subtract(checkDelay);
                                }

                                // Update last check value
                                ResetReminder(lastCheck);
                            }

                            string.Intern(reminderProdName + suppresserProdGuid);
                        }
                    }
                }
            }
		}

		#endregion
	}
}
