// Stand-in for the maker's licensing library (no registry serves it): only the members that 008_C1's
// LicenseCheckProvider calls. No key is ever accepted, so every LicenseResult is invalid.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Util.Licensing
{
	/// <summary>What a licence result grants.</summary>
	public enum LicenseStatus
	{
		None,
		Runtime,
		Designer
	}

	/// <summary>A licence key. The stand-in reads no key: setting one throws, and none is stored.</summary>
	public class LicenseKey
	{
		public string Key { get; private set; }

		public string ProductCode { get; private set; }

		public bool Locked { get; private set; }

		public void _SetLicenseKey(string keyValue)
		{
			throw new LicenseException(typeof(LicenseKey), null, "The licence key is not valid.");
		}

		/// <summary>The key stored on this machine for the type: none.</summary>
		public static LicenseKey _Load(Type type)
		{
			return null;
		}
	}

	/// <summary>Finds the runtime licence key that a licensed program embeds for a type.</summary>
	public static class LicenseKeyLocator
	{
		public static string _GetDesignerLicense(LicenseContext context, Type type, Assembly assembly)
		{
			if (context == null || assembly == null)
				return null;
			return context.GetSavedLicenseKey(type, assembly);
		}
	}

	/// <summary>The outcome of a licence check.</summary>
	public class LicenseResult : License
	{
		private readonly LicenseKey _key;

		public LicenseResult(Type type, LicenseStatus status)
			: this(type, status, null)
		{
		}

		public LicenseResult(Type type, LicenseStatus status, LicenseKey key)
		{
			LicensedType = type;
			Status = status;
			_key = key;
		}

		public Type LicensedType { get; private set; }

		public LicenseStatus Status { get; private set; }

		public bool Valid
		{
			get { return Status != LicenseStatus.None && _key != null; }
		}

		/// <summary>How many times the licence nag has been shown.</summary>
		public int Issues { get; set; }

		public bool ShowDesignerString { get; set; }

		public bool ThrowNotSupported { get; set; }

		public override string LicenseKey
		{
			get { return _key == null ? null : _key.Key; }
		}

		public override void Dispose()
		{
		}
	}

	/// <summary>The about box: the product's type and its licence state.</summary>
	public class AboutForm : Form
	{
		public AboutForm(Type type, LicenseResult license)
			: this(type, license, false)
		{
		}

		public AboutForm(Type type, LicenseResult license, bool isDesignMode)
		{
			Text = "About";
			Label label = new Label();
			label.Dock = DockStyle.Fill;
			label.Text = (type == null ? "" : type.FullName) + Environment.NewLine
				+ (license != null && license.Valid ? "Licensed." : "No valid licence was found.");
			Controls.Add(label);
		}
	}
}
