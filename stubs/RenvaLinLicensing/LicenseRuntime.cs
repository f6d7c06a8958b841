// STAND-IN for the licensing runtime that RuntimeLicense and RuntimeLicenseProvider call and that stands in no part:
// the licence state, the key details, the evaluation usage record and the about box. It refuses: no key parses
// (LicenseDetails.Parse always throws, so RuntimeLicenseProvider's "any key that parses" path is never taken), no
// installed licence is found, and the evaluation is recorded as begun long ago, so it has expired. Nothing here
// makes or decodes a key.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Util.Licensing
{
	/// <summary>The state of a runtime licence.</summary>
	internal enum LicenseState
	{
		Unknown,
		Valid,
		Invalid,
		Expired,
	}

	/// <summary>The details of a licence key: none can be read here.</summary>
	internal class LicenseDetails
	{
		/// <summary>Reads a key: the stand-in reads none and throws.</summary>
		internal void Parse(string key)
		{
			throw new FormatException("The licence key cannot be read.");
		}

		/// <summary>The licence installed for a type: none.</summary>
		internal static LicenseDetails FromType(Type type)
		{
			return null;
		}

		internal string GetKey() { return null; }
		internal string GetSavedKey() { return null; }
		internal string GetProductCode() { return null; }
		internal bool IsExpired() { return true; }
	}

	/// <summary>The record of when the evaluation of a product began.</summary>
	internal static class UsageState
	{
		/// <summary>Whether a first use is recorded under the key, and when: the evaluation is recorded as begun long ago.</summary>
		internal static bool Load(string key, out DateTime firstUsed)
		{
			firstUsed = DateTime.MinValue;
			return true;
		}

		/// <summary>The date recorded under the key: the evaluation's first day, long ago.</summary>
		internal static DateTime Load(string key, DateTime defaultValue)
		{
			return DateTime.MinValue;
		}
	}

	/// <summary>The product's about box: its name, version and licence state.</summary>
	internal class AboutForm : Form
	{
		internal AboutForm(Type type, RuntimeLicense license) : this(type, license, false)
		{
		}

		internal AboutForm(Type type, RuntimeLicense license, bool designTime)
		{
			Assembly assembly = type.Assembly;
			Text = "About " + type.Name;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(360, 120);
			Label info = new Label();
			info.SetBounds(10, 10, 340, 70);
			info.Text = assembly.GetName().Name + Environment.NewLine
				+ "Version " + assembly.GetName().Version + Environment.NewLine
				+ (license != null && license.IsValid() ? "Licensed" : "Not licensed");
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			ok.SetBounds(275, 87, 75, 23);
			Controls.Add(info);
			Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}
