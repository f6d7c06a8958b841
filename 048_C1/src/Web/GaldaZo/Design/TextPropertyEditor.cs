namespace C1.Web.GaldaZo.Design
{
    using System;
    using System.Drawing.Design;

    /// <summary>
    /// Provides TextPropertyEditor UITypeEditor implementation.
    /// </summary>
	internal class TextPropertyEditor : UITypeEditor
	{
		/// <summary>
		/// Instantiates a new instance of the TextPropertyEditor UITypeEditor implementation.
		/// </summary>
		/// <remarks>
		/// This UITypeEditor allows to "pick-up" a pattern from drop-down control.
		/// This drop-down control responds to Esc (close the drop-down) and Enter (close the drop-down and accept a pattern).
		/// The mask, culture, prompt char and password settings are read from the edited instance.<p/>
		/// <pre>
		/// On Esc: just close the control and return a same value what passed as function parameter.
		/// On Enter: close the control and return actual pattern.
		/// </pre></remarks>
		public TextPropertyEditor()
		{
		}

		/// <summary>
		/// Gets the edit style for TextPropertyEditor UITypeEditor.
		/// </summary>
		/// <param name="context">Provides contextual information about the property's context. 
		/// This refers mostly to the design-mode context, providing object model references.</param>
		/// <returns>The UITypeEditorEditStyle.DropDown. Object being draw will display drop-down control contains a masked text box.</returns>
		public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			// A drop-down is offered only when an edited instance exists, since the editor reads
			// Mask, Culture and PromptChar from it.
			if (context != null && context.Instance != null)
				return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle(context);
		}

		internal System.Windows.Forms.Design.IWindowsFormsEditorService edSvc; //saved PE

		/// <summary>
		/// This class provides note pattern check for Esc key.
		/// </summary>
		internal class HelperMaskedTextBox : System.Windows.Forms.MaskedTextBox
		{
			/// <summary>
			/// Public field designated to check: Esc key pressed or not.
			/// </summary>
			public bool isAbortedFlag = false;
			/// <summary>
			/// Default constructor - do nothing variable isAbortedFlag already initialized.
			/// </summary>
			public HelperMaskedTextBox() : base() {}
			/// <summary>
			/// Constructor - do nothing variable isAbortedFlag already initialized.
			/// </summary>
			/// <param name="maskedTextProvider">MaskedTextProvider instance.</param>
			public HelperMaskedTextBox(System.ComponentModel.MaskedTextProvider maskedTextProvider) : base (maskedTextProvider) {}
			/// <summary>
			/// Escape is recorded here because the drop-down is closed in KeyDown, and EditValue
			/// needs to know afterwards whether the edit was cancelled.
			/// </summary>
			protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
			{
				if (keyData == System.Windows.Forms.Keys.Escape)
				{
					isAbortedFlag = true;
				}
				return base.IsInputKey (keyData);
			}
		}

		/// <summary>
		/// Instance of the HelperMaskedTextBox class to operate with actual pattern.
		/// </summary>
		private HelperMaskedTextBox _MaskedTextBox = null;

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by UITypeEditorEditStyle. Initiates drop-down interface.
		/// </summary>
		/// <param name="context">Provides contextual information about the property's context. 
		/// This refers mostly to the design-mode context, providing object model references.</param>
		/// <param name="provider">Provides access to services that can be used to interact with the UI and the propert-grid. 
		/// This is the same service that is provided in a GetPaintValueSupported method.</param>
		/// <param name="value">The actual string property Pattern.</param>
		/// <returns>On Esc the original value supplied by VALUE parameter is returned.
		/// Otherwise the text entered in the drop-down masked text box is returned.</returns>
		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));

				if (edSvc != null)
				{
					// Kept so that Escape can restore the value exactly as it was passed in.
					string originalReadBackPattern  = (string)value;

					//If not Esc keyboard key was pressed, return new value of the MaskedTextBox.
					//When Esc key was pressed - return original value - no changes in property would ocure.
					_MaskedTextBox = new HelperMaskedTextBox();

					// Mask, Culture and PromptChar are read without a guard, so an instance
					// lacking any of them throws here.
					string mask = (string) System.ComponentModel.TypeDescriptor.GetProperties(context.Instance)["Mask"].GetValue(context.Instance);
					System.Globalization.CultureInfo locale = (System.Globalization.CultureInfo)System.ComponentModel.TypeDescriptor.GetProperties(context.Instance)["Culture"].GetValue(context.Instance);

					// The control's mask is converted for the culture into a form the Windows
					// Forms MaskedTextBox accepts.
					_MaskedTextBox.Mask = C1.Web.GaldaZo.C1MaskedTextProvider.GetResultingMaskForStandardMaskedTextBox(mask, locale);
					_MaskedTextBox.Culture = locale;
					
					//Set prompt char
					char promptChar = (char)System.ComponentModel.TypeDescriptor.GetProperties(context.Instance)["PromptChar"].GetValue(context.Instance);
					_MaskedTextBox.PromptChar = promptChar;

					try 
					{
						//Set password char
						bool useSystemPasswordChar =
							(bool)System.ComponentModel.TypeDescriptor.GetProperties(context.Instance)["UseSystemPasswordChar"].GetValue(context.Instance);
						string passwordChar =
							(string)System.ComponentModel.TypeDescriptor.GetProperties(context.Instance)["PasswordChar"].GetValue(context.Instance);
						// Only the first character of PasswordChar is used; an empty string leaves
						// the default.
						if (passwordChar.Length > 0)
						{
							_MaskedTextBox.PasswordChar = passwordChar[0];
						}
						// UseSystemPasswordChar is set after PasswordChar so it takes precedence
						// when both are given.
						if (useSystemPasswordChar)
						{	//If set - always rewrite user defined symbol in case of conflict.
							_MaskedTextBox.UseSystemPasswordChar = useSystemPasswordChar;
						}
					}
					catch (Exception) 
					{
						//Password related properties may be missing on the edited instance
					}
					// The handler reaches edSvc, which stays set until DropDownControl returns.
					_MaskedTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(aMaskedTextBox_KeyDown);
					_MaskedTextBox.Text = (string)value;
					// DropDownControl blocks until the drop-down closes, so the lines below run
					// after the user has finished.
					this.edSvc.DropDownControl(_MaskedTextBox);
					string newScaledValue;

					if (!_MaskedTextBox.isAbortedFlag)
					{
						newScaledValue = _MaskedTextBox.Text;
					}
					else
					{
						newScaledValue = originalReadBackPattern;
					}
					// The text box is created per edit and released here along with the saved
					// service, so nothing carries over to the next edit.
					_MaskedTextBox.Dispose(); //MAKE SURE THAT ALL RESOURCES WAS RELEASED
					_MaskedTextBox = null;
					this.edSvc = null;
					return newScaledValue;
				}
			}
			// Without a context, instance, provider or editor service the value is returned
			// unchanged.
			return value; //Return original value
		}

		private void aMaskedTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == System.Windows.Forms.Keys.Escape)
			{
				// Escape and Enter both just close the drop-down; the isAbortedFlag set in
				// IsInputKey decides whether the text is kept.
				edSvc.CloseDropDown();
			}
			if (e.KeyData == System.Windows.Forms.Keys.Return)
			{
				edSvc.CloseDropDown();
			}
		}
	}
}
