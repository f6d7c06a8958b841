using System;
using System.ComponentModel;
using C1.Win.C1Win7Pack.Localization;
using System.Globalization;

namespace C1.Win.C1Win7Pack
{
    /// <summary>
    /// Represents a custom button on a <see cref="C1TaskDialog"/>.
    /// </summary>
    public class C1CustomButton : ICloneable
    {
		/// <summary>
		/// Set only through AttachToDialog. It decides whether property changes reach a live
		/// dialog.
		/// </summary>
		C1TaskDialog _owner;
		bool _showShield;
		/// <summary>
		/// -1 means "not yet assigned". AttachToDialog replaces any negative ID with one from
		/// GenId.
		/// </summary>
		int _id = -1;
		string _name = System.String.Empty;
		string _text = System.String.Empty;
		string _note = System.String.Empty;
		bool _enabled = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1CustomButton"/> class.
		/// </summary>
		public C1CustomButton()
		{
		}

		/// <summary>
		/// The copy gets only text, note, enabled and shield state. ID and name stay at their
		/// defaults, so attaching the copy gives it a fresh ID and, if enabled, a fresh generated
		/// name.
		/// </summary>
		object ICloneable.Clone()
		{
            return new C1CustomButton()
            {
                _text = _text,
                _note = _note,
                _enabled = _enabled,
                _showShield = _showShield
            };
		}

		#region Object Model
		/// <summary>
		/// Gets a reference to the component containing the <see cref="C1CustomButton"/>.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TaskDialog Owner
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Gets or sets the control ID you want to associate with the button.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(-1)]
		public int ID
		{
			get
			{
				return _id;
			}
			// Not validated. A negative value is replaced on the next attach to a different
			// dialog.
			set
			{
				_id = value;
			}
		}

		/// <summary>
		/// Gets or sets the name to associate with the button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CustomButton.Name", "Name associated with the custom button.")]
        [DefaultValue("")]
        public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Name changes don't notify the owner; only Text and Note refresh the button
				// containers.
				_name = value ?? System.String.Empty;
			}
		}

		/// <summary>
		/// Gets or sets the text to be displayed for the button or the command link's command text.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CustomButton.Text", "Specifies the button text or the command link's command text.")]
		[DefaultValue("")]
        [Localizable(true)]
        public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				if (value == null)
					value = System.String.Empty;
				// Only a real change makes the owner rebuild its button containers.
				if (_text != value)
				{
					_text = value;
					UpdateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text to be displayed as the command link's note (explanation).
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CustomButton.Note", "The command link's note (explanation).")]
		[DefaultValue("")]
        [Localizable(true)]
        public string Note
		{
			get
			{
				return _note;
			}
			set
			{
				if (value == null)
					value = System.String.Empty;
				if (_note != value)
				{
					_note = value;
					UpdateOwner();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to enable the button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1CustomButton.Enabled", "Indicates whether the button is enabled.")]
		[DefaultValue(true)]
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					// The message is sent only while the dialog has a window handle. Otherwise the
					// new state is just stored, for the dialog to pick up when it builds its
					// buttons.
					if (_owner != null && _owner.OwnerHandleIsSet)
						_owner.SendMessage(MessageCode.Brisaren135, _id, value ? 1 : 0);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display the security icon (shield) on the button.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1CustomButton.ShowElevationIcon", "Indicates whether the elevation icon is displayed.")]
		[DefaultValue(false)]
		public bool ShowElevationIcon
		{
			get
			{
				return _showShield;
			}
			set
			{
				if (_showShield != value)
				{
					_showShield = value;
					// As with Enabled, the shield state is pushed to a live dialog only when its
					// handle exists.
					if (_owner != null && _owner.OwnerHandleIsSet)
						_owner.SendMessage(MessageCode.Brisaren139, _id, value ? 1 : 0);
				}
			}
		}
		#endregion

		internal void AttachToDialog(C1TaskDialog owner)
		{
			// Re-attaching to the same dialog does nothing, so the ID and generated name are never
			// produced twice.
			if (_owner != owner)
			{
				_owner = owner;

				if (owner != null)
				{
					// An ID that is already set (zero or more) is kept across attachments.
					if (_id < 0)
						_id = owner.GenId();

					// A name is generated only when none is set and the owner allows it. A
					// user-given name is never replaced.
					if (_name.Length == 0 && owner.AutoGenerateButtonName)
					{
						int maxIndex = 0;
						CustomButtonCollection buttons = owner.CustomButtons;
						CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;
						// Names are compared ignoring case, kana type and width in the current
						// culture, so a name that differs from an existing one only in case still
						// counts as taken.
						const CompareOptions optionsIgnoreCase = CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth;
						string name;
						bool found;
						do
						{
							// The index counts up from 1 until the template gives a name no button
							// in the collection uses. For example, if buttons named with indexes 1
							// and 2 exist, index 3 is chosen.
							maxIndex++;
							found = false;
							name = String.Format(Const.CustomButtonName_Format, maxIndex);
							for (int j = 0; j < buttons.Count; j++)
							{
								if (ci.Compare(name, buttons[j]._name, optionsIgnoreCase) == 0)
								{
									found = true;
									break;
								}
							}
						}
						while (found);
						_name = name;
						// Default text uses the same index as the name, and only when no text was
						// set.
						if (_text.Length==0)
							_text = String.Format(Const.CustomButtonText_Format, maxIndex);
					}
				}
			}
		}

		private void UpdateOwner()
		{
			if (_owner != null)
				_owner.EnsureButtonContainers();
		}
	}
}
