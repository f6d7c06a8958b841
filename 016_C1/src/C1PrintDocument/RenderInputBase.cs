/*
 * A document render object that owns one InputInfoBase and acts as its IInputInfoOwner. It
 * supplies font and colors from its Style and reports each input-info property change as a nested
 * PropertyChangeEventArgs under the "InputInfo" property. During layout it asks the input info to
 * measure whichever dimensions are automatic. GenerateContent gives the DrawelInput drawel a clone
 * of the input info, so later edits do not reach generated content. InputInfoButtonBase adds text
 * and text alignment; the text is used for auto-size measuring and both are copied onto controls.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Windows.Forms;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	#region Class: RenderInputBase =============================================
	//- Public Abstract Classes -----------------------------------
	public abstract class RenderInputBase : RenderObject, IInputInfoOwner
	{
		#region Constants ----------------------------------------
		public const string c_InputInfoProperty = "InputInfo";
		#endregion

		//- Ctors -----------------------------
		public RenderInputBase(C1PrintDocument document) : this((IDocumentElement)document) 
		{
			this.AutoWidth = true;
			this.AutoHeight = true;
		}

		/// <summary>
		/// This reference is never replaced after construction; the InputInfo setter copies into it
		/// instead.
		/// </summary>
		private InputInfoBase inputInfo = null;

		internal RenderInputBase(IDocumentElement parentElement) : base(parentElement)
		{
			inputInfo = CreateDefaultInputInfo();
			this.AutoWidth = true;
			this.AutoHeight = true;
		}

		//- Private members -------------------
		private InputInfoBase CreateDefaultInputInfo()
		{
			// GetInputInfoType is virtual and called during construction. An override must return
			// a concrete type with a public parameterless constructor and must not rely on
			// derived-constructor state.
			Type type = GetInputInfoType();
			InputInfoBase result = (InputInfoBase)Activator.CreateInstance(type);
			// Links the input info back to this object, so its notifications and value hooks reach
			// the IInputInfoOwner members below.
			result.OwnerReference = this;
			return result;
		}

		//- Public members --------------------
		public override bool CanSplit 
		{ 
			// Always false, whatever the setter stores in the base.
			get { return false; } 
			set { base.CanSplit = value; }
		}

		//- Protected methods -----------------
		protected override void CalcContentAutoSizeMm(out double widthMm, out double heightMm, object customCookie)
		{
			// The base call sets both values first, and any non-automatic dimension keeps that
			// value. With AutoWidth false and width 40 mm, GetAutoSizeMm(40, -1) wraps the text
			// within 40 mm minus padding and only the height is taken. If neither dimension is
			// automatic, the base values stay.
			base.CalcContentAutoSizeMm(out widthMm, out heightMm, customCookie);
			if (this.AutoWidth && this.AutoHeight)
			{
				SizeF size = this.InputInfo.GetAutoSizeMm(-1, -1);
				widthMm = size.Width;
				heightMm = size.Height;
			}
			else if (!this.AutoWidth && this.AutoHeight)
			{	
				heightMm = this.InputInfo.GetAutoSizeMm(widthMm, -1).Height;
			}
			else if (this.AutoWidth && !this.AutoHeight)
			{
				widthMm = this.InputInfo.GetAutoSizeMm(-1, heightMm).Width;
			}							
		}

		protected virtual Type GetInputInfoType()
		{
			return typeof(InputInfoBase);
		}

		protected override void GenerateContent(double availableHeightMm, out double generatedHeightMm, Drawel content, Drawel parentDrawel, out bool finished)
		{
			base.GenerateContent(availableHeightMm, out generatedHeightMm, content, parentDrawel, out finished);
			DrawelInput drawelInput = (DrawelInput)content;
			
			// The clone has no owner and its own fields, so later edits to InputInfo do not change
			// the drawel.
			drawelInput.InputInfo = (InputInfoBase)((ICloneable)this.InputInfo).Clone();
			drawelInput.Color = this.Style.TextColor;

			// The whole content is placed in one pass at its computed height, whatever height is
			// available, which matches CanSplit being false.
			generatedHeightMm = base.IDocumentElement_GetContentHeightMm();
			finished = true;
		}

		//- Public Derived Methods ------------
		#region Public derived methods -------------------------
		public override void AssignFrom(object other, bool keepStylesPropertiesInheritance)
		{
			base.AssignFrom(other, keepStylesPropertiesInheritance);
			RenderInputBase ri = other as RenderInputBase;
			if (ri != null)
			{
				// The name is copied after AssignFrom, because InternalAssign leaves Name out.
				this.inputInfo.AssignFrom(ri.InputInfo);
				// we need auto-generated name to support "Copy-Paste" functionality
				this.inputInfo.Name = ri.InputInfo.Name;
			}
		}
		#endregion

		//- Properties ------------------------
		public InputInfoBase InputInfo
		{
			get
			{ return inputInfo; }
			set
			{
				// Copies the values into the existing instance, which keeps its owner link; the
				// object passed in is not kept.
				this.inputInfo.AssignFrom(value);
			}
		}
	
		//- IInputInfoOwner -------------------
		#region IInputInfoOwner Members

		Font IInputInfoOwner.Font { get { return this.Style.Font; } }
		Color IInputInfoOwner.BackColor { get { return this.Style.BackColor; } }
		Color IInputInfoOwner.ForeColor { get { return this.Style.TextColor; } }

		IRenderInputControlParent IInputInfoOwner.Container
		{
			// With no container, control zoom stays 1 and the input-info event handlers return
			// early.
			get { return null; }
		}

		void IInputInfoOwner.OnGetValue(InputInfoBase source, ref object destValue)
		{
		}
			
		void IInputInfoOwner.OnSetValue(InputInfoBase source, ref object destValue)
		{
		}

		/// <summary>
		/// Wraps the actual change as the inner args of an "InputInfo" change whose old and new
		/// values are the same object; isDone is false before the change.
		/// </summary>
		void IInputInfoOwner.BeforeChangeProperty(InputInfoBase sender, string propertyName, object oldValue, object newValue)
		{
			this.OnPropertyChange(new PropertyChangeEventArgs(
				RenderInputBase.c_InputInfoProperty,			// propertyName,
				false,							// isDone,
				this.inputInfo,					// oldValue,
				this.inputInfo,					// newValue,
				// inputInfo property
				new PropertyChangeEventArgs(propertyName, false, oldValue, newValue),
				null
				));
		}
		void IInputInfoOwner.AfterChangeProperty(InputInfoBase sender, string propertyName, object oldValue, object newValue)
		{
			this.OnPropertyChange(new PropertyChangeEventArgs(
				RenderInputBase.c_InputInfoProperty,			// propertyName,
				true,							// isDone,
				this.inputInfo,					// oldValue,
				this.inputInfo,					// newValue,
				// inputInfo property
				new PropertyChangeEventArgs(propertyName, false, oldValue, newValue),
				null
				));
			// Only a completed property change re-measures; collection changes are reported but do
			// not invalidate auto-size.
			this.InvalidateAutoSize();
		}
		void IInputInfoOwner.AfterChangeCollectionProperty(InputInfoBase sender, string propertyName, object oldValue, object newValue, CollectionChangedEventArgs e)
		{
			// Here the inner args are marked done and carry the collection's change details.
			this.OnPropertyChange(new PropertyChangeEventArgs(
				RenderInputBase.c_InputInfoProperty,			// propertyName,
				true,							// isDone,
				this.inputInfo,					// oldValue,
				this.inputInfo,					// newValue,
				// inputInfo property
				new PropertyChangeEventArgs(propertyName, true, oldValue, newValue, null, e),
				null
				));
		}
		#endregion
	}
	#endregion

	#region Class: InputInfoButtonBase =========================================
	/// <summary>
	/// Adds display text and text alignment to the input info for button-like controls.
	/// </summary>
	public abstract class InputInfoButtonBase : InputInfoBase
	{
		public const string c_DefaultTextValue = "";
		public const string c_TextProperty = "Text";
		public const string c_TextAlignProperty = "TextAlign";

		//- Private data members --------------
		string m_text = InputInfoButtonBase.c_DefaultTextValue;
		ContentAlignment m_textAlign;

		//- Public members --------------------
		public InputInfoButtonBase()
		{
			// GetDefaultTextAlign is virtual and called in the constructor, so an override runs
			// before any derived constructor body.
			this.m_textAlign = this.GetDefaultTextAlign();
		}

		//- Public properties -----------------
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string Text
		{
			get { return this.m_text; }
			set 
			{
				if (this.m_text != value)
				{
					object oldValue = this.m_text;
					this.BeforeChangeProperty(InputInfoButtonBase.c_TextProperty, oldValue, value);
					this.m_text = value;
					this.AfterChangeProperty(InputInfoButtonBase.c_TextProperty, oldValue, value);
				} // if
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ContentAlignment TextAlign
		{
			get { return this.m_textAlign; }
			set 
			{
				if (this.m_textAlign != value)
				{
					object oldValue = this.m_textAlign;
					this.BeforeChangeProperty(InputInfoButtonBase.c_TextAlignProperty, oldValue, value);
					this.m_textAlign = value;
					this.AfterChangeProperty(InputInfoButtonBase.c_TextAlignProperty, oldValue, value);
				} // if
			}
		}
		
		//- Protected derived methods ---------
		protected override string GetTextForMeasureAutoSize()
		{
			// The button text is what gets measured, so a Text change goes through
			// AfterChangeProperty and causes the owner to re-measure.
			return this.Text;
		}

		protected override Cursor GetDefaultCursor()
		{
			// The base constructor calls this, so button input infos start with the hand cursor,
			// and SerializedCursor omits it.
			return Cursors.Hand;
		}

		protected virtual ContentAlignment GetDefaultTextAlign()
		{
			return ContentAlignment.MiddleCenter;
		}

		protected override void InternalAssign(InputInfoBase source)
		{
			base.InternalAssign(source);
			// Text and alignment are copied only from button sources; any other source leaves them
			// unchanged.
			if (source is InputInfoButtonBase)
			{
				this.m_text = ((InputInfoButtonBase)source).Text;
				this.m_textAlign = ((InputInfoButtonBase)source).TextAlign;
			}
		}

		protected override void InitControl(Control control, bool setEvents)
		{
			base.InitControl(control, setEvents);
			// Null or empty text leaves the control's own text unchanged.
			if (this.m_text != null && m_text.Length > 0)
			{
				control.Text = this.Text;
			}
			// The alignment is applied only to ButtonBase controls.
			if (control is ButtonBase)
				((ButtonBase)control).TextAlign = this.m_textAlign;
		}
		#region Serialization -----------------------
		[
		XmlAttribute("t"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(InputInfoButtonBase.c_DefaultTextValue),
		]
		public string SerializedText { get { return this.m_text; } set { this.m_text = value; } }

		[
		XmlAttribute("ta"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(ContentAlignment.MiddleCenter),
		]
		public ContentAlignment SerializedTextAlign { get { return this.m_textAlign; } set { this.m_textAlign = value; } }
		#endregion
	}
	#endregion
}
