/*
 * Looks up localized license-dialog strings and images in an embedded resource set. It does this
 * through one lazily created ResourceManager and an optional culture that every lookup shares. The
 * header and body builders choose a resource key from two inputs, design time versus runtime and
 * the LicenseStatus. They then fill the key's numbered placeholders with the product name, a
 * newline string and a day count. The body builder also reports a link type, which GetLinkText
 * turns into link text. Each Get wrapper passes Environment.NewLine to its Build counterpart,
 * which accepts any newline string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Text;

namespace GrapeCity.Common.Resources
{
	internal static class LicenseResource
	{
		/// <summary>
		/// Culture used by every lookup; when null, ResourceManager falls back to the current UI
		/// culture.
		/// </summary>
		private static CultureInfo _culture;

		/// <summary>
		/// Created on the first read of ResourceManager unless the setter has already supplied one.
		/// </summary>
		private static ResourceManager manager;

		/// <summary>
		/// Resource key names; a key missing from the resource set makes GetString return null.
		/// </summary>
		private const string DIALOGTEXT = "DialogText";

		private const string OKBUTTONTEXT = "OKButtonText";

		private const string ABOUTBUTTONTEXT = "AboutButtonText";

		private const string DESIGN_NOT_EXIST_HEADER = "DesignNotExistHeader";

		private const string DESIGN_NOT_EXIST_BODY = "DesignNotExistBody";

		private const string DESIGN_INVALID_HEADER = "DesignInvalidHeader";

		private const string DESIGN_INVALID_BODY = "DesignInvalidBody";

		private const string DESIGN_TRIAL_NOTEXPIRED_HEADER = "DesignTrialNotExpiredHeader";

		private const string DESIGN_TRIAL_NOTEXPIRED_BODY_FAQ = "DesignTrialNotExpiredBodyFAQ";

		private const string DESIGN_TRIAL_NOTEXPIRED_BODY_ACTIVATION = "DesignTrialNotExpiredBodyActivation";

		private const string DESIGN_TRIAL_NOTEXPIRED_BODY_SHOP = "DesignTrialNotExpiredBodyShop";

		private const string DESIGN_TRIAL_EXPIRED_HEADER = "DesignTrialExpiredHeader";

		private const string DESIGN_TRIAL_EXPIRED_BODY = "DesignTrialExpiredBody";

		private const string DESIGN_PRODUCT_EXPIRED_HEADER = "DesignProductExpiredHeader";

		private const string DESIGN_PRODUCT_EXPIRED_BODY = "DesignProductExpiredBody";

		private const string DESIGN_PRODUCT_ACTIVATED_HEADER = "DesignProductActivatedHeader";

		private const string DESIGN_PRODUCT_ACTIVATED_BODY = "DesignProductActivatedBody";

		private const string DESIGN_LINK_RUN_ACTIVATE_TOOL = "DesignLinkRunActivateTool";

		private const string DESIGN_LINK_FAQ = "DesignLinkFAQ";

		private const string DESIGN_LINK_ACTIVATION = "DesignLinkActivation";

		private const string DESIGN_LINK_SHOP = "DesignLinkShop";

		private const string DESIGN_LINK_HOW_TO_ACTIVATE = "DesignLinkHowToActivate";

		private const string DESIGN_LINK_LICENSE_RENEWAL = "DesignLinkLicenseRenewal";

		private const string RUN_NOT_EXIST_HEADER = "RunNotExistHeader";

		private const string RUN_NOT_EXIST_BODY = "RunNotExistBody";

		private const string RUN_INVALID_HEADER = "RunInvalidHeader";

		private const string RUN_INVALID_BODY = "RunInvalidBody";

		private const string RUN_TRIAL_NOT_EXPIRED_HEADER = "RunTrialNotExpiredHeader";

		private const string RUN_TRIAL_NOT_EXPIRED_BODY = "RunTrialNotExpiredBody";

		private const string RUN_TRIAL_EXPIRED_HEADER = "RunTrialExpiredHeader";

		private const string RUN_TRIAL_EXPIRED_BODY = "RunTrialExpiredBody";

		private const string RUN_PRODUCT_EXPIRED_HEADER = "RunProductExpiredHeader";

		private const string RUN_PRODUCT_EXPIRED_BODY = "RunProductExpiredBody";

		private const string RUN_PRODUCT_ACTIVATED_HEADER = "RunProductActivatedHeader";

		private const string RUN_PRODUCT_ACTIVATED_BODY = "RunProductActivatedBody";

		private const string RUN_BODY_DETAIL_HEADER = "RunBodyDetailHeader";

		private const string RUN_BODY_DETAIL_ASSEMBLY = "RunBodyDetailAssembly";

		private const string RUN_BODY_DETAIL_ASSEMBLY_VERSION = "RunBodyDetailAssemblyVersion";

		private const string RUN_BODY_DETAIL_BUILD_DATE = "RunBodyDetailBuildDate";

		private const string RUN_BODY_DETAIL_BUILD_MACHINE = "RunBodyDetailBuildMachine";

		private const string RUN_BODY_DETAIL_PRODUCT_KEY = "RunBodyDetailProductKey";

		private const string ERROR_CODE_MESSAGE = "ErrorCodeMessage";

		private const string EXCEPTION_NO_LICENSE = "Exception_NoLicense";

		private const string EXCEPTION_LICENSE_NOT_EXIST = "Exception_LicenseNotExist";

		private const string EXCEPTION_LICENSE_INVALID = "Exception_LicenseInvalid";

		private const string EXCEPTION_LICENSE_EXPIRED = "Exception_LicenseExpired";

		/// <summary>
		/// The first read creates a manager for this class's base name in the executing assembly;
		/// later reads return that instance or whatever the setter stored.
		/// </summary>
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (LicenseResource.manager == null)
				{
					LicenseResource.manager = new ResourceManager("GrapeCity.Common.Resources.LicenseResource", Assembly.GetExecutingAssembly());
				}
				return LicenseResource.manager;
			}
			set
			{
				// Replaces the manager only when none exists or the new base name differs ignoring
				// case, so assigning one with the same base name keeps the current instance; with
				// a manager present, a null value throws on value.BaseName.
				if (LicenseResource.manager == null || String.Compare(LicenseResource.manager.BaseName, value.BaseName, true) != 0)
				{
					LicenseResource.manager = value;
				}
			}
		}

		/// <summary>
		/// Stored without validation; it takes effect on the next lookup, since no string or image
		/// is cached here.
		/// </summary>
		internal static CultureInfo Culture
		{
			get
			{
				return LicenseResource._culture;
			}
			set
			{
				LicenseResource._culture = value;
			}
		}

		/// <summary>
		/// The resource object is cast, so a missing entry yields null and an entry of another type
		/// throws InvalidCastException; the same holds for the other stream properties.
		/// </summary>
		internal static MemoryStream ErrorStream
		{
			get
			{
				return (MemoryStream)LicenseResource.ResourceManager.GetObject("error", LicenseResource._culture);
			}
		}

		internal static MemoryStream InfoStream
		{
			get
			{
				return (MemoryStream)LicenseResource.ResourceManager.GetObject("info", LicenseResource._culture);
			}
		}

		internal static MemoryStream WarningStream
		{
			get
			{
				return (MemoryStream)LicenseResource.ResourceManager.GetObject("warning", LicenseResource._culture);
			}
		}

		internal static MemoryStream LogomarkStream
		{
			get
			{
				return (MemoryStream)LicenseResource.ResourceManager.GetObject("C1_Logomark", LicenseResource._culture);
			}
		}

		/// <summary>
		/// Returns null when the key is missing for the culture and its fallbacks.
		/// </summary>
		private static string GetString(string name)
		{
			return LicenseResource.ResourceManager.GetString(name, LicenseResource._culture);
		}

		private static string GetString(string name, params object[] args)
		{
			// Text is looked up in _culture, but the arguments are formatted with the current
			// culture; a null format string from a missing key makes string.Format throw
			// ArgumentNullException.
			string s = LicenseResource.ResourceManager.GetString(name, LicenseResource._culture);
			return string.Format(CultureInfo.CurrentCulture, s, args);
		}

		/// <summary>
		/// ProductActivated and TrialNotExpired are Valid, ProductExpired and TrialExpired are
		/// Expired, and NotExist, Invalid or any undefined value fall to Invalid.
		/// </summary>
		public static LicenseValidity MapStatusToValidity(LicenseStatus status)
		{
			switch (status)
			{
			case LicenseStatus.ProductActivated:
			case LicenseStatus.TrialNotExpired:
				return LicenseValidity.Valid;
			case LicenseStatus.ProductExpired:
			case LicenseStatus.TrialExpired:
				return LicenseValidity.Expired;
			default:
				return LicenseValidity.Invalid;
			}
		}

		public static string GetDialogText()
		{
			return LicenseResource.GetString("DialogText");
		}

		public static string GetOkButtonText()
		{
			return LicenseResource.GetString("OKButtonText");
		}

		public static string GetAboutButtonText()
		{
			// Passes '&', the WinForms mnemonic prefix, as format argument 0 of the about-button
			// text.
			return LicenseResource.GetAboutButtonTextWithAccelerator('&');
		}

		public static string GetAboutButtonTextWithAccelerator(char mnemonicChar)
		{
			return LicenseResource.GetString("AboutButtonText", new object[]
			{
				mnemonicChar
			});
		}

		public static string GetRunDetailHeader()
		{
			return LicenseResource.GetString("RunBodyDetailHeader");
		}

		public static string GetLicenseHeader(ProductEditionBase d, bool isRuntime, LicenseStatus kind, int nDays)
		{
			return LicenseResource.BuildLicenseHeader(d, isRuntime, kind, nDays, Environment.NewLine);
		}

		/// <summary>
		/// The position in each argument array sets the placeholder number, and the sets differ by
		/// branch: the design-time TrialNotExpired header gets {0}=product name, {1}=nl, {2}=nDays,
		/// while the runtime one gets {0}=nl, {1}=nDays with no product name. Any status not
		/// matched earlier, such as Invalid or an undefined value, takes the Invalid header.
		/// </summary>
		public static string BuildLicenseHeader(ProductEditionBase d, bool isRuntime, LicenseStatus kind, int nDays, string nl)
		{
			string result;
			if (!isRuntime)
			{
				if (kind == LicenseStatus.TrialExpired)
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_TRIAL_EXPIRED_HEADER, new object[]
					{
						d.ProductName,
						nl
					});
				}
				else if (kind == LicenseStatus.TrialNotExpired)
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_TRIAL_NOTEXPIRED_HEADER, new object[]
					{
						d.ProductName,
						nl,
						nDays
					});
				}
				else if (kind == LicenseStatus.ProductExpired)
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_PRODUCT_EXPIRED_HEADER, new object[]
					{
						d.ProductName
					});
				}
				else if (kind == LicenseStatus.ProductActivated)
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_PRODUCT_ACTIVATED_HEADER, new object[]
					{
						d.ProductName
					});
				}
				else if (kind == LicenseStatus.NotExist)
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_NOT_EXIST_HEADER, new object[]
					{
						d.ProductName,
						nl
					});
				}
				else
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_INVALID_HEADER, new object[]
					{
						d.ProductName,
						nl
					});
				}
			}
			else
			{
				// The runtime trial branches read nothing from d, so only they tolerate a null
				// edition.
				if (kind == LicenseStatus.TrialExpired)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_TRIAL_EXPIRED_HEADER, new object[]
					{
						nl
					});
				}
				else if (kind == LicenseStatus.TrialNotExpired)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_TRIAL_NOT_EXPIRED_HEADER, new object[]
					{
						nl,
						nDays
					});
				}
				else if (kind == LicenseStatus.ProductExpired)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_PRODUCT_EXPIRED_HEADER, new object[]
					{
						d.ProductName
					});
				}
				else if (kind == LicenseStatus.ProductActivated)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_PRODUCT_ACTIVATED_HEADER, new object[]
					{
						d.ProductName
					});
				}
				else if (kind == LicenseStatus.NotExist)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_NOT_EXIST_HEADER, new object[]
					{
						d.ProductName,
						nl
					});
				}
				else
				{
					result = LicenseResource.GetString(LicenseResource.RUN_INVALID_HEADER, new object[]
					{
						d.ProductName,
						nl
					});
				}
			}
			return result;
		}

		public static string GetLicenseBody(ProductEditionBase d, bool isRuntime, LicenseStatus kind, int nDays, out LicenseLinkType linkType)
		{
			return LicenseResource.BuildLicenseBody(d, isRuntime, kind, nDays, Environment.NewLine, out linkType);
		}

		/// <summary>
		/// linkType stays None on every runtime path and for the design-time activated, missing and
		/// invalid statuses; a caller must check it before calling GetLinkText, which throws on
		/// None.
		/// </summary>
		public static string BuildLicenseBody(ProductEditionBase d, bool isRuntime, LicenseStatus kind, int nDays, string nl, out LicenseLinkType linkType)
		{
			linkType = LicenseLinkType.None;
			string result;
			if (!isRuntime)
			{
				if (kind == LicenseStatus.TrialExpired)
				{
					linkType = LicenseLinkType.Shop;
					result = LicenseResource.GetString(LicenseResource.DESIGN_TRIAL_EXPIRED_BODY, new object[]
					{
						nl,
						nl,
						nl
					});
				}
				else if (kind == LicenseStatus.TrialNotExpired)
				{
					// More than three days left picks FAQ or activation text at random; three or
					// fewer, including zero or negative, picks the shop text. For example nDays=4
					// takes the random branch and nDays=3 the shop branch.
					if (nDays > 3)
					{
						DateTime d2 = DateTime.Now;
						// Seeding with the current second gives the same choice for calls made
						// within the same clock second; Next(0, 2) yields 0 or 1, and both
						// branches return directly without reaching result.
						Random random = new Random(d2.Second);
						if (random.Next(0, 2) == 0)
						{
							linkType = LicenseLinkType.Faq;
							return LicenseResource.GetString(LicenseResource.DESIGN_TRIAL_NOTEXPIRED_BODY_FAQ);
						}
						linkType = LicenseLinkType.Activation;
						return LicenseResource.GetString(LicenseResource.DESIGN_TRIAL_NOTEXPIRED_BODY_ACTIVATION);
					}
					linkType = LicenseLinkType.Shop;
					result = LicenseResource.GetString(LicenseResource.DESIGN_TRIAL_NOTEXPIRED_BODY_SHOP);
				}
				else if (kind == LicenseStatus.ProductExpired)
				{
					linkType = LicenseLinkType.Activation;
					result = LicenseResource.GetString(LicenseResource.DESIGN_PRODUCT_EXPIRED_BODY);
				}
				else if (kind == LicenseStatus.ProductActivated)
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_PRODUCT_ACTIVATED_BODY, new object[]
					{
						d.ProductName
					});
				}
				else if (kind == LicenseStatus.NotExist)
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_NOT_EXIST_BODY);
				}
				else
				{
					result = LicenseResource.GetString(LicenseResource.DESIGN_INVALID_BODY);
				}
			}
			else
			{
				if (kind == LicenseStatus.TrialExpired)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_TRIAL_EXPIRED_BODY, new object[]
					{
						d.ProductName
					});
				}
				else if (kind == LicenseStatus.TrialNotExpired)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_TRIAL_NOT_EXPIRED_BODY, new object[]
					{
						d.ProductName
					});
				}
				else if (kind == LicenseStatus.ProductExpired)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_PRODUCT_EXPIRED_BODY);
				}
				else if (kind == LicenseStatus.ProductActivated)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_PRODUCT_ACTIVATED_BODY, new object[]
					{
						d.ProductName
					});
				}
				else if (kind == LicenseStatus.NotExist)
				{
					result = LicenseResource.GetString(LicenseResource.RUN_NOT_EXIST_BODY, new object[]
					{
						d.ProductName
					});
				}
				else
				{
					result = LicenseResource.GetString(LicenseResource.RUN_INVALID_BODY, new object[]
					{
						d.ProductName
					});
				}
			}
			return result;
		}

		/// <summary>
		/// Reuses a key from the design-time link group for the activation-tool text.
		/// </summary>
		public static string GetRunActivateToolText()
		{
			return LicenseResource.GetString("DesignLinkRunActivateTool");
		}

		/// <summary>
		/// Maps Faq, Activation and Shop to their link text; None or any other value throws
		/// InvalidOperationException.
		/// </summary>
		public static string GetLinkText(LicenseLinkType type)
		{
			string result;
			if (type == LicenseLinkType.Faq)
			{
				result = LicenseResource.GetString(LicenseResource.DESIGN_LINK_FAQ);
			}
			else if (type == LicenseLinkType.Activation)
			{
				result = LicenseResource.GetString(LicenseResource.DESIGN_LINK_ACTIVATION);
			}
			else
			{
				if (type != LicenseLinkType.Shop)
				{
					throw new InvalidOperationException();
				}
				result = LicenseResource.GetString(LicenseResource.DESIGN_LINK_SHOP);
			}
			return result;
		}

		public static string GetDetailsText(ProductEditionBase d, bool isRuntime, LicenseStatus kind, DateTime? buildDate, string buildMachine, string productKey)
		{
			return LicenseResource.BuildDetails(d, isRuntime, kind, buildDate, buildMachine, productKey, Environment.NewLine);
		}

		/// <summary>
		/// Assembly name and version lines are always written, each followed by nl. Build machine,
		/// build date and product key lines follow only when kind is neither NotExist nor Invalid.
		/// The product key appears only for trial or activated statuses, so ProductExpired never
		/// shows it, and its line gets no trailing nl.
		/// </summary>
		public static string BuildDetails(ProductEditionBase d, bool isRuntime, LicenseStatus kind, DateTime? buildDate, string buildMachine, string productKey, string nl)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// The assembly is taken from d's runtime type, so a subclass declared in another
			// assembly reports that assembly.
			stringBuilder.Append(LicenseResource.GetString(LicenseResource.RUN_BODY_DETAIL_ASSEMBLY, new object[]
			{
				LicenseResource.GetAssemblyName(d.GetType().Assembly)
			}));
			stringBuilder.Append(nl);
			stringBuilder.Append(LicenseResource.GetString(LicenseResource.RUN_BODY_DETAIL_ASSEMBLY_VERSION, new object[]
			{
				d.ProductVersion
			}));
			stringBuilder.Append(nl);
			if (kind != LicenseStatus.NotExist && kind != LicenseStatus.Invalid)
			{
				if (!string.IsNullOrEmpty(buildMachine))
				{
					stringBuilder.Append(LicenseResource.GetString(LicenseResource.RUN_BODY_DETAIL_BUILD_MACHINE, new object[]
					{
						buildMachine
					}));
					stringBuilder.Append(nl);
				}
				// The outer check already excludes null, so the inner test reduces to skipping
				// DateTime.MinValue; the date is printed as yyyy-MM-dd in the invariant culture,
				// so digits and separators don't vary with the user's culture.
				if (buildDate != null)
				{
					DateTime? dateTime = buildDate;
					DateTime minValue = DateTime.MinValue;
					if ((dateTime != null) ? (dateTime.GetValueOrDefault() != minValue) : true)
					{
						stringBuilder.Append(LicenseResource.GetString(LicenseResource.RUN_BODY_DETAIL_BUILD_DATE, new object[]
						{
							buildDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
						}));
						stringBuilder.Append(nl);
					}
				}
				if ((kind == LicenseStatus.TrialNotExpired || kind == LicenseStatus.TrialExpired || kind == LicenseStatus.ProductActivated) && !string.IsNullOrEmpty(productKey))
				{
					stringBuilder.Append(LicenseResource.GetString(LicenseResource.RUN_BODY_DETAIL_PRODUCT_KEY, new object[]
					{
						LicenseResource.FormatProductKey(productKey)
					}));
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Prefers the first AssemblyFileVersionAttribute, then the assembly name's version; a null
		/// assembly, or a SecurityException while reading the name, gives an empty string.
		/// </summary>
		internal static string GetAssemblyVersion(Assembly assembly)
		{
			if (assembly != null)
			{
				object[] customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true);
				if (customAttributes.Length != 0)
				{
					AssemblyFileVersionAttribute assemblyFileVersionAttribute = customAttributes[0] as AssemblyFileVersionAttribute;
					if (assemblyFileVersionAttribute != null)
					{
						return assemblyFileVersionAttribute.Version;
					}
				}
				try
				{
					return assembly.GetName().Version.ToString();
				}
				catch (SecurityException)
				{
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Keeps the text before the first comma of the full display name, e.g. "Lib,
		/// Culture=neutral, PublicKeyToken=null" gives "Lib".
		/// </summary>
		internal static string GetAssemblyName(Assembly assembly)
		{
			return assembly.FullName.Split(new char[]
			{
				','
			})[0];
		}

		/// <summary>
		/// Splits the key into four-character groups joined by hyphens, the last group possibly
		/// shorter: "ABCDEFGHIJ" becomes "ABCD-EFGH-IJ"; null or empty gives an empty string.
		/// </summary>
		internal static string FormatProductKey(string rawKey)
		{
			if (string.IsNullOrEmpty(rawKey))
			{
				return string.Empty;
			}
			List<string> list = new List<string>();
			for (int i = 0; i < rawKey.Length; i += 4)
			{
				// Math.Min keeps the final Substring inside the string when the length isn't a
				// multiple of four.
				list.Add(rawKey.Substring(i, Math.Min(4, rawKey.Length - i)));
			}
			return string.Join("-", list.ToArray());
		}

		/// <summary>
		/// Builds a code from a fixed 01 prefix, a hyphen and the ID padded to at least three
		/// digits, then inserts it as argument 0: 7 gives 01-007, 1234 gives 01-1234 and -5 gives
		/// 01--005.
		/// </summary>
		public static string GetErrorCodeMessage(int NumericalID)
		{
			return LicenseResource.GetString("ErrorCodeMessage", new object[]
			{
				string.Format(CultureInfo.InvariantCulture, "{0:D2}-{1:D3}", new object[]
				{
					1,
					NumericalID
				})
			});
		}
	}
}
