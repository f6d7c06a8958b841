/*
 * Holds a license text, a network flag and an issue date, and derives everything else from the
 * text on each call. GetLicenseData checks the signature, parses the 11 fields and compares the
 * product id with T's. EvaluateStatus combines that data with the machine name and the day
 * arithmetic of GetDaysLeft to pick a LicenseKind and a message. Nothing parsed is cached, so each
 * getter repeats the verification and parsing.
 */
using System;
using System.Globalization;
using System.Text;

namespace GrapeCity.Common
{
	internal class LicenseState<T> : ILicenseState<T> where T : ProductInfo, new()
	{
		/// <summary>
		/// Expected form is "data;signature", where data is 11 comma-separated Base64 fields.
		/// </summary>
		private string licenseText;

		/// <summary>
		/// Selects the network start date and NetworkEndDay instead of the regular ones, and skips
		/// the machine-name check.
		/// </summary>
		private bool isNetworkLicense;

		private DateTime issueDate;

		public LicenseState(string licenseKey, bool forDesignModeOnly, DateTime buildDate)
		{
			this.SetLicenseText(licenseKey);
			this.SetNetworkLicense(forDesignModeOnly);
			this.SetIssueDate(buildDate);
		}

		public LicenseKind GetLicenseStatus()
		{
			LicenseKind kind;
			string message;
			this.EvaluateStatus(out kind, out message);
			return kind;
		}

		LicenseKind ILicenseState<T>.GetLicenseKind()
		{
			return this.GetLicenseStatus();
		}

		public string GetLicenseMessage()
		{
			LicenseKind kind;
			string message;
			this.EvaluateStatus(out kind, out message);
			return message;
		}

		public bool IsTrialLicense()
		{
			return this.GetLicenseData().IsTrial;
		}

		public string GetLicensee()
		{
			if (this.GetLicenseData() != null)
			{
				return this.GetLicenseData().Licensee;
			}
			return string.Empty;
		}

		public string GetLicenseeEmail()
		{
			if (this.GetLicenseData() != null)
			{
				return this.GetLicenseData().LicenseeEmail;
			}
			return string.Empty;
		}

		public string GetLicenseeCompany()
		{
			if (this.GetLicenseData() != null)
			{
				return this.GetLicenseData().LicenseeCompany;
			}
			return string.Empty;
		}

		public string GetLicenseKey()
		{
			if (this.GetLicenseData() != null)
			{
				return this.GetLicenseData().LicenseKey;
			}
			return string.Empty;
		}

		/// <summary>
		/// With AnyMachine the current machine name is returned, so the machine comparison in
		/// EvaluateStatus passes on any machine.
		/// </summary>
		public string GetLicensedMachine()
		{
			if (this.GetLicenseData() == null)
			{
				return string.Empty;
			}
			if (this.GetLicenseData().AnyMachine)
			{
				return Environment.MachineName;
			}
			return this.GetLicenseData().MachineName;
		}

		string ILicenseState<T>.GetMachineName()
		{
			return this.GetLicensedMachine();
		}

		public string GetLicenseText()
		{
			return licenseText;
		}

		private void SetLicenseText(string value)
		{
			licenseText = value;
		}

		public bool IsNetworkLicense()
		{
			return isNetworkLicense;
		}

		private void SetNetworkLicense(bool value)
		{
			isNetworkLicense = value;
		}

		public DateTime GetIssueDate()
		{
			return issueDate;
		}

		DateTime ILicenseState<T>.GetLicenseDate()
		{
			return this.GetIssueDate();
		}

		private void SetIssueDate(DateTime value)
		{
			issueDate = value;
		}

		/// <summary>
		/// Returns null when the text is empty or malformed, fails signature verification, cannot
		/// be parsed, or belongs to another product.
		/// </summary>
		private LicenseState<T>.LicenseData GetLicenseData()
		{
			LicenseState<T>.LicenseData data = LicenseState<T>.ParseSigned(this.GetLicenseText());
			if (data == null)
			{
				return null;
			}
			if (data.ProductId != this.CreateProductInfo().ProductId())
			{
				return null;
			}
			return data;
		}

		public T CreateProductInfo()
		{
			return Activator.CreateInstance<T>();
		}

		T ILicenseState<T>.GetProductInfo()
		{
			return this.CreateProductInfo();
		}

		/// <summary>
		/// The text must split into exactly two parts on ';'. A failed signature check or any parse
		/// exception yields null.
		/// </summary>
		private static LicenseState<T>.LicenseData ParseSigned(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			string[] array = text.Split(new char[]
			{
				';'
			});
			if (array.Length != 2)
			{
				return null;
			}
			if (!LicenseCrypto.VerifySignature(array[0], array[1]))
			{
				return null;
			}
			try
			{
				return LicenseState<T>.ParseData(array[0]);
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Field order: product id, key, machine, any-machine flag, start day, trial flag, end day,
		/// network end day, licensee, email and company. Any other field count gives null, and bad
		/// values throw to ParseSigned.
		/// </summary>
		private static LicenseState<T>.LicenseData ParseData(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			string[] array = text.Split(new char[]
			{
				','
			});
			if (array.Length != 11)
			{
				return null;
			}
			return new LicenseState<T>.LicenseData
			{
				ProductId = Guid.Parse(LicenseState<T>.DecodeField(array[0])),
				LicenseKey = LicenseState<T>.DecodeField(array[1]),
				MachineName = LicenseState<T>.DecodeField(array[2]),
				AnyMachine = bool.Parse(LicenseState<T>.DecodeField(array[3])),
				StartDay = int.Parse(LicenseState<T>.DecodeField(array[4]), CultureInfo.InvariantCulture),
				IsTrial = bool.Parse(LicenseState<T>.DecodeField(array[5])),
				EndDay = int.Parse(LicenseState<T>.DecodeField(array[6]), CultureInfo.InvariantCulture),
				NetworkEndDay = int.Parse(LicenseState<T>.DecodeField(array[7]), CultureInfo.InvariantCulture),
				Licensee = LicenseState<T>.DecodeField(array[8]),
				LicenseeEmail = LicenseState<T>.DecodeField(array[9]),
				LicenseeCompany = LicenseState<T>.DecodeField(array[10])
			};
		}

		/// <summary>
		/// Empty fields become empty strings without being decoded.
		/// </summary>
		private static string DecodeField(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return string.Empty;
			}
			return Encoding.UTF8.GetString(LicenseCrypto.DecodeBase64(name));
		}

		/// <summary>
		/// Returns -1 when the start is more than a day in the future, and int.MaxValue when endDay
		/// is 0 (no end). A positive endDay counts the days to that absolute date, and a negative
		/// one counts the days to start plus |endDay|. For example, a start of 1 March, endDay -30
		/// and today 11 March give 31 March minus 11 March, which is 20.
		/// </summary>
		private static int CalculateDaysLeft(DateTime startDate, int endDay)
		{
			if (startDate > DateTime.Today.AddDays(1.0))
			{
				return -1;
			}
			if (endDay == 0)
			{
				return int.MaxValue;
			}
			if (endDay > 0)
			{
				return (LicenseState<T>.DayToDate(endDay) - DateTime.Today).Days;
			}
			return (startDate + TimeSpan.FromDays((double)(-endDay)) - DateTime.Today).Days;
		}

		/// <summary>
		/// Day numbers count from 1 January 2000, so day 366 is 1 January 2001.
		/// </summary>
		private static DateTime DayToDate(int day)
		{
			return new DateTime(2000, 1, 1) + TimeSpan.FromDays((double)day);
		}

		/// <summary>
		/// -1 when there is no valid data, which EvaluateStatus treats as expired.
		/// </summary>
		public int GetDaysLeft()
		{
			LicenseState<T>.LicenseData data = this.GetLicenseData();
			if (data == null)
			{
				return -1;
			}
			return LicenseState<T>.CalculateDaysLeft(this.IsNetworkLicense() ? this.GetNetworkStartDate(data) : this.GetStartDate(data), this.IsNetworkLicense() ? data.NetworkEndDay : data.EndDay);
		}

		/// <summary>
		/// Uses the earlier of the issue date and the regular end date. For AnyMachine, or when
		/// EndDay is 0, the end stays at MaxValue, so the issue date is used.
		/// </summary>
		private DateTime GetNetworkStartDate(LicenseState<T>.LicenseData data)
		{
			DateTime issued = this.GetIssueDate();
			DateTime end = DateTime.MaxValue;
			if (!data.AnyMachine)
			{
				if (data.EndDay > 0)
				{
					end = LicenseState<T>.DayToDate(data.EndDay);
				}
				else if (data.EndDay < 0)
				{
					end = LicenseState<T>.DayToDate(data.StartDay) + TimeSpan.FromDays((double)(-data.EndDay));
				}
			}
			if (!(end > issued))
			{
				return end;
			}
			return issued;
		}

		/// <summary>
		/// For AnyMachine licenses, an issue date that is later than the start day and before the
		/// year 2050 replaces the encoded start day.
		/// </summary>
		private DateTime GetStartDate(LicenseState<T>.LicenseData data)
		{
			DateTime dateTime = LicenseState<T>.DayToDate(data.StartDay);
			if (data.AnyMachine && this.GetIssueDate() > dateTime && this.GetIssueDate().Year < 2050)
			{
				return this.GetIssueDate();
			}
			return dateTime;
		}

		/// <summary>
		/// Checks in this order: empty text gives None; missing data or another product id gives
		/// Invalid; a non-network license bound to a different machine gives Invalid. After that, a
		/// negative day count means expired, and the trial flag decides between the trial and
		/// product kinds.
		/// </summary>
		public void EvaluateStatus(out LicenseKind kind, out string message)
		{
			ProductInfo product = Activator.CreateInstance<T>();
			if (string.IsNullOrEmpty(this.GetLicenseText()))
			{
				kind = LicenseKind.None;
				message = "No License";
				return;
			}
			LicenseState<T>.LicenseData data = this.GetLicenseData();
			if (data == null || data.ProductId != product.ProductId())
			{
				kind = LicenseKind.Invalid;
				message = "Invalid License";
				return;
			}
			if (!this.IsNetworkLicense() && !data.AnyMachine && data.MachineName != Environment.MachineName)
			{
				kind = LicenseKind.Invalid;
				message = "Invalid License";
				return;
			}
			int days = this.GetDaysLeft();
			bool expired = days < 0;
			// Licenses with no end date get no day count in the message.
			string text = (days == int.MaxValue) ? "" : string.Format(CultureInfo.InvariantCulture, " ({0} days left)", new object[]
			{
				days
			});
			if (data.IsTrial)
			{
				kind = (expired ? LicenseKind.TrialExpired : LicenseKind.TrialActivated);
				message = (expired ? "Trial License, Expired" : ("Trial License, Activated" + text));
				return;
			}
			kind = (expired ? LicenseKind.Expired : LicenseKind.Activated);
			message = (expired ? "Product License, Expired" : ("Product License, Activated" + text));
		}

		private class LicenseData
		{
			public Guid ProductId;

			public string LicenseKey;

			public string MachineName;

			public bool AnyMachine;

			public int StartDay;

			public bool IsTrial;

			public int EndDay;

			public int NetworkEndDay;

			public string Licensee;

			public string LicenseeEmail;

			public string LicenseeCompany;
		}
	}
}
