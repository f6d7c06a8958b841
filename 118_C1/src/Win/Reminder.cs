/*
 * Declares assembly-level attributes and a small topmost window that asks the user to check for
 * updates. C1ReminderAttribute carries a day count, and C1ProductExtraCodeAttribute pairs a code
 * string with a GUID string. ReminderForm builds its whole layout in code when constructed,
 * loading its two images from the resources tied to AboutForm. Its two buttons share one click
 * handler: the "Check Now" button opens a fixed web address, with ProductInfo appended when set,
 * and closes with OK, while the other button closes with Cancel.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using C1.RTUtility;

namespace C1.Win
{
	#region A	Assembly-Level Attributes

    /// <summary>
    /// A marker attribute with no data; its only content is its presence, at most once per
    /// assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
	internal class C1RuntimeUtilityAttribute : System.Attribute
	{
		public C1RuntimeUtilityAttribute()
		{}
	}

	// Reminder attribute
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=false)]
	internal class C1ReminderAttribute : System.Attribute
	{
		/// <summary>
		/// The day count used when the attribute is applied without an argument.
		/// </summary>
		private const int DEF_DAYS = 45;
		private int _Days;

		public C1ReminderAttribute()
		{
			_Days = DEF_DAYS;
		}

		/// <summary>
		/// The value is stored as given, with no range check, so zero or negative counts pass
		/// through unchanged.
		/// </summary>
		public C1ReminderAttribute(int days)
		{
			_Days= days;
		}

		public int Days
		{
			get { return _Days; }
		}

		/// <summary>
		/// Exposes the default so callers can use it when an assembly has no reminder attribute to
		/// read.
		/// </summary>
		public static int DefDays
		{
			get { return DEF_DAYS; }
		}
    }


	// Product extra code attribute
	[AttributeUsage(AttributeTargets.Assembly, Inherited=false, AllowMultiple=true)]
	internal class C1ProductExtraCodeAttribute : System.Attribute
	{
		/// <summary>
		/// AllowMultiple is true, so one assembly can carry several code and GUID pairs, each in
		/// its own instance.
		/// </summary>
		private string _RedirectCode;
		private string _GUID;

		public C1ProductExtraCodeAttribute(string code, string guid)
		{
			_RedirectCode = code;
			_GUID = guid;
		}

		internal string Code
		{
			get { return _RedirectCode; }
		}

		internal string GUID
		{
			get { return _GUID; }
		}
    }

    #endregion

	#region B	Reminder Form

	/// <summary>
	/// Positions are computed from ClientSize and from the sizes of the loaded images, so controls
	/// placed later depend on those placed earlier.
	/// </summary>
	internal class ReminderForm : Form
	{
        const string vc_txt = "Your VelteNor Controls\r\nMay Be Out of Date.";

		const string font_family = "Arial";
		const string online_chk_txt = "Click below to check online for the most up to date information.";
        const string cap = "VelteNor - Update Reminder";
		const string chk_now = "Check &Now";
		const string chk_later = "Check &Later";
		const string verhist_url = "http://www.veltenor.example/redirector/webredirector.aspx?RedirectCode=c1versionhistory";

		string _ProductInfo;
        PictureBox pb_reminder = new PictureBox();
        PictureBox pb_logo = new PictureBox();
        Label lbl_vc = new Label();
        Label lbl_onlinecheck = new Label();
        Button btn_chknow = new Button();
        Button btn_chklater = new Button();

		public ReminderForm()
		{
			InitForm();
		}

		/// <summary>
		/// ProductInfo is only read when a button is clicked, so it may also be set through the
		/// property after construction.
		/// </summary>
		public ReminderForm(string product)
		{
			InitForm();

			_ProductInfo = product;
		}

        private void InitForm()
		{
            this.TopMost = true;
            this.Size = new System.Drawing.Size(380, 360);
            this.BackColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Text = "VelteNor - Update Reminder";
            this.CenterToScreen();
            this.ControlBox = false;
            
            ((System.ComponentModel.ISupportInitialize)(pb_reminder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pb_logo)).BeginInit();
            // Layout is suspended until every control is positioned and added, then resumed and
            // performed once at the end.
            this.SuspendLayout();
            
            // The images come from the resources associated with AboutForm, not from this form's
            // own type.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
            
            pb_reminder.Image = InternalUtilities.CreateImage(resources.GetObject("pictureBox1.Image"));
            pb_logo.Image = InternalUtilities.CreateImage(resources.GetObject("pictureBox2.Image"));
            // Releasing the resource sets is done only after both images have been created from
            // them.
            resources.ReleaseAllResources();
            resources = null;
            
            // Centres the logo horizontally and depends on its image already being loaded, since
            // the image width is used here.
            pb_logo.Location = new System.Drawing.Point((ClientSize.Width - pb_logo.Image.Width) / 2, 8);
            pb_logo.Name = "pictureBox2";
            pb_logo.Size = pb_logo.Image.Size;
            pb_logo.TabStop = false;
            pb_reminder.Location = new System.Drawing.Point(8, pb_logo.Bottom + 2);
            pb_reminder.Name = "pictureBox1";
            // Shows the reminder image at half its stored width and height, with StretchImage
            // scaling it to fit.
            pb_reminder.Size = new System.Drawing.Size(pb_reminder.Image.Size.Width / 2, pb_reminder.Image.Size.Height / 2);
            pb_reminder.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pb_reminder.TabStop = false;
            
            lbl_vc.Location = new System.Drawing.Point(pb_reminder.Right + 8, pb_logo.Bottom + 20);
            lbl_vc.AutoSize = true;
            lbl_vc.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            lbl_vc.Text = vc_txt;
            lbl_onlinecheck.Location = new System.Drawing.Point(0, pb_reminder.Bottom + 2);
            lbl_onlinecheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lbl_onlinecheck.Size = new System.Drawing.Size(ClientSize.Width, 14);
            lbl_onlinecheck.Font = new System.Drawing.Font("Arial", 9F);
            lbl_onlinecheck.Text = online_chk_txt;
           
            int bW = 100;
            // Splits the leftover width into three equal gaps. For example, a client width of 370
            // gives (370 - 200) / 3 = 56, so the buttons sit at x = 56 and x = 370 - 56 - 100 =
            // 214.
            int spc = (ClientSize.Width - 2 * bW) / 3;
            
            this.btn_chknow.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.ButtonFace);
            this.btn_chknow.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btn_chknow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Info);
            this.btn_chknow.Location = new System.Drawing.Point(spc, lbl_onlinecheck.Bottom + 12);
            this.btn_chknow.Size = new System.Drawing.Size(bW, 24);
            this.btn_chknow.Text = chk_now;
            this.btn_chknow.Click += new System.EventHandler(this.btn_chk_Click);
            
            this.btn_chklater.Size = this.btn_chknow.Size;
            this.btn_chklater.BackColor = this.btn_chknow.BackColor;
            this.btn_chklater.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btn_chklater.FlatAppearance.MouseDownBackColor = this.btn_chknow.FlatAppearance.MouseDownBackColor;
            // Mirrors the first button from the right edge so both outer gaps are equal.
            this.btn_chklater.Location = new System.Drawing.Point(ClientSize.Width - spc - btn_chklater.Width, btn_chknow.Top);
            this.btn_chklater.Text = chk_later;
            this.btn_chklater.Click += new System.EventHandler(this.btn_chk_Click);
            
            // Keeps the width but trims the height to end 12 pixels below the buttons.
            this.ClientSize = new System.Drawing.Size(ClientSize.Width, btn_chknow.Bottom + 12);
            
            this.Controls.AddRange(new System.Windows.Forms.Control[] { pb_reminder, pb_logo, lbl_vc, lbl_onlinecheck, btn_chknow, btn_chklater });
            
            ((System.ComponentModel.ISupportInitialize)(pb_reminder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(pb_logo)).EndInit();

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Public Properties

		public string ProductInfo
		{
			get { return _ProductInfo; }
			set { _ProductInfo = value; }
		}
		#endregion

		#region Private Members

        /// <summary>
        /// Tells the buttons apart by comparing their Text with the constant, so changing a button
        /// caption without the constant breaks the branch.
        /// </summary>
        private void btn_chk_Click(object sender, System.EventArgs e)
        {
            bool checkNow = true;
            Button btnChk = (Button)sender;
            if (btnChk.Text == chk_now)
            {
                // Display the version history of the product
                // Also pass the product information.
                string url = verhist_url;
                // The product text is appended exactly as stored, with no encoding.
                if (_ProductInfo != null)
                    url += "&pdata=" + _ProductInfo;
                Process.Start(url);
                checkNow = false;
            }
            // The flag stays true only for the Later button, giving Cancel; after opening the page
            // it is false, giving OK.
            DialogResult = checkNow ? DialogResult.Cancel : DialogResult.OK;
            Close();
        }
		#endregion
	}

	#endregion
}
