using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.NormeRel.Internal
{
	[ToolboxItem( true )]
	internal class StateBoxStylePropertyEditor : StylePropertyEditorControlBase
	{
		#region ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="StateBoxStylePropertyEditor"/> class.
		/// </summary>
		public StateBoxStylePropertyEditor()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates the state box that this subscribes
			// to.
			InitializeStylePropertyEditorControl();
		}

		#endregion ctor

		#region IStylePropertyEditorControl implementation

		/// <summary>
		/// Gets or sets the text property value.
		/// </summary>
		/// <value>The text property value.</value>
		public override string TextPropertyValue
		{
			// Throws InvalidCastException if PropertyValue holds a non-string.
			get { return (string)PropertyValue; }
			set { PropertyValue = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [can be numeric].
		/// </summary>
		/// <value><c>true</c> if [can be numeric]; otherwise, <c>false</c>.</value>
		[DefaultValue( false )]
		public override bool CanBeNumeric
		{
			// Always false, and assignments are ignored, because this editor has only a state box.
			get { return false; }
			set { }
		}
		#endregion IStylePropertyEditorControl implementation
		#region stye property

		protected override InheritedStylePropertyStateBox StateBox
		{
			get
			{
				return this._inheritedStylePropertyStateBox;
			}
		}
		/// <summary>
		/// Gets the numeric unit control.
		/// </summary>
		/// <value>The numeric unit control.</value>
		protected override NumericUnitControl NumericUnitControl
		{
			// This editor has no numeric input and no error target, so both properties return
			// null.
			get { return null; }
		}

		/// <summary>
		/// Gets the control to set error provider error.
		/// </summary>
		/// <value>The control to set error provider error.</value>
		protected override Control ControlToSetErrorFor
		{
			get { return null; }
		}
		#endregion style property

		private void InitializeStylePropertyEditorControl()
		{
			// A click on the state box image is forwarded to the base class handler.
			_inheritedStylePropertyStateBox.ImageClick += delegate
			{
				this.OnStateBoxClick();
			};
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && ( components != null ))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{

			this._inheritedStylePropertyStateBox = new InheritedStylePropertyStateBox();
			( (System.ComponentModel.ISupportInitialize)( this ) ).BeginInit();
			this.SuspendLayout();
			// 
			// _inheritedStylePropertyStateBox
			// 
			this._inheritedStylePropertyStateBox.ImageInherited = C1.Win.NormeRel.Resources.Resources.StylePropertyInherited;
			this._inheritedStylePropertyStateBox.ImageNone = null;
			this._inheritedStylePropertyStateBox.ImageOverridden = C1.Win.NormeRel.Resources.Resources.StylePropertyOverridden;
			this._inheritedStylePropertyStateBox.ImageSpecified = C1.Win.NormeRel.Resources.Resources.StylePropertySpecified;
			this._inheritedStylePropertyStateBox.Location = new System.Drawing.Point( 0, 0 );
			this._inheritedStylePropertyStateBox.Name = "_inheritedStylePropertyStateBox";
			this._inheritedStylePropertyStateBox.Size = new System.Drawing.Size( 16, 16 );
			this._inheritedStylePropertyStateBox.State = InheritedStylePropertyStateBoxState.None;
			this._inheritedStylePropertyStateBox.TabIndex = 0;
			this._inheritedStylePropertyStateBox.TabStop = false;
			// 
			// StateBoxStylePropertyEditor
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoSize = true;
			this.Controls.Add( this._inheritedStylePropertyStateBox );
			this.Name = "StateBoxStylePropertyEditor";
			this.Size = new System.Drawing.Size( 19, 19 );
			( (System.ComponentModel.ISupportInitialize)( this ) ).EndInit();
			this.ResumeLayout(false);
		}

		private InheritedStylePropertyStateBox _inheritedStylePropertyStateBox;
		private System.ComponentModel.IContainer components;
	}
}
