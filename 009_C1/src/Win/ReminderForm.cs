/*
 * Builds a topmost, fixed-size update reminder dialog with two images, a notice, a hint line and
 * two buttons. Init places every control from top to bottom, deriving each position from the
 * control above, then shrinks the client height to fit. Both buttons share one click handler.
 * Check Now opens the version-history address, with the product info appended when it is set, and
 * closes the dialog with OK. Check Later closes it with Cancel.
 */
using System;
using System.Collections.Generic;

namespace C1.Win
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    internal class ReminderForm : Form
    {
        //------------------------------------------------------
        #region ** stuff
        const string noticeText = "Your VelteNor Controls\r\nMay Be Out of Date.";
        const string arial = "Arial";
        const string subText = "Click below to check online for the most up to date information.";
        const string titleText = "VelteNor - Update Reminder";
        const string checkNowText = "Check &Now";
        const string checkLaterText = "Check &Later";
        const string versionURL = "http://www.veltenor.example/redirector/webredirector.aspx?RedirectCode=c1versionhistory";

        #endregion
        //------------------------------------------------------
        #region ** fields

        private PictureBox pictureBox1 = new PictureBox();
        private PictureBox pictureBox2 = new PictureBox();
        private Label noticeLabel = new Label();
        private Label subLabel = new Label();
        private Button checkNowButton = new Button();
        private Button cancelButton = new Button();

        /// <summary>
        /// Optional text sent as the pdata query value; while it is null, Check Now opens the
        /// address unchanged.
        /// </summary>
        private string _productInfo;
        #endregion
        //------------------------------------------------------
        #region ** initialization

        public ReminderForm()
        {
            Init();
        }

        public ReminderForm(string productInfo)
        {
            // Init never reads _productInfo, so setting it afterwards is enough; the ProductInfo
            // setter can still change it before Check Now is clicked.
            Init();
            _productInfo = productInfo;
        }

        // init stuff
        private void Init()
        {
            // set size
            TopMost = true;
            Size = new Size(380, 360);
            BackColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Text = titleText;
            CenterToScreen();
            // With no control box, the dialog has no close button; both buttons close it.
            ControlBox = false;

            // initialize controls
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            ((ISupportInitialize)this.pictureBox2).BeginInit();
            SuspendLayout();

            // get images
            ResourceManager resources = new ResourceManager(typeof(AboutForm));
            // Both images are stored as strings in AboutForm's resources and converted by
            // AboutForm.Base64ToImage; the layout below reads each image's size.
            pictureBox1.Image = AboutForm.Base64ToImage((string)resources.GetObject("pictureBox1.Image"));
            pictureBox2.Image = AboutForm.Base64ToImage((string)resources.GetObject("pictureBox2.Image"));
            resources.ReleaseAllResources();
            resources = null;

            // initialize picture boxes
            pictureBox2.Location = new Point((this.ClientSize.Width - pictureBox2.Image.Width) / 2, 8);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = pictureBox2.Image.Size;
            pictureBox2.TabStop = false;

            pictureBox1.Location = new Point(8, pictureBox2.Bottom + 2);
            pictureBox1.Name = "pictureBox1";
            // The box is half the image's width and height, and StretchImage scales the picture
            // down to fill it.
            pictureBox1.Size = new Size(pictureBox1.Image.Size.Width / 2, pictureBox1.Image.Size.Height / 2);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabStop = false;

            // initialize labels
            noticeLabel.Location = new Point(pictureBox1.Right + 8, pictureBox2.Bottom + 20);
            noticeLabel.AutoSize = true;
            noticeLabel.Font = new Font(arial, 12.0f, FontStyle.Bold);
            noticeLabel.Text = noticeText;

            subLabel.Location = new Point(0, pictureBox1.Bottom + 2);
            subLabel.TextAlign = ContentAlignment.MiddleCenter;
            // Spans the full client width so the centered text sits under the whole form.
            subLabel.Size = new Size(this.ClientSize.Width, 14);
            subLabel.Font = new Font(arial, 9.0f);
            subLabel.Text = subText;

            // initialize buttons

            int buttonWidth = 100;
            // Splits the leftover width into three equal gaps: for a client width of 374, (374 -
            // 200) / 3 = 58, so Check Now starts at 58 and Check Later at 374 - 58 - 100 = 216,
            // leaving 58 between them.
            int buttonMargin = (ClientSize.Width - 2 * buttonWidth) / 3;

            checkNowButton.BackColor = Color.FromKnownColor(KnownColor.ButtonFace);
            checkNowButton.FlatStyle = FlatStyle.System;
            checkNowButton.FlatAppearance.MouseDownBackColor = Color.FromKnownColor(KnownColor.Info);
            checkNowButton.Location = new Point(buttonMargin, subLabel.Bottom + 12);
            checkNowButton.Size = new Size(buttonWidth, 24);
            checkNowButton.Text = checkNowText;
            checkNowButton.Click += new EventHandler(OnButtonClick);

            cancelButton.Size = checkNowButton.Size;
            cancelButton.BackColor = checkNowButton.BackColor;
            cancelButton.FlatStyle = FlatStyle.System;
            cancelButton.FlatAppearance.MouseDownBackColor = checkNowButton.FlatAppearance.MouseDownBackColor;
            cancelButton.Location = new Point((ClientSize.Width - buttonMargin - cancelButton.Width), checkNowButton.Top);
            cancelButton.Text = checkLaterText;
            cancelButton.Click += new EventHandler(OnButtonClick);

            // Trims the client height so the form ends 12 pixels below the buttons; the width
            // stays the same.
            this.ClientSize = new Size(ClientSize.Width, checkNowButton.Bottom + 12);

            // add to controls collection
            this.Controls.AddRange(new Control[] {
			pictureBox1, pictureBox2, noticeLabel, subLabel,
			checkNowButton, cancelButton });

            // finish init'ing
            ((ISupportInitialize)pictureBox1).EndInit();
            ((ISupportInitialize)pictureBox2).EndInit();
            // Layout was suspended while every control was placed; ResumeLayout(false) followed by
            // PerformLayout applies it in one pass.
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        //------------------------------------------------------
        #region ** object model

        public string ProductInfo
        {
            get { return _productInfo; }
            set { _productInfo = value; }
        }

        private void OnButtonClick(object sender, System.EventArgs e)
        {
            DialogResult res = DialogResult.Cancel;
            Button button = (Button)sender;
            // Both buttons share this handler, so the caption tells them apart; the same constant
            // sets the caption and drives this test.
            if (button.Text == checkNowText)
            {
                // build url from _productInfo
                string s = versionURL;
                if (_productInfo != null)
                {
                    // The product info is appended as given, after the query string already in the
                    // address.
                    s = s + "&pdata=" + _productInfo;
                }

                // Opens the address through the shell, which normally launches the default
                // browser.
                System.Diagnostics.Process.Start(s);
                // do not show later!
                res = DialogResult.OK;
            }
            // Any click other than Check Now keeps the Cancel result.
            DialogResult = res;
            this.Close();
        }

        #endregion
    }
}
