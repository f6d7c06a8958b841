/*
 * Supplies the small design-time editors of a chart designer. These include a four-button compass
 * picker form and the button that opens it, owner-drawn drop-downs for line pattern, line width
 * and symbol shape, a keystroke-filtering number box, a font button, a header panel with a
 * hover-tracked arrow, and a list-plus-property-grid collection editor that is specialized for
 * labels. SeriesEditor copies its Compass and IsOneDirection into a new CompassEditorForm, runs
 * it, and reads Compass back. CollectionEditorForm mirrors its Items list into a list box; the
 * selected entry drives the property grid and the preview, while subclasses supply item text, new
 * items and the preview drawing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Util.Localization;
namespace C1.Win.DorviRo.Designer
{
    /// <summary>
    /// A drop-down form of four buttons laid out as a compass rose (North above, West and East at
    /// the sides, South below); clicking a button records that direction and closes the form.
    /// </summary>
    internal class CompassEditorForm : DropDownForm
    {
        private Button btnWest;
        private Button btnEast;
        private Button btnNorth;
        private Button btnSouth;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds both the direction highlighted when the form loads and the result read after it
		/// closes; if the form closes without a button click, the value set by the caller is
		/// unchanged.
		/// </summary>
		private CompassEnum compass;
		/// <summary>
		/// When true, RunDialog hides the axis that does not contain the current direction, so the
		/// user can only pick the opposite side or keep the current one.
		/// </summary>
		private bool isOneDirection;

		public CompassEnum Compass
		{
			get{ return compass;}
			set{ compass = value;}
		}

		public bool IsOneDirection
		{
			get{ return isOneDirection;}
			set{ isOneDirection = value;}
		}

        internal CompassEditorForm(Control ctl):base(ctl)
		{
			compass = CompassEnum.East;
			isOneDirection = false;
			// InitializeComponent must run first, because the positioning and sizing steps below
			// read the Height and ClientSize values it sets.
			InitializeComponent();
			
			// initialize position
			if(ctl != null)this.Location = ctl.PointToScreen(new Point( 0, ctl.Height ));
			// set size
			this.Size = new Size( this.Size.Width, 
				this.Size.Height - this.ClientSize.Height - this.Size.Width + this.ClientSize.Width );
			// Runs last, after both location and size are final.
			ChartDesignerUtilities.KeepFormInWorkingArea(this, this);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Visibility is decided here, so set Compass and IsOneDirection before calling. For
		/// example, with West and one-direction mode, vertical is false: East and West stay visible
		/// and North and South are hidden. Without one-direction mode, all four buttons keep the
		/// visibility they were created with.
		/// </summary>
		public DialogResult RunDialog()
		{
			if(isOneDirection)
			{
				bool vertical=(compass==CompassEnum.North || compass==CompassEnum.South);
				btnEast.Visible=!vertical;
				btnWest.Visible=!vertical;
				btnNorth.Visible=vertical;
				btnSouth.Visible=vertical;
			}
			return ShowAndWait();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            btnNorth = new System.Windows.Forms.Button();
            btnWest = new System.Windows.Forms.Button();
            btnEast = new System.Windows.Forms.Button();
            btnSouth = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // btnNorth
            // 
            btnNorth.Location = new System.Drawing.Point(48, 0);
            btnNorth.Name = "btnNorth";
            btnNorth.Size = new System.Drawing.Size(48, 23);
            btnNorth.TabIndex = 0;
            btnNorth.Text = "North";
            btnNorth.Click += new System.EventHandler(this.button_Click);
            // 
            // btnWest
            // 
            btnWest.Location = new System.Drawing.Point(0, 24);
            btnWest.Name = "btnWest";
            btnWest.Size = new System.Drawing.Size(48, 23);
            btnWest.TabIndex = 1;
            btnWest.Text = "West";
            btnWest.Click += new System.EventHandler(this.button_Click);
            // 
            // btnEast
            // 
            btnEast.Location = new System.Drawing.Point(96, 24);
            btnEast.Name = "btnEast";
            btnEast.Size = new System.Drawing.Size(48, 23);
            btnEast.TabIndex = 2;
            btnEast.Text = "East";
            btnEast.Click += new System.EventHandler(this.button_Click);
            // 
            // btnSouth
            // 
            btnSouth.Location = new System.Drawing.Point(48, 48);
            btnSouth.Name = "btnSouth";
            btnSouth.Size = new System.Drawing.Size(48, 23);
            btnSouth.TabIndex = 3;
            btnSouth.Text = "South";
            btnSouth.Click += new System.EventHandler(this.button_Click);
            // 
            // CompassEditorForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            ClientSize = new System.Drawing.Size(144, 72);
            ControlBox = false;
            Controls.AddRange(new System.Windows.Forms.Control[] {
            btnEast,
            btnWest,
            btnSouth,
            btnNorth});
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MinimumSize = new System.Drawing.Size(150, 78);
            Name = "CompassEditorForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Load += new System.EventHandler(this.CompassEditor_Load);
            ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Runs on Load, so a Compass value set after construction but before the form is shown is
		/// still highlighted. The matching button gets a dark flat look, and a value outside the
		/// four cases leaves every button in its normal style.
		/// </summary>
		private void CompassEditor_Load(object sender, System.EventArgs e)
		{
			switch(compass)
			{
				case CompassEnum.East:
					btnEast.BackColor = SystemColors.ControlDark;
					btnEast.FlatStyle=FlatStyle.Flat;
					break;
				case CompassEnum.West:
					btnWest.BackColor = SystemColors.ControlDark;
					btnWest.FlatStyle=FlatStyle.Flat;
					break;
				case CompassEnum.South:
					btnSouth.BackColor = SystemColors.ControlDark;
					btnSouth.FlatStyle=FlatStyle.Flat;
					break;
				case CompassEnum.North:
					btnNorth.BackColor = SystemColors.ControlDark;
					btnNorth.FlatStyle=FlatStyle.Flat;
					break;
			}
		}

		/// <summary>
		/// Every button click closes the form, so picking a direction and confirming it are one
		/// action.
		/// </summary>
		private void button_Click(object sender, System.EventArgs e)
		{
			if(sender==this.btnWest)
				compass = CompassEnum.West;
			else if(sender==this.btnEast)
				compass = CompassEnum.East;
			else if(sender==this.btnNorth)
				compass = CompassEnum.North;
			else if(sender==this.btnSouth)
				compass = CompassEnum.South;
			this.Close();
		}
    }

    //------------------------------------------------------------------------------------------

    internal class SeriesEditor : DropDownButton
	{
		/// <summary>
		/// Defaults to East, the same default as the form. Text stays unset until set_Compass is
		/// first called.
		/// </summary>
		private CompassEnum compassValue = CompassEnum.East;
		private bool isOneDirection = false;

		[System.Runtime.CompilerServices.SpecialName]
		public void set_IsOneDirection(bool value)
		{
			isOneDirection = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public CompassEnum get_Compass()
		{
			return compassValue;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void set_Compass(CompassEnum value)
		{
			compassValue = value;
			// Shows a localized prefix followed by the enum member name, for example the prefix
			// plus "North".
			Text=C1.Util.Localization.LocalizationManager.GetString("Position: ")+compassValue;
			Invalidate();
		}
		/// <summary>
		/// The result of RunDialog is ignored and set_Compass is always called, so Text is
		/// refreshed even when the user closes without choosing. Click subscribers run after the
		/// new value is stored, because base.OnClick is called last.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			CompassEditorForm form = new CompassEditorForm(this);
			form.Compass = get_Compass();
			form.IsOneDirection = isOneDirection;
			form.RunDialog();
			set_Compass(form.Compass);
			base.OnClick (e);
		}
	}

    //------------------------------------------------------------------------------------------

    internal abstract class LinePatternComboBoxBase : ListDropDown
	{
		/// <summary>
		/// The item list is owner-drawn at a fixed height. Each subclass supplies a pen per item
		/// index, and index -1 asks for the pen used for the preview on the closed control.
		/// </summary>
		public LinePatternComboBoxBase()
		{
			itemList.DrawMode=DrawMode.OwnerDrawFixed;
			itemList.DrawItem+=new DrawItemEventHandler(this.OnDrawItem);
		}
		abstract protected System.Drawing.Pen CreatePen(Color clr, int index);

		/// <summary>
		/// The sample line runs from X+2 to the absolute x of 30 and the text starts at X+34. A
		/// null pen draws no line, and index -1 draws no text. The pen is disposed here, so
		/// CreatePen must return a new Pen on every call.
		/// </summary>
		void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			SolidBrush brush=new SolidBrush(e.ForeColor);
			Pen pen=CreatePen(e.ForeColor,e.Index);
			if(pen!=null)
			{
				int y=e.Bounds.Y+e.Bounds.Height/2;
				e.Graphics.DrawLine(pen,e.Bounds.X+2,y,30,y);
				pen.Dispose();
			}
			if(e.Index>=0)
				e.Graphics.DrawString(itemList.Items[e.Index].ToString(),
					e.Font,brush,e.Bounds.X+34,e.Bounds.Y);
			brush.Dispose();
			// The comparison is exact equality, so the focus rectangle is drawn only when Selected
			// is the sole state flag.
			if(e.State==DrawItemState.Selected)
			{
				e.DrawFocusRectangle();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// Draws after base painting so the preview sits on top: a 30-pixel line ending 21
			// pixels from the right edge. With a right edge of 120, it runs from x 69 to x 99 at
			// mid-height.
			Pen pen=CreatePen(ForeColor,-1);
			if(pen!=null)
			{
				int y=ClientRectangle.Y+ClientRectangle.Height/2;
				e.Graphics.DrawLine(pen,
					ClientRectangle.Right-51,y,
					ClientRectangle.Right-21,y);
				pen.Dispose();
			}
		}
	}

    //------------------------------------------------------------------------------------------

    internal class LinePatternComboBox : LinePatternComboBoxBase
	{
        /// <summary>
        /// Localized once, on first construction, and then shared by every instance.
        /// </summary>
        static string TYPENAME = null;
        static string STYLENAME = null;
        public LinePatternComboBox()
		{
            if(TYPENAME == null)
            {
                TYPENAME = C1.Util.Localization.LocalizationManager.GetString("No line");
                STYLENAME = C1.Util.Localization.LocalizationManager.GetString("Line");
            }
            // Enum.GetValues returns the members in value order, so index 0 selects the lowest
            // LinePatternEnum value.
            SetItems(Enum.GetValues(typeof(LinePatternEnum)));
			itemList.SelectedIndex=0;
		}
		/// <summary>
		/// Index -1 reads selectedValue, and a null there leaves the pattern as None. None yields
		/// no pen, so no line is drawn. Any other pattern's numeric value is reused directly as a
		/// DashStyle, so the two enums' values must line up. The pen is 2 pixels wide.
		/// </summary>
		protected override System.Drawing.Pen CreatePen(Color clr, int index)
		{ 
			LinePatternEnum pattern=LinePatternEnum.None;
			if(index==-1)//preview
			{
				if(selectedValue!=null)
					pattern = (LinePatternEnum)selectedValue;
			}
			else
				pattern = (LinePatternEnum)itemList.Items[index];

			if(pattern!=LinePatternEnum.None)
			{
				Pen res=new Pen(clr,2);
				res.DashStyle=(System.Drawing.Drawing2D.DashStyle)pattern;
				return res;
			}
			return null;
		}
		/// <summary>
		/// Sets Text before base painting, so the base class draws the updated caption: the "No
		/// line" text for None and the "Line" text otherwise.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) 
		{
			if(itemList.SelectedItem!=null)
			{
				LinePatternEnum pattern=(LinePatternEnum)itemList.SelectedItem;
				if(pattern==LinePatternEnum.None)
					Text=TYPENAME;
				else
					Text=STYLENAME;
			}
			base.OnPaint (e);
		}
	}

    //------------------------------------------------------------------------------------------

    internal class LineWidthComboBox : LinePatternComboBoxBase
	{
		public LineWidthComboBox() : base()
		{
			// The items are boxed ints, which is why CreatePen can cast them straight back to int.
			SetItems(new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10});
		}
		/// <summary>
		/// The pen width equals the item value, so item 3 gives a 3-pixel line. When the preview
		/// has no selection, the width stays 0. A pen is always returned, so every row and the
		/// preview get a line.
		/// </summary>
		protected override System.Drawing.Pen CreatePen(Color clr, int index)
		{
			int width=0;
			if(index==-1)//preview
			{
				if(selectedValue!=null)
					width = (int)selectedValue;
			}
			else
				width = (int)itemList.Items[index];

			Pen res=new Pen(clr,width);
			return res;
		}
	}

    //------------------------------------------------------------------------------------------

    internal class SymbolShapeComboBox : ListDropDown
	{
        /// <summary>
        /// Localized once, on first construction, and then shared by every instance, as in
        /// LinePatternComboBox.
        /// </summary>
        static string TYPENAME = null;
        static string STYLENAME = null;
		public SymbolShapeComboBox() : base()
		{
            if(TYPENAME == null)
            {
                TYPENAME = C1.Util.Localization.LocalizationManager.GetString("No symbol");
                STYLENAME = C1.Util.Localization.LocalizationManager.GetString("Symbol");
            }
			SetItems(Enum.GetValues(typeof(SymbolShapeEnum)));
			itemList.DrawItem+=new DrawItemEventHandler(this.OnDrawItem);
		}
		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			
		}

		/// <summary>
		/// Sets Text from the selection, paints the base, then returns early if nothing is
		/// selected. Otherwise it draws the symbol at size 7 in ForeColor, 36 pixels left of the
		/// right edge and vertically centred; a right edge of 120 gives x 84. The cast between the
		/// two SymbolShapeEnum types relies on their values matching.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			SymbolShapeEnum value=SymbolShapeEnum.None;
			if(itemList.SelectedItem!=null)
			{
				value=(SymbolShapeEnum)itemList.SelectedItem;
				if(value==SymbolShapeEnum.None)
					Text=TYPENAME;
				else
					Text=STYLENAME;
			}
			base.OnPaint (e);
			if(itemList.SelectedItem==null)return;
			int x=ClientRectangle.Right-16-20;
			int y=ClientRectangle.Y+ClientRectangle.Height/2;
			if(value!=SymbolShapeEnum.None)
			{
				global::SymbolRenderer symbolInfo=
					new global::SymbolRenderer((C1.Win.DorviRoBase.SymbolShapeEnum)value,
					ForeColor,7);
				symbolInfo.RenderAt(e.Graphics,new Point(x,y));
				symbolInfo.ReleaseResources();
			}
		}
	}

    //------------------------------------------------------------------------------------------

    internal class OptionSelector : TextBox
	{
		/// <summary>
		/// Only characters above the space character are checked, so space, backspace and other
		/// control keys always pass. Uppercase E is rejected. Filtering is per keystroke and does
		/// not check that the text forms a valid number.
		/// </summary>
		private string allowedChars="e+-.01234567890";
		public OptionSelector() : base()
		{
			this.Text="0";
			this.TextAlign=HorizontalAlignment.Right;
		}
		/// <summary>
		/// Replacing empty text with "0" fires OnTextChanged once more. That second call sees
		/// non-empty text, so the recursion stops there.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			if(this.Text.Length==0)
				this.Text="0";
			base.OnTextChanged (e);
		}
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar>' ' && allowedChars.IndexOf(e.KeyChar)<0)
			{
                e.Handled=true;
				return;
			}
			base.OnKeyPress(e);
		}
	}

    //------------------------------------------------------------------------------------------

    internal class LabelEditor : Button
    {
        Font m_font = null;
        [System.Runtime.CompilerServices.SpecialName]
        public Font get_SelectedFont()
        {
            return m_font;
        }

        /// <summary>
        /// A null font is stored but leaves Text and Font as they were. Otherwise the caption shows
        /// the name and point size on two lines, such as "Arial" then "12pt". The button takes the
        /// chosen family and style but keeps its own size and unit, so a large font does not
        /// enlarge the caption.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void set_SelectedFont(Font value)
        {
            m_font = value;
            if (m_font != null)
            {
                Text = String.Format("{0}\n{1}pt", m_font.Name, m_font.SizeInPoints);
                this.Font = new Font(m_font.FontFamily, this.Font.Size, m_font.Style, this.Font.Unit);
            }
        }
        /// <summary>
        /// Cancelling returns before base.OnClick, so Click subscribers are notified only after the
        /// user confirms a font.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            FontDialog fd = new FontDialog();
            fd.Font = m_font;
            if (fd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            this.set_SelectedFont(fd.Font);
            base.OnClick(e);
        }
    }

    //------------------------------------------------------------------------------------------

    internal partial class HeaderPanel : PictureBox
	{
		private enum BorderMode {Custom,Native}
		private enum HoverPart {Outside,Body,ScrollButton}
		/// <summary>
		/// m_dropdownrect and m_clientrect are exposed as ScrollButtonBounds and TextBounds and are
		/// rescaled in ScaleCore. In Custom mode the drawn arrow height comes from m_dropdownrect.
		/// </summary>
		Rectangle m_dropdownrect=Rectangle.Empty;
		Rectangle m_clientrect=Rectangle.Empty;
		/// <summary>
		/// The current hover region, recomputed by CheckInButton. OnPaint and OnClick both depend
		/// on it.
		/// </summary>
		HoverPart m_inbutton=HoverPart.Outside;
		private BorderMode m_BorderMode=BorderMode.Native;
		private string m_Text;
		private BorderStyle m_BorderStyle=BorderStyle.None;
		private bool m_CustomPaint=true;
		private EventHandler m_evArrowClicked=null;

        /// <summary>
        /// Synchronized methods lock on this instance while the delegate is combined or removed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		[System.Runtime.CompilerServices.SpecialName]
		public void add_ArrowClicked(EventHandler value)
		{
			m_evArrowClicked+=value;
		}

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		[System.Runtime.CompilerServices.SpecialName]
		public void remove_ArrowClicked(EventHandler value)
		{
			m_evArrowClicked-=value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public string get_LabelText()
		{
			return m_Text;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void set_LabelText(string value)
		{
			m_Text = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Rectangle get_TextBounds()
		{
			return m_clientrect;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void set_TextBounds(Rectangle value)
		{
			m_clientrect = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public Rectangle get_ScrollButtonBounds()
		{
			return m_dropdownrect;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void set_ScrollButtonBounds(Rectangle value)
		{
			m_dropdownrect = value;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool get_CustomPaint()
		{
			return m_CustomPaint;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public void set_CustomPaint(bool value)
		{
			m_CustomPaint = value;
		}

		/// <summary>
		/// In Native mode this reports the control's own BorderStyle. In Custom mode it reports the
		/// stored value. The setter always stores the value and also applies it to the control only
		/// in Native mode.
		/// </summary>
		[System.Runtime.CompilerServices.SpecialName]
		public BorderStyle get_CustomBorderStyle()
		{
			if(m_BorderMode==BorderMode.Native)
				return this.BorderStyle;
			return m_BorderStyle;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public void set_CustomBorderStyle(BorderStyle value)
		{
			m_BorderStyle = value;
			if(m_BorderMode==BorderMode.Native)
				this.BorderStyle=value;
		}

		/// <summary>
		/// With CustomPaint off, only base painting happens. Otherwise the arrow is drawn while the
		/// cursor is over the panel, or always in Custom mode. In Native mode it is a 16x16 Down
		/// button at the top right; in Custom mode it is an Up button one pixel shorter than
		/// ScrollButtonBounds. Only Custom mode draws the label text, centred in the client area.
		/// </summary>
		protected override void OnPaint (PaintEventArgs pe) 
		{
			if(!m_CustomPaint)
			{
				base.OnPaint (pe);
				return;
			}
			if(m_BorderMode==BorderMode.Custom)
				ControlPaint.DrawBorder(pe.Graphics,this.Bounds,SystemColors.ControlText,
					ButtonBorderStyle.Solid);
			else
				base.OnPaint (pe);
			Rectangle rect=ClientRectangle;
			if(m_BorderMode==BorderMode.Custom && m_inbutton!=HoverPart.Outside)
			{
				pe.Graphics.FillRectangle(SystemBrushes.ControlLightLight,rect);
			}

			if(m_inbutton!=HoverPart.Outside || m_BorderMode==BorderMode.Custom)
			{
				Rectangle arrowRect=Rectangle.Empty;
				if(m_BorderMode==BorderMode.Native)
				{
					arrowRect=new Rectangle(rect.Right-16,0,16,16);
				}
				else
				{
					arrowRect=new Rectangle(rect.Right-16,0,16,m_dropdownrect.Height-1);
				}
				ScrollButton sb=
					(m_BorderMode==BorderMode.Native)?
					ScrollButton.Down:ScrollButton.Up;
				if(m_inbutton==HoverPart.ScrollButton)
				{
					// Reads the live mouse-button state, because OnPaint receives no mouse
					// arguments. The arrow looks pushed while the left button is held over it and
					// checked while the cursor merely hovers there.
					if((Control.MouseButtons & MouseButtons.Left) >0)
					{
						ControlPaint.DrawScrollButton(pe.Graphics,
							arrowRect, sb, ButtonState.Pushed|ButtonState.Flat);
					}
					else
					{
						ControlPaint.DrawScrollButton(pe.Graphics,
							arrowRect, sb, ButtonState.Checked|ButtonState.Flat);
					}
				}
				else
					ControlPaint.DrawScrollButton(pe.Graphics,
						arrowRect, sb, ButtonState.Flat);
			}

			if(m_BorderMode==BorderMode.Custom)
			{
				StringFormat sf=new StringFormat();
				sf.Alignment=StringAlignment.Center;
				sf.LineAlignment=StringAlignment.Center;
				pe.Graphics.DrawString(m_Text,Control.DefaultFont,SystemBrushes.ControlText,rect,sf);
			}
		}
		/// <summary>
		/// Move, hover and leave all recompute the hover region, and CheckInButton repaints only
		/// when the region changes.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			CheckInButton();
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// Pressing does not change the hover region, so an explicit repaint is needed to show
			// the pushed arrow.
			if(m_inbutton==HoverPart.ScrollButton)this.Invalidate();
		}
		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover (e);
			CheckInButton();
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			CheckInButton();
		}
		/// <summary>
		/// With custom painting on, a click on the arrow in Native mode opens the list, and any
		/// click in Custom mode opens the window. Either way the ArrowClicked event is raised and
		/// base.OnClick is skipped, so ordinary Click handlers do not fire.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			if(m_CustomPaint)
			{
				if(m_inbutton==HoverPart.ScrollButton || m_BorderMode==BorderMode.Custom)
				{
					if(m_BorderMode==BorderMode.Custom)
						ShowDropDownWindow();
					else
						ShowDropDownList();
					RaiseArrowClicked();
					return;
				}
			}
			base.OnClick (e);
		}
		protected virtual void RaiseArrowClicked()
		{
			if(m_evArrowClicked!=null)
				m_evArrowClicked(this,EventArgs.Empty);
		}
		private void CheckInButton()
		{
			HoverPart newvalue=GetInButton();
			if(newvalue!=m_inbutton)
			{
				m_inbutton=newvalue;
				Invalidate();
			}
		}
		/// <summary>
		/// Uses the current cursor position rather than event data, so it also works from
		/// OnMouseLeave. The hit area is always 16x16 at the top right; at width 100 it covers x 84
		/// to 99 and y 0 to 15.
		/// </summary>
		private HoverPart GetInButton()
		{
			Point pt=System.Windows.Forms.Control.MousePosition;
			pt=PointToClient(pt);//from screen pos to client pos
			Rectangle rect=ClientRectangle;//this from client pos
			if(rect.Contains(pt))
			{
				Rectangle arrowrect=new Rectangle(rect.Right-16,0,16,16);
				if(arrowrect.Contains(pt))
				{
					return HoverPart.ScrollButton;
				}
				return HoverPart.Body;
			}
			return HoverPart.Outside;
		}
		/// <summary>
		/// Keeps the stored rectangles in step with control scaling. Math.Round rounds halves to
		/// even, so X 10 at sx 1.25 (12.5) becomes 12, while a width of 16 becomes 20.
		/// </summary>
		protected override void ScaleCore (float sx, float sy)
		{
			base.ScaleCore (sx,sy);
			m_dropdownrect.X = (int)Math.Round(sx*m_dropdownrect.X);
			m_dropdownrect.Width = (int)Math.Round(sx*m_dropdownrect.Width);
			m_dropdownrect.Y = (int)Math.Round(sy*m_dropdownrect.Y);
			m_dropdownrect.Height = (int)Math.Round(sy*m_dropdownrect.Height);
			m_clientrect.X = (int)Math.Round(sx*m_clientrect.X);
			m_clientrect.Width = (int)Math.Round(sx*m_clientrect.Width);
			m_clientrect.Y = (int)Math.Round(sy*m_clientrect.Y);
			m_clientrect.Height = (int)Math.Round(sy*m_clientrect.Height);
		}
	}

    //------------------------------------------------------------------------------------------

    internal class CollectionEditorForm : System.Windows.Forms.Form
	{
		private ListBox m_listbox;
		private PropertyGrid m_propertygrid;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		protected Panel previewPanel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Edited in place: Add relies on CreateNewItem inserting into it, and Remove deletes from
		/// it directly.
		/// </summary>
		protected System.Collections.IList items=null;

        [System.Runtime.CompilerServices.SpecialName]
        public virtual System.Collections.IList get_Items()
		{
			return items;
		}

        [System.Runtime.CompilerServices.SpecialName]
        public virtual void set_Items(System.Collections.IList value)
		{
			items = value;
			FillListBox();
		}

        /// <summary>
        /// Indexes items by the list box position, which works only because FillListBox keeps the
        /// two in the same order.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public object get_SelectedItem()
		{
			if(m_listbox.SelectedIndex>=0 && items!=null)
				return items[m_listbox.SelectedIndex];
			return null;
		}

        /// <summary>
        /// Items must be set first. A value not found in the list leaves the selection unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void set_SelectedItem(object value)
		{
			int index=items.IndexOf(value);
			if(index >=0)
			{
				m_listbox.SelectedIndex = index;
			}
		}

		/// <summary>
		/// Rebuilds the list box from items and selects the first entry when there is one; that
		/// selection change loads the property grid.
		/// </summary>
		private void FillListBox()
		{
			m_listbox.Items.Clear();
			for(int i=0;i<items.Count;i++)
			{
				m_listbox.Items.Add(this.GetItemText(i));
			}
			if(items.Count>0)
			{
				m_listbox.SelectedIndex=0;
			}
		}
		protected virtual string GetItemText(int index)
		{
			return items[index].ToString();
		}

        /// <summary>
        /// The localized texts overwrite the designer texts, so they must be assigned after
        /// InitializeComponent.
        /// </summary>
        public CollectionEditorForm()
        {
            InitializeComponent();
            this.Text = C1.Util.Localization.LocalizationManager.GetString("Edit labels");
            btnAdd.Text = C1.Util.Localization.LocalizationManager.GetString("Add");
            btnRemove.Text = C1.Util.Localization.LocalizationManager.GetString("Remove");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_listbox = new System.Windows.Forms.ListBox();
			this.m_propertygrid = new System.Windows.Forms.PropertyGrid();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// m_listbox
			// 
			this.m_listbox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left);
			this.m_listbox.IntegralHeight = false;
			this.m_listbox.Location = new System.Drawing.Point(8, 16);
			this.m_listbox.Name = "listBox1";
			this.m_listbox.Size = new System.Drawing.Size(160, 147);
			this.m_listbox.TabIndex = 0;
			this.m_listbox.SelectedIndexChanged += new System.EventHandler(this.OnSelectedIndexChange);
			// 
			// m_propertygrid
			// 
			this.m_propertygrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_propertygrid.CommandsVisibleIfAvailable = true;
			this.m_propertygrid.LargeButtons = false;
			this.m_propertygrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.m_propertygrid.Location = new System.Drawing.Point(192, 16);
			this.m_propertygrid.Name = "propertyGrid1";
			this.m_propertygrid.Size = new System.Drawing.Size(200, 248);
			this.m_propertygrid.TabIndex = 1;
			this.m_propertygrid.Text = "propertyGrid1";
			this.m_propertygrid.ToolbarVisible = false;
			this.m_propertygrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.m_propertygrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.m_propertygrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnPropertyValueChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnAdd.Location = new System.Drawing.Point(8, 240);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnRemove.Location = new System.Drawing.Point(96, 240);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// previewPanel
			// 
			this.previewPanel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.previewPanel.Location = new System.Drawing.Point(8, 176);
			this.previewPanel.Name = "panel1";
			this.previewPanel.Size = new System.Drawing.Size(160, 56);
			this.previewPanel.TabIndex = 4;
			this.previewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPanelPaint);
			// 
			// CollectionEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 277);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.previewPanel,
																		  this.btnRemove,
																		  this.btnAdd,
																		  this.m_propertygrid,
																		  this.m_listbox});
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditLabelsForm";
			this.ShowInTaskbar = false;
			this.Text = "Edit labels";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The selection drives both the property grid and the preview.
		/// </summary>
		private void OnSelectedIndexChange(object sender, EventArgs e)
		{
			if(m_listbox.SelectedIndex>=0)
				m_propertygrid.SelectedObject=items[m_listbox.SelectedIndex];
			else
				m_propertygrid.SelectedObject=null;
			this.previewPanel.Invalidate();
		}

		/// <summary>
		/// CreateNewItem is expected to add the item to items itself; the returned object is only
		/// used to find it again. The base version returns null, so IndexOf gives -1 and the
		/// selection is cleared.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			object obj=CreateNewItem();
			FillListBox();
			m_listbox.SelectedIndex=items.IndexOf(obj);
		}
		protected virtual object CreateNewItem()
		{
			return null;
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// Removing an item rebuilds the list, so the selection returns to the first remaining
			// item.
			if(m_listbox.SelectedIndex>=0)
			{
				items.RemoveAt(m_listbox.SelectedIndex);
				FillListBox();
			}
		}

		private void OnPanelPaint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			DrawPreview(e);
		}
		/// <summary>
		/// An empty hook; subclasses override it to draw the selected item into previewPanel.
		/// </summary>
		protected virtual void DrawPreview(PaintEventArgs e)
		{
			
		}

		private void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// Repaints the preview whenever a property is edited in the grid.
			previewPanel.Invalidate();
		}
	}

    //------------------------------------------------------------------------------------------

    internal class LabelsEditorForm : CollectionEditorForm
	{
		protected override string GetItemText(int index)
		{
            // Assumes Items holds a LabelsCollection; the list box shows each label's Name.
            LabelsCollection labels=(LabelsCollection)items;
			Label lbl=labels[index];

			return lbl.Name;
		}
		protected override void DrawPreview(PaintEventArgs ea)
		{
			// The preview draws only when the selection is a Label.
			Label lbl=this.get_SelectedItem() as Label;
			if(lbl!=null)
			{
				lbl._label.Draw(ea.Graphics,this.previewPanel.ClientRectangle);
			}
		}
        protected override object CreateNewItem()
        {
            LabelsCollection labels = (LabelsCollection)items;
            // Every default below is set between SuspendUpdate and ResumeUpdate; a new default belongs
            // before ResumeUpdate.
            labels._chart.SuspendUpdate();
            // The new label's text starts as its generated name.
            Label newlbl=labels.AddNewLabel();
            newlbl.Text = newlbl.Name;
            // Centres the label's attach point in the plot area; a plot rectangle of (40, 20, 200,
            // 100) gives (140, 70). It is attached to group 0, series 0, point 0, with an offset
            // of 15 and a connector, and takes the chart's default label back colour.
            Rectangle rc=labels._chart._chartarea.GetPlotArea()._rect;
            newlbl.AttachMethodData.X = rc.X + rc.Width/2;
            newlbl.AttachMethodData.Y = rc.Y + rc.Height/2;
            newlbl.AttachMethodData.GroupIndex = 0;
            newlbl.AttachMethodData.SeriesIndex = 0;            
            newlbl.AttachMethodData.PointIndex = 0;
            newlbl.Offset = 15;
            newlbl.Connected = true;
            newlbl.Style.BackColor = labels._chart.ChartLabels.DefaultLabelStyle.BackColor;
            newlbl.Visible=true;
            labels._chart.ResumeUpdate(true);
            return newlbl;
        }
    }
}
