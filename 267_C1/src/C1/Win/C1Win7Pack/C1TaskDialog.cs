using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.C1Win7Pack.Design;
using C1.Win.C1Win7Pack.Localization;

namespace C1.Win.C1Win7Pack
{
	/// <summary>
	/// A Windows task dialog: a window title, a main instruction, content and footer text, common buttons,
	/// custom buttons (plain or command links) and radio buttons, shown by the Windows shell.
	/// </summary>
	[Designer(typeof(C1TaskDialogDesigner))]
	[ToolboxItem(true)]
	[C1Description("C1TaskDialog", "Represents a task dialog.")]
	public class C1TaskDialog : Component
	{
		// Ids of the common buttons in the native dialog; custom and radio buttons take ids from 1000.
		private const int FirstCustomId = 1000;
		private const int IdOk = 1, IdCancel = 2, IdRetry = 4, IdYes = 6, IdNo = 7, IdClose = 8;
		// TDF_USE_COMMAND_LINKS, TDF_ENABLE_HYPERLINKS
		private const Features UseCommandLinksFlag = Features.Flag16, EnableHyperlinksFlag = Features.Flag1;

		private string _windowTitle = string.Empty;
		private string _mainInstruction = string.Empty;
		private string _content = string.Empty;
		private string _footerText = string.Empty;
		private string _checkBoxText = string.Empty;
		private TaskDialogCommonIcon _mainIcon;
		private TaskDialogCommonIcon _footerIcon;
		private TaskDialogCommonButtons _commonButtons;
		private bool _useCommandLinks;
		private bool _enableHyperlinks;
		private bool _autoGenerateButtonName = true;
		private CustomButtonCollection _customButtons;
		private RadioButtonCollection _radioButtons;
		private int _updateCount;
		private IntPtr _hwnd;
		// The buttons as the native dialog takes them: id and text, rebuilt when a button changes.
		private List<KeyValuePair<int, string>> _buttonContainer = new List<KeyValuePair<int, string>>();
		private List<KeyValuePair<int, string>> _radioContainer = new List<KeyValuePair<int, string>>();

		public C1TaskDialog()
		{
			_customButtons = new CustomButtonCollection(this);
			_radioButtons = new RadioButtonCollection(this);
		}

		public C1TaskDialog(IContainer container)
			: this()
		{
			container.Add(this);
		}

		/// <summary>
		/// Task dialogs need Windows Vista (NT 6.0) or later.
		/// </summary>
		public static bool IsPlatformSupported
		{
			get
			{
				return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6;
			}
		}

		#region Object Model
		[C1Category("Appearance")]
		[C1Description("C1TaskDialog.WindowTitle", "The title of the task dialog window.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string WindowTitle
		{
			get { return _windowTitle; }
			set { _windowTitle = value ?? string.Empty; }
		}

		[C1Category("Appearance")]
		[C1Description("C1TaskDialog.MainInstruction", "The main instruction of the task dialog.")]
		[DefaultValue("")]
		[Localizable(true)]
		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		public string MainInstruction
		{
			get { return _mainInstruction; }
			set { _mainInstruction = value ?? string.Empty; }
		}

		[C1Category("Appearance")]
		[C1Description("C1TaskDialog.Content", "The content text of the task dialog.")]
		[DefaultValue("")]
		[Localizable(true)]
		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		public string Content
		{
			get { return _content; }
			set { _content = value ?? string.Empty; }
		}

		[C1Category("Appearance")]
		[C1Description("C1TaskDialog.FooterText", "The footer text of the task dialog.")]
		[DefaultValue("")]
		[Localizable(true)]
		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		public string FooterText
		{
			get { return _footerText; }
			set { _footerText = value ?? string.Empty; }
		}

		[C1Category("Appearance")]
		[C1Description("C1TaskDialog.CheckBoxText", "The text of the verification check box.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CheckBoxText
		{
			get { return _checkBoxText; }
			set { _checkBoxText = value ?? string.Empty; }
		}

		[C1Category("Appearance")]
		[C1Description("C1TaskDialog.MainCommonIcon", "The main icon of the task dialog.")]
		[DefaultValue(TaskDialogCommonIcon.None)]
		public TaskDialogCommonIcon MainCommonIcon
		{
			get { return _mainIcon; }
			set { _mainIcon = value; }
		}

		[C1Category("Appearance")]
		[C1Description("C1TaskDialog.FooterCommonIcon", "The footer icon of the task dialog.")]
		[DefaultValue(TaskDialogCommonIcon.None)]
		public TaskDialogCommonIcon FooterCommonIcon
		{
			get { return _footerIcon; }
			set { _footerIcon = value; }
		}

		[C1Category("Behavior")]
		[C1Description("C1TaskDialog.CommonButtons", "The common buttons of the task dialog.")]
		[DefaultValue(TaskDialogCommonButtons.None)]
		[Editor(typeof(FlagsUITypeEditor), typeof(UITypeEditor))]
		public TaskDialogCommonButtons CommonButtons
		{
			get { return _commonButtons; }
			set { _commonButtons = value; }
		}

		[C1Category("Behavior")]
		[C1Description("C1TaskDialog.UseCommandLinks", "Indicates whether the custom buttons are shown as command links.")]
		[DefaultValue(false)]
		public bool UseCommandLinks
		{
			get { return _useCommandLinks; }
			set
			{
				if (_useCommandLinks != value)
				{
					_useCommandLinks = value;
					EnsureButtonContainers();
				}
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1TaskDialog.EnableHyperlinks", "Indicates whether hyperlinks in the content, expanded information and footer are enabled.")]
		[DefaultValue(false)]
		public bool EnableHyperlinks
		{
			get { return _enableHyperlinks; }
			set { _enableHyperlinks = value; }
		}

		[C1Category("Behavior")]
		[C1Description("C1TaskDialog.AutoGenerateButtonName", "Indicates whether custom buttons added with no name get a generated name and text.")]
		[DefaultValue(true)]
		public bool AutoGenerateButtonName
		{
			get { return _autoGenerateButtonName; }
			set { _autoGenerateButtonName = value; }
		}

		[C1Category("Behavior")]
		[C1Description("C1TaskDialog.CustomButtons", "The custom buttons of the task dialog.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CustomButtonCollection CustomButtons
		{
			get { return _customButtons; }
		}

		[C1Category("Behavior")]
		[C1Description("C1TaskDialog.RadioButtons", "The radio buttons of the task dialog.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RadioButtonCollection RadioButtons
		{
			get { return _radioButtons; }
		}
		#endregion

		#region Methods
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox() { ProviderInfo.ShowAboutBox(this); }

		/// <summary>
		/// Shows the dialog and returns the button that closed it.
		/// </summary>
		/// <param name="ownedByActiveForm"><c>true</c> to make the active form the owner of the dialog.</param>
		public TaskDialogResult Show(bool ownedByActiveForm)
		{
			if (!IsPlatformSupported)
				throw new PlatformNotSupportedException(DesignStrings.Misc.RequiredVistaOrNewer);
			EnsureButtonContainers();
			NativeTaskDialogConfig config = new NativeTaskDialogConfig();
			config.Size = (uint)Marshal.SizeOf(typeof(NativeTaskDialogConfig));
			Form owner = ownedByActiveForm ? Form.ActiveForm : null;
			config.ParentHandle = owner != null ? owner.Handle : IntPtr.Zero;
			config.Flags = (_useCommandLinks ? UseCommandLinksFlag : Features.None) | (_enableHyperlinks ? EnableHyperlinksFlag : Features.None);
			// TaskDialogCommonButtons has the native TDCBF_ bit values.
			config.CommonButtons = (Behaviors)_commonButtons;
			config.WindowTitle = _windowTitle;
			config.MainInstruction = _mainInstruction;
			config.Content = _content;
			config.FooterText = _footerText;
			config.VerificationText = _checkBoxText.Length > 0 ? _checkBoxText : null;
			config.MainIcon = new TaskDialogIcon((int)_mainIcon);
			config.FooterIcon = new TaskDialogIcon((int)_footerIcon);
			List<IntPtr> memory = new List<IntPtr>();
			try
			{
				config.ButtonCount = (uint)_buttonContainer.Count;
				config.ButtonArray = ToNative(_buttonContainer, memory);
				config.RadioButtonCount = (uint)_radioContainer.Count;
				config.RadioButtonArray = ToNative(_radioContainer, memory);
				int button, radioButton;
				bool verified;
				int hr = NativeTaskbar.TaskDialogIndirect(config, out button, out radioButton, out verified);
				if (hr < 0)
					throw Marshal.GetExceptionForHR(hr);
				switch (button)
				{
					case IdOk: return TaskDialogResult.Ok;
					case IdCancel: return TaskDialogResult.Cancel;
					case IdRetry: return TaskDialogResult.Retry;
					case IdYes: return TaskDialogResult.Yes;
					case IdNo: return TaskDialogResult.No;
					case IdClose: return TaskDialogResult.Close;
				}
				return button >= FirstCustomId ? TaskDialogResult.Custom : TaskDialogResult.None;
			}
			finally
			{
				foreach (IntPtr p in memory)
					Marshal.FreeHGlobal(p);
			}
		}

		/// <summary>
		/// The buttons as an array of native records: the id, then a pointer to the text.
		/// </summary>
		private static IntPtr ToNative(List<KeyValuePair<int, string>> buttons, List<IntPtr> memory)
		{
			if (buttons.Count == 0)
				return IntPtr.Zero;
			int size = 4 + IntPtr.Size;
			IntPtr array = Marshal.AllocHGlobal(size * buttons.Count);
			memory.Add(array);
			for (int i = 0; i < buttons.Count; i++)
			{
				IntPtr text = Marshal.StringToHGlobalUni(buttons[i].Value);
				memory.Add(text);
				Marshal.WriteInt32(array, i * size, buttons[i].Key);
				Marshal.WriteIntPtr(array, i * size + 4, text);
			}
			return array;
		}

		/// <summary>
		/// Suspends the rebuilding of the button containers until EndUpdate.
		/// </summary>
		public void BeginUpdate()
		{
			_updateCount++;
		}

		public void EndUpdate()
		{
			if (_updateCount > 0 && --_updateCount == 0)
				EnsureButtonContainers();
		}
		#endregion

		#region Internal
		/// <summary>
		/// Whether the dialog window is up, so changes go to it as messages.
		/// </summary>
		internal bool OwnerHandleIsSet
		{
			get { return _hwnd != IntPtr.Zero; }
		}

		internal bool Working
		{
			get { return OwnerHandleIsSet; }
		}

		internal void SendMessage(MessageCode message, int wParam, int lParam)
		{
			NativeTaskbar.SendMessage(_hwnd, (int)message, new IntPtr(wParam), new IntPtr(lParam));
		}

		internal void Do(MessageCode message, int wParam, int lParam)
		{
			SendMessage(message, wParam, lParam);
		}

		/// <summary>
		/// The next free custom button id.
		/// </summary>
		internal int GenId()
		{
			int id = FirstCustomId;
			foreach (C1CustomButton button in _customButtons)
				if (button.ID >= id)
					id = button.ID + 1;
			return id;
		}

		/// <summary>
		/// The next free radio button id.
		/// </summary>
		internal int GetValidRadioId()
		{
			int id = FirstCustomId;
			foreach (C1RadioButton button in _radioButtons)
				if (button.ID >= id)
					id = button.ID + 1;
			return id;
		}

		/// <summary>
		/// Rebuilds the buttons as the native dialog takes them. A command link's note follows its text
		/// after a line break.
		/// </summary>
		internal void EnsureButtonContainers()
		{
			if (_updateCount > 0)
				return;
			_buttonContainer.Clear();
			foreach (C1CustomButton button in _customButtons)
			{
				string text = _useCommandLinks && button.Note.Length > 0 ? button.Text + "\n" + button.Note : button.Text;
				_buttonContainer.Add(new KeyValuePair<int, string>(button.ID, text));
			}
			_radioContainer.Clear();
			foreach (C1RadioButton button in _radioButtons)
				_radioContainer.Add(new KeyValuePair<int, string>(button.ID, button.Text));
		}

		internal void Update()
		{
			EnsureButtonContainers();
		}
		#endregion
	}

	/// <summary>
	/// The custom buttons of a <see cref="C1TaskDialog"/>. Buttons added are attached to the dialog.
	/// </summary>
	[Editor(typeof(CustomButtonCollectionEditor), typeof(UITypeEditor))]
	public class CustomButtonCollection : Collection<C1CustomButton>
	{
		private C1TaskDialog _owner;

		internal CustomButtonCollection(C1TaskDialog owner)
		{
			_owner = owner;
		}

		public C1TaskDialog Owner
		{
			get { return _owner; }
		}

		protected override void InsertItem(int index, C1CustomButton item)
		{
			// Attached before it joins the list, so a generated name is checked against the others only.
			item.AttachToDialog(_owner);
			base.InsertItem(index, item);
			_owner.EnsureButtonContainers();
		}

		protected override void SetItem(int index, C1CustomButton item)
		{
			this[index].AttachToDialog(null);
			item.AttachToDialog(_owner);
			base.SetItem(index, item);
			_owner.EnsureButtonContainers();
		}

		protected override void RemoveItem(int index)
		{
			this[index].AttachToDialog(null);
			base.RemoveItem(index);
			_owner.EnsureButtonContainers();
		}

		protected override void ClearItems()
		{
			foreach (C1CustomButton item in this)
				item.AttachToDialog(null);
			base.ClearItems();
			_owner.EnsureButtonContainers();
		}
	}

	/// <summary>
	/// The radio buttons of a <see cref="C1TaskDialog"/>. Buttons added are attached to the dialog.
	/// </summary>
	[Editor(typeof(RadioButtonCollectionEditor), typeof(UITypeEditor))]
	public class RadioButtonCollection : Collection<C1RadioButton>
	{
		private C1TaskDialog _owner;

		internal RadioButtonCollection(C1TaskDialog owner)
		{
			_owner = owner;
		}

		public C1TaskDialog Owner
		{
			get { return _owner; }
		}

		protected override void InsertItem(int index, C1RadioButton item)
		{
			item.AttachToDialog(_owner);
			base.InsertItem(index, item);
			_owner.Update();
		}

		protected override void SetItem(int index, C1RadioButton item)
		{
			this[index].AttachToDialog(null);
			item.AttachToDialog(_owner);
			base.SetItem(index, item);
			_owner.Update();
		}

		protected override void RemoveItem(int index)
		{
			this[index].AttachToDialog(null);
			base.RemoveItem(index);
			_owner.Update();
		}

		protected override void ClearItems()
		{
			foreach (C1RadioButton item in this)
				item.AttachToDialog(null);
			base.ClearItems();
			_owner.Update();
		}
	}
}
