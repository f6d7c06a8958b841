/*
 * Works out a license state for a product type T at design time and at run time, shows that state
 * in a dialog, and exposes bitmaps from a resource table. LicenseResolver caches one design-time
 * state and one run-time state per thread. The design-time state comes from a key file and an
 * encoded expiry file in an application-data folder. The run-time state comes first from the key
 * saved in the current license context, then from embedded .gclicx resources of loaded assemblies.
 * SaveDesignTimeLicense writes the design-time key into a context in the same timestamp-plus-key
 * form that LookupLicenseSource reads back. LicenseDialog takes a state and an optional activation
 * callback and fills its controls from LicenseText strings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using GrapeCity.Common.Resources;

#pragma warning disable 0616
#region core
namespace GrapeCity.Common
{
    /// <summary>
    /// Provides utility methods for performing license validation.
    /// </summary>
    /// <typeparam name="T">A type that contains information about the product.</typeparam>
    internal static class LicenseResolver<T> where T : ProductInfo, new()
    {
        /// <summary>
        /// ThreadStatic, so each thread computes and caches its own design-time state, and the
        /// first access on another thread reads the files again.
        /// </summary>
        [ThreadStatic]
        private static LicenseState<T> instance_d;
        /// <summary>
        /// Per-thread cache for the run-time state, filled once by RunTimeLicense and not cleared
        /// anywhere in this class.
        /// </summary>
        [ThreadStatic]
        private static LicenseState<T> instance_r;

        /// <summary>Gets the design-time license state.</summary>
        public static LicenseState<T> DesignTimeLicense
        {
            get
            {
                // Lazy: the files are read only on the first access on this thread, so later
                // changes to them are not seen by that thread.
                if (instance_d == null)
                {
                    instance_d = GetDesignTimeLicense(new T());
                }

                return instance_d;
            }
        }

        /// <summary>Gets the run-time license state.</summary>
        public static LicenseState<T> RunTimeLicense
        {
            get
            {
                if (instance_r == null)
                {
                    // get license state from source level
                    LicenseState<T> state = null;

                    // Any exception from the saved-key lookup, such as long.Parse failing on a
                    // malformed timestamp, is swallowed so the embedded-resource search can still
                    // run.
                    try
                    {
                        state = LookupLicenseSource(LicenseManager.CurrentContext);
                    }
                    catch
                    {
                    }

                    if (state == null)
                    {
                        // Used when the context held no saved key, or one that did not split into
                        // exactly three pieces.
                        state = GetRunTimeLicense(new T());
                    }

                    if (state == null)
                    {
                        // Last resort: a state with no license data, the run-time flag set and
                        // DateTime.MinValue, so neither the cache nor the property result is ever
                        // null.
                        state = new LicenseState<T>(null, true, DateTime.MinValue);
                    }

                    instance_r = state;
                }

                return instance_r;
            }
        }

        #region design time license

        private static LicenseState<T> GetDesignTimeLicense(T source)
        {
            string lk = null;
            string ed = null;

            // inction picks the shared CommonApplicationData folder. Unix, MacOSX and the platform
            // value 128 switch to the per-user LocalApplicationData folder instead.
            bool inction = true;
            PlatformID pid = Environment.OSVersion.Platform;
            if (pid == PlatformID.Unix || pid == PlatformID.MacOSX || (int)pid == 128)
            {
                inction = false;
            }
            string configFolder = Environment.GetFolderPath(inction ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData);

            // GrapeCity / { Guid } / .license
            string licenseFile = Path.Combine(configFolder, "GrapeCity", source.ProductId().ToString(), ".license");
            // The key file sits at <app data>/<fixed subfolder>/<product GUID>/.license, and a
            // missing file leaves lk null.
            if (File.Exists(licenseFile))
            {
                lk = File.ReadAllText(licenseFile);
                // this can happen if the user had modified the content of the control license and still trying to use it.
                if (!string.IsNullOrEmpty(lk))
                {
                    // Surrounding whitespace and newlines are trimmed, and an empty file keeps the
                    // empty string rather than null.
                    lk = lk.Trim();
                }
            }

            // GrapeCity / { guid } / .data
            string dataFile = Path.Combine(configFolder, "GrapeCity", source.ProductId().ToString(), ".data");
            // The .data file beside it holds a GUID string that GetTime turns into the expiration
            // date.
            if (File.Exists(dataFile))
            {
                ed = File.ReadAllText(dataFile);
                // this can happen if the user had modified the content of the control license and still trying to use it.
                if (!string.IsNullOrEmpty(ed))
                {
                    ed = ed.Trim();
                }
            }

            DateTime expirationDate = GetTime(source.ProductId(), ed);
            // Both files are optional: with neither, the state gets a null key and
            // DateTime.MinValue, with false as the second argument where the run-time paths pass
            // true.
            return new LicenseState<T>(lk, false, expirationDate);
        }

        /// <summary>
        /// Recovers a DateTime from the XOR of the product GUID and the stored GUID. For each i
        /// from 0 to 7, bytes 2i and 2i+1 are XORed pairwise; if both results agree, that value
        /// becomes byte i of a little-endian long, otherwise 0xFF is used. For example, product
        /// bytes 0x10,0x20 against stored bytes 0x15,0x25 give 0x05 twice, so byte i is 0x05.
        /// </summary>
        private static DateTime GetTime(Guid typeId, string data)
        {
            // Null or empty data, meaning no .data file or an empty one, yields DateTime.MinValue.
            if (string.IsNullOrEmpty(data))
            {
                return DateTime.MinValue;
            }

            DateTime expirationDate = DateTime.MinValue;

            try
            {
                Guid managedType = typeId;
                // Guid.Parse throws on malformed text, and the empty catch below turns that into
                // DateTime.MinValue.
                Guid uid = Guid.Parse(data);

                byte[] managedGuid = managedType.ToByteArray();
                byte[] uidBytes = uid.ToByteArray();

                long lvalue = 0;

                for (int i = 0; i < 8;++i )
                {
                    byte bv = 0xff;
                    // When the two XOR results of a pair differ, position i gets 0xFF instead of a
                    // recovered byte.
                    if ((managedGuid[i * 2] ^ uidBytes[i * 2]) == (managedGuid[i * 2 + 1] ^ uidBytes[i * 2 + 1]))
                    {
                        bv = (byte)(managedGuid[i * 2] ^ uidBytes[i * 2]);
                    }

                    // The mask keeps the byte unsigned before the cast, and the shift by 8*i puts
                    // byte 0 in the lowest bits.
                    lvalue |= ((long)(bv & 0xff)) << (8 * i);
                }

                // FromBinary throws on out-of-range values, and the catch then keeps MinValue as
                // the result.
                expirationDate = DateTime.FromBinary(lvalue);
            }
            catch
            {
            }

            return expirationDate;
        }

        #endregion

        #region runtime license

        /// <summary>
        /// Set-only hook: assigning a context saves the design-time key into it; there is no
        /// getter.
        /// </summary>
        public static LicenseContext WriteLicenseContextProp
        {
            set
            {
                SaveDesignTimeLicense(value);
            }
        }

        /// <summary>Saves the design-time license state into the license context.</summary>
        /// <param name="context">A license context.</param>
        public static void SaveDesignTimeLicense(LicenseContext context)
        {
            // Reading DesignTimeLicense may trigger the file reads on this thread if nothing is
            // cached yet.
            string licenseKey = DesignTimeLicense.GetLicenseText();
            // Nothing is written when there is no design-time key, so at run time the lookup falls
            // through to embedded resources.
            if (string.IsNullOrEmpty(licenseKey))
            {
                return;
            }

            var list = new List<string>();
            // The saved value is today's date as ToBinary text, a ';', then the key.
            // LookupLicenseSource accepts it only if it splits into exactly three pieces, so only
            // a key holding exactly one ';' reads back.
            list.Add(DateTime.Today.ToBinary().ToString(CultureInfo.InvariantCulture));
            list.Add(licenseKey);

            var savedLicenseKey = string.Join(";", list);
            // Passing a SavedLicenseType makes the context see the product GUID string as the
            // type's assembly-qualified name; LookupLicenseSource passes the same kind of wrapper
            // to read the value back.
            context.SetSavedLicenseKey(new SavedLicenseType(), savedLicenseKey);
        }

        private static LicenseState<T> LookupLicenseSource(LicenseContext context)
        {
            string sk = context.GetSavedLicenseKey(new SavedLicenseType(), null);

            if (string.IsNullOrEmpty(sk))
            {
                return null;
            }

            string[] pieces = sk.Split(new char[] { ';' });
            // Any value that is not exactly timestamp;part;part is ignored by returning null.
            if (pieces.Length != 3)
            {
                return null;
            }

            DateTime timestamp = DateTime.FromBinary(long.Parse(pieces[0]));

            // The two key parts are joined again with ';', restoring the key as
            // SaveDesignTimeLicense stored it.
            string data = pieces[1] + ";" + pieces[2];

            // The saved timestamp, which is the day of saving, goes where the embedded path passes
            // an expiration date.
            return new LicenseState<T>(data, true, timestamp);
        }

        /// <summary>
        /// A TypeDelegator over T that changes only AssemblyQualifiedName, used as the lookup key
        /// for the license context.
        /// </summary>
        private class SavedLicenseType : TypeDelegator
        {
            public SavedLicenseType()
                : base(typeof(T))
            {

            }

            public override string AssemblyQualifiedName
            {
                get
                {
                    // Creates a new T on each call to read its product GUID, which relies on the
                    // new() constraint.
                    return new T().ProductId().ToString();
                }
            }
        }

        private static LicenseState<T> GetRunTimeLicense(T source)
        {
            // search for [assembly: Assembly.LicenseTarget("Prefix.")]
            Assembly asm = Assembly.GetEntryAssembly();
            // With an entry assembly, three searches run in order: the entry assembly with no
            // prefix, then every loaded assembly with the entry name plus '.' as prefix, then
            // every assembly with no prefix.
            if (asm != null)
            {
                // search for [assembly: Assembly:LicenseTarget("Prefix.")]
                LicenseState<T> state = FindEmbeddedLicense(source, asm, null);
                if (state != null)
                {
                    return state;
                }

                // search for [assembly: EntryAssembly:LicenseTarget("Prefix.Assembly.")]
                state = FindEmbeddedLicense(source, asm.GetName().Name + ".");
                // With entry assembly App, the prefix is "App.", so a record naming "App.Lib.dll"
                // matches only an assembly that has a module named "Lib.dll".
                if (state != null)
                {
                    return state;
                }

                // search for "Guid" in all assemblies.
                state = FindEmbeddedLicense(source, null);
                if (state != null)
                {
                    // A result from the unrestricted search is kept only if the product is a trial
                    // or the licensee email contains the [plugin-lic] marker.
                    if (source.IsTrial())
                    {
                        return state;
                    }

                    string batchInfo = "[plugin-lic]";
                    string licenseInfo = state.GetLicenseeEmail();
                    if (!string.IsNullOrEmpty(licenseInfo) && licenseInfo.Contains(batchInfo))
                    {
                        return state;
                    }
                }

                // No accepted state here. Without an entry assembly, the else branch instead
                // returns the unrestricted result with no trial or marker check.
                return null;
            }
            else
            {
                // search for "Guid" in all assemblies.
                return FindEmbeddedLicense(source, null);
            }
        }

        /// <summary>
        /// Scans assemblies in AppDomain order and returns the first non-null state, so load order
        /// decides between several matching resources.
        /// </summary>
        private static LicenseState<T> FindEmbeddedLicense(T source, string prefix)
        {
            // search all assembly to find the [assembly: <Product>:LicenseTarget("Prefix.")] first.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var state = FindEmbeddedLicense(source, asm, prefix);
                if (state != null)
                {
                    return state;
                }
            }

            return null;
        }

        private static LicenseState<T> FindEmbeddedLicense(T source, Assembly asm, string prefix)
        {
            LicenseState<T> state = null;

            // Do not search for product bundle license in the dynamics assembly.
            if (asm.IsDynamic)
            {
                // Dynamic assemblies are skipped, since reading their manifest resource names is
                // not supported.
                return state;
            }

            var names = asm.GetManifestResourceNames();
            foreach (var name in names)
            {
                // filter out the *.gclicx resource
                if (!name.EndsWith(".gclicx", StringComparison.OrdinalIgnoreCase))
                {
                    // Only resources whose names end in .gclicx, compared case-insensitively, are
                    // read.
                    continue;
                }

                // A null stream, a bad record or a parse failure throws inside this block, and the
                // empty catch moves on to the next resource.
                try
                {
                    Stream stream = asm.GetManifestResourceStream(name);
                    state = ReadEmbeddedLicense(source, asm, prefix, stream);
                }
                catch
                {
                }

                if (state != null)
                {
                    // The first resource that yields a state ends the scan of this assembly.
                    break;
                }
            }

            return state;
        }

        private static LicenseState<T> ReadEmbeddedLicense(T source, Assembly asm, string prefix, Stream stream)
        {
            // Every line is read first, and disposing the StreamReader also closes the resource
            // stream.
            List<string> data = new List<string>();
            using (StreamReader reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    data.Add(reader.ReadLine());
                }
            }

            // The product GUID in its default hyphenated form is the prefix searched for at the
            // start of a line.
            string guid = source.ProductId().ToString();

            string line = null;

            foreach (var s in data)
            {
                if (string.IsNullOrEmpty(s))
                {
                    continue;
                }

                // Only the first non-empty line starting with the GUID, ignoring case, is used;
                // later lines for the same product are never read.
                if (s.StartsWith(guid, StringComparison.OrdinalIgnoreCase))
                {
                    line = s;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(line))
            {
                return ReadEmbeddedLicense(asm, prefix, line);
            }

            return null;
        }

        private static LicenseState<T> ReadEmbeddedLicense(Assembly asm, string prefix, string line)
        {
            // NOTE: no need for 4-piece data. Expects 5-piece data to be safe.
            string[] pieces = line.Split(new char[] { ';' });
            // A record needs exactly five ';'-separated pieces: GUID, binary expiration date,
            // Base64 UTF-8 assembly name, and two license data parts. A parse failure below
            // propagates to the catch in FindEmbeddedLicense.
            if (pieces.Length != 5)
            {
                return null;
            }

            // the date this version of the license expires
            DateTime expirationDate = DateTime.FromBinary(long.Parse(pieces[1]));

            // the owner dll that this runtime license belongs to
            string asmName = Encoding.UTF8.GetString(Convert.FromBase64String(pieces[2]));

            // the license string
            string licenseData = pieces[3] + ";" + pieces[4];

            // ensure the license prefix is correct. Reject the license that doesn't have the correct prefix.
            if (!string.IsNullOrEmpty(prefix))
            {
                // With a prefix, the stored name must start with it and only the remainder is
                // matched. Without a prefix, the whole stored name is compared.
                if (asmName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    asmName = asmName.Substring(prefix.Length);
                }
                else
                {
                    return null;
                }
            }

            // ensure the license can only work under specified assembly file name.
            bool match = false;
            // Module.Name is a file name with extension, and == compares case-sensitively, so
            // "Lib.dll" and "lib.dll" do not match.
            foreach (Module m in asm.GetLoadedModules())
            {
                if (m.Name == asmName)
                {
                    match = true;
                    break;
                }
            }

            if (!match)
            {
                return null;
            }

            // The state carries the two data parts joined again with ';' and the decoded
            // expiration date.
            return new LicenseState<T>(licenseData, true, expirationDate);
        }

        #endregion
    }
}
#endregion
#region LicenseActivationForm

namespace GrapeCity.Common
{
    /// <summary>
    /// An about box displayed in design-time.
    /// </summary>
    /// <typeparam name="T">Specifies the type that contains information about the product that is being licensed.</typeparam>
    internal class LicenseDialog<T> : Form where T : ProductInfo, new()
    {
		/// <summary>
		/// The product instance passed to every LicenseText call.
		/// </summary>
		private T source;

		private ILicenseState<T> license;
		/// <summary>
		/// Optional callback run by the about button; when it is null, that button stays hidden.
		/// </summary>
		private Action activationDelegate;

		// required by designer
		private System.ComponentModel.IContainer components = null;
		
		protected System.Windows.Forms.Panel headerPanel;
		protected System.Windows.Forms.Panel footerPanel;
		protected System.Windows.Forms.Button aboutButton;
		protected System.Windows.Forms.Button okButton;
		protected System.Windows.Forms.Label headerText;
		protected System.Windows.Forms.PictureBox headerIcon;
		protected System.Windows.Forms.FlowLayoutPanel bodyPanel;
		protected System.Windows.Forms.Label bodyText;
		protected System.Windows.Forms.LinkLabel bodyWebLink;
		protected System.Windows.Forms.LinkLabel bodyActivateLink;
		protected System.Windows.Forms.Label bodyDetailHeader;
		protected System.Windows.Forms.TextBox bodyDetail;

		/// <summary>
		/// Initializes a new instance of the <see cref="LicenseDialog{T}"/> class.
		/// </summary>
		/// <param name="source">An instance of T that represents the product being licensed.</param>
		/// <param name="state">The current license state.</param>
		/// <param name="activationDelegate">A user-defined method that handles the actual license server communication. 
		/// Pass null to remove the "Activate" button."</param>
		public LicenseDialog(T source, ILicenseState<T> state, Action activationDelegate)
		{
			this.source = source;
			this.license = state;
			this.activationDelegate = activationDelegate;
			this.InitializeComponent();
			// InitializeComponent must run first, because ApplyLicenseState sets properties on the
			// controls it creates.
			this.ApplyLicenseState();
		}

		protected override void OnActivated(EventArgs e)
		{
			// Focus moves to OK every time the form is activated, so Enter confirms by default.
			this.okButton.Focus();
			base.OnActivated (e);
		}

		/// <summary>
		/// Called when the main form is loaded.
		/// </summary>
		protected virtual void ApplyLicenseState()
		{
			T source = this.source;
			// IsNetworkLicense decides the layout: false shows the links and hides the key
			// details, true does the reverse.
			bool unlocked = this.license.IsNetworkLicense();
			LicenseKind status = this.license.GetLicenseKind();
			int remainingDays = this.license.GetDaysLeft();

			// header section
			switch (LicenseText.GetStyle(this.license.GetLicenseKind()))
			{
				// Icon and colours follow LicenseText.GetStyle, and any other style keeps the
				// designer defaults.
				case LicenseStatus.Trial:
					this.headerIcon.Image = new Bitmap(LicenseText.GetTrialIconStream());
					this.headerPanel.BackColor = Color.Green;
					this.headerText.ForeColor = Color.White;
					break;
				case LicenseStatus.Warning:
					this.headerIcon.Image = new Bitmap(LicenseText.GetWarningIconStream());
					this.headerPanel.BackColor = Color.Orange;
					this.headerText.ForeColor = Color.Black;
					break;
				case LicenseStatus.Failed:
					this.headerIcon.Image = new Bitmap(LicenseText.GetFailedIconStream());
					this.headerPanel.BackColor = Color.Orange;
					this.headerText.ForeColor = Color.Black;
					break;
				default:
					break;
			}
			// The form icon and caption are set in every state.
			this.Icon = new Icon(LicenseText.GetFormIconStream());
			this.Text = LicenseText.GetFormCaption();
			this.headerText.Text = LicenseText.GetHeaderMain(source, unlocked, status, remainingDays);
			// The header font is 1.25 times the default size, so 8.25pt becomes about 10.3pt.
			this.headerText.Font = new Font(DefaultFont.FontFamily, DefaultFont.Size * 1.25f);


			//
			// body section
			//
			LinkKind helpLinkText;
			// GetBodyMain also chooses, through helpLinkText, which web link kind the body points
			// to.
			this.bodyText.Text = LicenseText.GetBodyMain(source, unlocked, status, remainingDays, out helpLinkText);

			// Handlers are attached here with +=, so this method relies on running once per
			// dialog, as the constructor does.
			if (unlocked == false)
			{
				// no activation key or expired trial.

				// detail body - hide them all
				this.bodyDetailHeader.Visible = false;
				this.bodyDetail.Visible = false;

				// Activate URL
				this.bodyActivateLink.Visible = true;
				this.bodyActivateLink.Text = LicenseText.GetActivateUrlString();
				this.bodyActivateLink.LinkClicked += OnActivateLinkClicked;

				// web page link
				if ((status == LicenseKind.TrialExpired || status == LicenseKind.NotActivated) == false)
				{
					// The web link shows unless the trial has expired or nothing is activated. Its
					// click handler follows helpLinkText, and an unlisted kind gets none.
					this.bodyWebLink.Visible = true;
					this.bodyWebLink.Text = LicenseText.GetWebpageUrlString(helpLinkText);

					switch (helpLinkText)
					{
						case LinkKind.HelpCentral:
							this.bodyWebLink.LinkClicked += this.OnWebLinkClicked;
							break;
						case LinkKind.KnowledgeBase:
							this.bodyWebLink.LinkClicked += this.OnSupportLinkClicked;
							break;
						case LinkKind.MoreInfo:
							this.bodyWebLink.LinkClicked += this.OnVelteNorLinkClicked;
							break;
						default:
							break;
					}
				}
				else
				{
					this.bodyWebLink.Visible = false;
				}

				// About button
				this.aboutButton.Text = LicenseText.GetAboutButtonString();
				if (activationDelegate == null)
				{
					// Hiding the button without a delegate also ensures HandleActivate is never
					// subscribed with a null delegate.
					this.aboutButton.Visible = false;
				}
				else
				{
					this.aboutButton.Visible = true;
					this.aboutButton.Click += new EventHandler(HandleActivate);
				}
			}
			else
			{
				// detail body - show them all
				this.bodyDetailHeader.Visible = true;
				this.bodyDetail.Visible = true;

				// web page link & Activate URL
				this.bodyWebLink.Visible = false;
				this.bodyActivateLink.Visible = false;

				// Activate button
				this.aboutButton.Visible = false;

				this.bodyDetailHeader.Text = LicenseText.GetBodyDetailText();
				// Read-only key details are built from the license's expiration date, text and
				// key.
				this.bodyDetail.Text = LicenseText.GetKeyString(source, unlocked, status, this.license.GetExpirationDate(), this.license.GetLicenseText(), this.license.GetLicenseKey());
			}


			//
			// footer section
			//
			this.okButton.Text = LicenseText.GetOkButtonString();
		}

        protected void OnActivateLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the license manager through LicenseProviderBase<T>, for the activate link.
            LicenseProviderBase<T>.LaunchLicenseManager();
        }

		protected void OnWebLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Opens the address through the shell so the default browser handles it, and
				// ignores any failure.
				Process.Start(new ProcessStartInfo
				{
					FileName = "http://www.vendor.example/support/portal/",
					UseShellExecute = true
				});
			}
			catch
			{
			}
		}

		protected void OnSupportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Handler for the KnowledgeBase link kind; it opens the same address as
				// OnWebLinkClicked and also ignores failures.
				Process.Start(new ProcessStartInfo
				{
					FileName = "http://www.vendor.example/support/portal/",
					UseShellExecute = true
				});
			}
			catch
			{
			}
		}

		protected void OnVelteNorLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Handler for the MoreInfo link kind; it opens a products page through the shell
				// and ignores failures.
				Process.Start(new ProcessStartInfo
				{
					FileName = "http://www.vendor.example/products/",
					UseShellExecute = true
				});
			}
			catch
			{
			}
		}

		private void HandleActivate(object sender, EventArgs e)
		{
			// Subscribed only when activationDelegate is non-null.
			activationDelegate();
		}

		#region main UI

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed only on explicit disposal, not on the finalizer
			// path.
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.headerPanel = new System.Windows.Forms.Panel();
            this.headerText = new System.Windows.Forms.Label();
            this.headerIcon = new System.Windows.Forms.PictureBox();
            this.footerPanel = new System.Windows.Forms.Panel();
            this.aboutButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.bodyPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.bodyText = new System.Windows.Forms.Label();
            this.bodyWebLink = new System.Windows.Forms.LinkLabel();
            this.bodyActivateLink = new System.Windows.Forms.LinkLabel();
            this.bodyDetailHeader = new System.Windows.Forms.Label();
            this.bodyDetail = new System.Windows.Forms.TextBox();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.headerIcon)).BeginInit();
            this.footerPanel.SuspendLayout();
            this.bodyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.AutoSize = true;
            this.headerPanel.Controls.Add(this.headerText);
            this.headerPanel.Controls.Add(this.headerIcon);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Location = new System.Drawing.Point(0, 0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Padding = new System.Windows.Forms.Padding(2);
            this.headerPanel.Size = new System.Drawing.Size(400, 50);
            this.headerPanel.TabIndex = 0;
            // 
            // headerText
            // 
            this.headerText.AutoSize = true;
            this.headerText.Location = new System.Drawing.Point(48, 7);
            this.headerText.Margin = new System.Windows.Forms.Padding(0, 5, 5, 5);
            this.headerText.MaximumSize = new System.Drawing.Size(345, 0);
            this.headerText.MinimumSize = new System.Drawing.Size(345, 0);
            this.headerText.Name = "headerText";
            this.headerText.Size = new System.Drawing.Size(345, 13);
            this.headerText.TabIndex = 0;
            // 
            // headerIcon
            // 
            this.headerIcon.Location = new System.Drawing.Point(7, 7);
            this.headerIcon.Margin = new System.Windows.Forms.Padding(5);
            this.headerIcon.Name = "headerIcon";
            this.headerIcon.Size = new System.Drawing.Size(36, 36);
            this.headerIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.headerIcon.TabIndex = 0;
            this.headerIcon.TabStop = false;
            // 
            // footerPanel
            // 
            this.footerPanel.AutoSize = true;
            this.footerPanel.Controls.Add(this.aboutButton);
            this.footerPanel.Controls.Add(this.okButton);
            this.footerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footerPanel.Location = new System.Drawing.Point(0, 286);
            this.footerPanel.Name = "footerPanel";
            this.footerPanel.Size = new System.Drawing.Size(400, 38);
            this.footerPanel.TabIndex = 2;
            // 
            // aboutButton
            // 
            this.aboutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.aboutButton.AutoSize = true;
            this.aboutButton.Location = new System.Drawing.Point(7, 7);
            this.aboutButton.Margin = new System.Windows.Forms.Padding(5);
            this.aboutButton.Name = "aboutButton";
            this.aboutButton.Size = new System.Drawing.Size(80, 24);
            this.aboutButton.TabIndex = 0;
            this.aboutButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.AutoSize = true;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(313, 7);
            this.okButton.Margin = new System.Windows.Forms.Padding(5);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 24);
            this.okButton.TabIndex = 1;
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // bodyPanel
            // 
            this.bodyPanel.AutoSize = true;
            this.bodyPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bodyPanel.Controls.Add(this.bodyText);
            this.bodyPanel.Controls.Add(this.bodyWebLink);
            this.bodyPanel.Controls.Add(this.bodyActivateLink);
            this.bodyPanel.Controls.Add(this.bodyDetailHeader);
            this.bodyPanel.Controls.Add(this.bodyDetail);
            this.bodyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bodyPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.bodyPanel.Location = new System.Drawing.Point(0, 50);
            this.bodyPanel.Name = "flowLayoutPanel1";
            this.bodyPanel.Padding = new System.Windows.Forms.Padding(2);
            this.bodyPanel.Size = new System.Drawing.Size(400, 236);
            this.bodyPanel.TabIndex = 1;
            this.bodyPanel.WrapContents = false;
            // 
            // bodyText
            // 
            this.bodyText.AutoSize = true;
            this.bodyText.Location = new System.Drawing.Point(7, 7);
            this.bodyText.Margin = new System.Windows.Forms.Padding(5);
            this.bodyText.MaximumSize = new System.Drawing.Size(386, 0);
            this.bodyText.MinimumSize = new System.Drawing.Size(386, 70);
            this.bodyText.Name = "bodyText";
            this.bodyText.Size = new System.Drawing.Size(386, 70);
            this.bodyText.TabIndex = 0;
            // 
            // bodyWebLink
            // 
            this.bodyWebLink.AutoSize = true;
            this.bodyWebLink.Location = new System.Drawing.Point(12, 82);
            this.bodyWebLink.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.bodyWebLink.Name = "bodyWebLink";
            this.bodyWebLink.Size = new System.Drawing.Size(0, 13);
            this.bodyWebLink.TabIndex = 1;
            // 
            // bodyActivateLink
            // 
            this.bodyActivateLink.AutoSize = true;
            this.bodyActivateLink.Location = new System.Drawing.Point(12, 95);
            this.bodyActivateLink.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.bodyActivateLink.Name = "bodyActivateLink";
            this.bodyActivateLink.Size = new System.Drawing.Size(0, 13);
            this.bodyActivateLink.TabIndex = 2;
            // 
            // bodyDetailHeader
            // 
            this.bodyDetailHeader.AutoSize = true;
            this.bodyDetailHeader.Location = new System.Drawing.Point(7, 113);
            this.bodyDetailHeader.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.bodyDetailHeader.Name = "bodyDetailHeader";
            this.bodyDetailHeader.Size = new System.Drawing.Size(0, 13);
            this.bodyDetailHeader.TabIndex = 3;
            // 
            // bodyDetail
            // 
            this.bodyDetail.Location = new System.Drawing.Point(7, 131);
            this.bodyDetail.Margin = new System.Windows.Forms.Padding(5);
            this.bodyDetail.Multiline = true;
            this.bodyDetail.Name = "bodyDetail";
            this.bodyDetail.ReadOnly = true;
            this.bodyDetail.Size = new System.Drawing.Size(386, 100);
            this.bodyDetail.TabIndex = 4;
            this.bodyDetail.WordWrap = false;
            // 
            // LicenseDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(400, 324);
            this.Controls.Add(this.bodyPanel);
            this.Controls.Add(this.footerPanel);
            this.Controls.Add(this.headerPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.headerIcon)).EndInit();
            this.footerPanel.ResumeLayout(false);
            this.footerPanel.PerformLayout();
            this.bodyPanel.ResumeLayout(false);
            this.bodyPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion main UI
	}
}

#endregion
#region PInvoke

namespace C1.Win.C1DynamicHelp.Properties
{
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Created on first use by ResourceManager and reused after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, so lookups use the current thread's UI culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // There is no lock here, so two threads may each build a manager and the last
                // assignment is kept; both read the same resources.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resources name, which is the namespace
                    // plus Resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("C1.Win.C1DynamicHelp.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // Once set, every property here looks up this culture regardless of the thread's
                // UI culture.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap attach_topic {
            get {
                // GetObject returns null for a missing name, and the cast then gives null instead
                // of throwing.
                object obj = ResourceManager.GetObject("attach_topic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap bigSave_16x16 {
            get {
                object obj = ResourceManager.GetObject("bigSave_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap detach_topic {
            get {
                object obj = ResourceManager.GetObject("detach_topic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap SelectControl {
            get {
                // Names are matched exactly, case included, as with "SelectControl", since the
                // manager's IgnoreCase stays false.
                object obj = ResourceManager.GetObject("SelectControl", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
#endregion
