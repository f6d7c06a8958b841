/*
 * Shows a small modal popup with four direction buttons for picking a compass value. The caller
 * sets Compass and IsOneDirection before calling ShowEditor. ShowEditor then hides either the
 * horizontal or the vertical pair of buttons, and Load highlights the current value. Pressing a
 * button stores its direction and closes the form, and the caller reads Compass afterward.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	#region CompassEditorForm
	/// <summary>
	/// Popup form for choosing a compass position.
	/// </summary>
	internal class CompassEditorForm : PickerFormBase
	{
		private CompassEnum _compass = CompassEnum.East;

		private Button btnNorth;
		private Button btnWest;
		private Button btnEast;
		private Button btnSouth;
		private System.ComponentModel.Container components;
		private bool _isOneDirection = false;

		public CompassEnum Compass
		{
			get{ return _compass; }
			set{ _compass = value; }
		}

		public bool IsOneDirection
		{
			get{ return _isOneDirection; }
			set{ _isOneDirection = value; }
		}

		internal CompassEditorForm(Control populatingControl):base(populatingControl)
		{
			InitializeComponent();
 
			if (populatingControl != null)
			{
				// Places the popup directly under the populating control, in screen coordinates.
				// The Manual StartPosition set in InitializeComponent keeps this location from
				// being overridden.
				this.Location = populatingControl.PointToScreen(new  Point(0, populatingControl.Height));
			}

			this.Size = new Size(Size.Width, Size.Height - ClientSize.Height + ClientSize.Width - Size.Width);

			this.Init();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region public methods.
		public DialogResult ShowEditor()
		{
			if (_isOneDirection)
			{
				// In one-direction mode only one axis is offered. For example, East or South shows
				// only North and South, while West or North shows only West and East.
				bool hideLeftRight = _compass == CompassEnum.East || _compass == CompassEnum.South;

				btnWest.Visible = ! hideLeftRight;
				btnEast.Visible = ! hideLeftRight;
				btnNorth.Visible = hideLeftRight;
				btnSouth.Visible = hideLeftRight;
			}
			return base.ShowDialog();
		}
		#endregion

		#region private methods.
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnNorth = new System.Windows.Forms.Button();
			this.btnWest = new System.Windows.Forms.Button();
			this.btnEast = new System.Windows.Forms.Button();
			this.btnSouth = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnNorth
			// 
			this.btnNorth.Location = new System.Drawing.Point(48, 0);
			this.btnNorth.Name = "btnNorth";
			this.btnNorth.Size = new System.Drawing.Size(48, 23);
			this.btnNorth.TabIndex = 0;
			this.btnNorth.Text = "North";
			this.btnNorth.Click += new System.EventHandler(this.btn_Click);
			// 
			// btnWest
			// 
			this.btnWest.Location = new System.Drawing.Point(0, 24);
			this.btnWest.Name = "btnWest";
			this.btnWest.Size = new System.Drawing.Size(48, 23);
			this.btnWest.TabIndex = 1;
			this.btnWest.Text = "West";
			this.btnWest.Click += new System.EventHandler(this.btn_Click);
			// 
			// btnEast
			// 
			this.btnEast.Location = new System.Drawing.Point(96, 24);
			this.btnEast.Name = "btnEast";
			this.btnEast.Size = new System.Drawing.Size(48, 23);
			this.btnEast.TabIndex = 2;
			this.btnEast.Text = "East";
			this.btnEast.Click += new System.EventHandler(this.btn_Click);
			// 
			// btnSouth
			// 
			this.btnSouth.Location = new System.Drawing.Point(48, 48);
			this.btnSouth.Name = "btnSouth";
			this.btnSouth.Size = new System.Drawing.Size(48, 23);
			this.btnSouth.TabIndex = 3;
			this.btnSouth.Text = "South";
			this.btnSouth.Click += new System.EventHandler(this.btn_Click);
			// 
			// CompassEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(144, 72);
			this.ControlBox = false;
			this.Controls.Add(this.btnEast);
			this.Controls.Add(this.btnWest);
			this.Controls.Add(this.btnSouth);
			this.Controls.Add(this.btnNorth);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(150, 78);
			this.Name = "CompassEditorForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.CompassEditorForm_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Marks the button for the value held when the form loads with a dark flat look. This is
		/// why Compass must be set before ShowEditor.
		/// </summary>
		private void CompassEditorForm_Load(object sender, EventArgs e)
		{
			switch (_compass)
			{
				case CompassEnum.East:
					btnEast.BackColor = SystemColors.ControlDark;
					btnEast.FlatStyle = FlatStyle.Flat;
					break;
				case CompassEnum.West:
					btnWest.BackColor = SystemColors.ControlDark;
					btnWest.FlatStyle = FlatStyle.Flat;
					break;
				case CompassEnum.South:
					btnSouth.BackColor = SystemColors.ControlDark;
					btnSouth.FlatStyle = FlatStyle.Flat;
					break;
				case CompassEnum.North:
					btnNorth.BackColor = SystemColors.ControlDark;
					btnNorth.FlatStyle = FlatStyle.Flat;
					break;
				default:
					break;
			}
		}
		
		/// <summary>
		/// Every button shares this handler, and the sender decides the direction.
		/// </summary>
		private void btn_Click(object sender, EventArgs e)
		{
			if (sender == btnWest)
				_compass = CompassEnum.West;
			else if (sender == btnEast)
				_compass = CompassEnum.East;
			else if (sender == btnNorth)
				_compass = CompassEnum.North;
			else if (sender == btnSouth)
				_compass = CompassEnum.South;
			// Closing ends the modal loop in ShowEditor. Callers then read Compass rather than
			// relying on the dialog result.
			Close();
		}
		#endregion
	}
	#endregion
}
