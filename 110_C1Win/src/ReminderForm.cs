/*
 * A fixed-size, topmost reminder dialog with two images, a message and two buttons. Check Now
 * opens the version-history page with the encoded product info appended and closes with OK. Check
 * Later closes with Cancel, which ProductRegistration treats as postpone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using C1.Win;

namespace C1.Win
{
	internal class ReminderForm : Form
	{
		private const string msg = "Your VelteNor Controls\r\nMay Be Out of Date.";
		private const string msgFont = "Arial";
		private const string msgOnline = "Click below to check online for the most up to date information.";
		private const string caption = "VelteNor - Update Reminder";
		private const string checkNowCaption = "Check &Now";
		private const string checkLaterCaption = "Check &Later";
		private const string versionHistoryUrl = "http://www.veltenor.com/redirector/webredirector.aspx?RedirectCode=c1versionhistory";

		private PictureBox picbox1 = new PictureBox();
		private PictureBox picbox2 = new PictureBox();

		private Label lab = new Label();
		private Label labonline = new Label();

		private Button checkNow = new Button();
		private Button checkLater = new Button();

		private string _productInfo;

		public ReminderForm()
		{
			InitializeComponent();
		}

		public ReminderForm(string prodInfo) 
		{
			InitializeComponent();
			_productInfo = prodInfo;
		}

		/// <summary>
		/// Every position is computed from ClientSize and earlier controls, and the height shrinks
		/// to end 12 pixels below the buttons. The buttons are 100 wide with three equal gaps of
		/// (width-200)/3. Both images load from AboutForm's resources.
		/// </summary>
		private void InitializeComponent()
		{
            // 
            // ReminderForm
            // 
            TopMost = true;
			Size = new Size(380,360);
			BackColor = Color.White;
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Text = caption;
			CenterToScreen();
			ControlBox = false;

            // begin init pictureBox1 and pictureBox2
            //
            ((System.ComponentModel.ISupportInitialize)(this.picbox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picbox2)).BeginInit();
            this.SuspendLayout();

            // Convert Bitmap to Image, avoids serialization exception when application closes
            //
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
            this.picbox1.Image = Util.ConvertToImage(resources.GetObject("pictureBox1.Image"));
            this.picbox2.Image = Util.ConvertToImage(resources.GetObject("pictureBox2.Image"));
            resources.ReleaseAllResources();
            resources = null;

            // 
            // pictureBox2
            // 
            picbox2.Location = new Point((ClientSize.Width - picbox2.Image.Width)/2,8);
			picbox2.Name = "pictureBox2";
			picbox2.Size = picbox2.Image.Size;
			picbox2.TabStop = false;

			// 
			// pictureBox1
			// 
			picbox1.Location = new Point(8,picbox2.Bottom + 2);
			picbox1.Name = "pictureBox1";
            picbox1.Size = new Size(picbox1.Image.Size.Width / 2, picbox1.Image.Size.Height / 2);
            picbox1.SizeMode = PictureBoxSizeMode.StretchImage;
            picbox1.TabStop = false;
			// 
			// lab
			// 
			lab.Location = new Point(picbox1.Right + 8,picbox2.Bottom + 20);
			lab.AutoSize = true;
			lab.Font = new Font(msgFont,12,FontStyle.Bold);
			lab.Text = msg;
			
			// 
			// labonline
			// 
			labonline.Location = new Point(0,picbox1.Bottom + 2);
			labonline.TextAlign = ContentAlignment.MiddleCenter;
			labonline.Size = new Size(ClientSize.Width,14);
			labonline.Font = new Font(msgFont,9);
			labonline.Text = msgOnline;

			// 
			// checkNow
			// 
			int w = 100;
			int space = (ClientSize.Width - 2 * w)/3;
            checkNow.BackColor = Color.FromKnownColor(KnownColor.ButtonFace);
            checkNow.FlatStyle = FlatStyle.System;
            checkNow.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.Info);
            checkNow.Location = new Point(space, labonline.Bottom + 12);
			checkNow.Size = new Size(w,24);
			checkNow.Text = checkNowCaption;
			checkNow.Click += new EventHandler(CheckButtonClick);

			// 
			// checkLater
			// 
			checkLater.Size = checkNow.Size;
            checkLater.BackColor = checkNow.BackColor;
            checkLater.FlatStyle = FlatStyle.System;
            checkLater.FlatAppearance.MouseDownBackColor = checkNow.FlatAppearance.MouseDownBackColor;
			checkLater.Location = new Point(ClientSize.Width - space - checkLater.Width,checkNow.Top);
			checkLater.Text = checkLaterCaption;
			checkLater.Click += new EventHandler(CheckButtonClick);

			//
			// Adjust 
			//
			ClientSize = new Size(ClientSize.Width,checkNow.Bottom + 12);

			Controls.AddRange(new Control[4]{picbox1,picbox2,lab,labonline});
			Controls.AddRange(new Control[2]{checkNow,checkLater});

            ((System.ComponentModel.ISupportInitialize)(this.picbox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picbox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        
		}

		public string ProductInfo
		{
			get { return _productInfo; }
			set { _productInfo = value; }
		}

		/// <summary>
		/// Buttons are told apart by their Text; any button other than Check Now yields Cancel.
		/// </summary>
		private void CheckButtonClick(object sender, EventArgs e)
		{
			bool retrigger = true;
			Button clickedButton = (Button)sender;

			// Check now
			if (clickedButton.Text == checkNowCaption)
			{
				string url = versionHistoryUrl;
				if (_productInfo != null)
				{
					url += "&pdata=" + _productInfo;
				}
				System.Diagnostics.Process.Start(url);

				retrigger = false;
			}

			DialogResult = (retrigger) ? DialogResult.Cancel : DialogResult.OK;
			Close();
		}
	}
}
