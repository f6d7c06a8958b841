using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using C1.FenleVel;
using C1.FenleVel.Scripting;
using C1.Framework;
using static C1.Util.Win.Win32;
using C1.FenleVel.Localization;

namespace C1.FenleVel
{
	#region ** action handlers

	/// <summary>
	/// Defines action handler for follow hyperlink.
	/// </summary>
	public class ActionHandlerLink : ActionHandlerBase
	{
		#region ** fields

		[XmlElement("LinkTarget")]
		private C1LinkTarget _linkTarget;

		#endregion ** fields

		#region ** serialization

		/// <summary>
		/// Property ids only need to be unique within one class. The base class uses its own range,
		/// and unhandled ids are forwarded to the base.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int LinkTargetTag = 1001;
		private const int PID_LINKTARGET = 1001;

		internal override void NS_Serialize(NativeWriter sw)
		{
			base.NS_Serialize(sw);
			sw.SerializeObject(PID_LINKTARGET, _linkTarget, false, true);
		}

		/// <summary>
		/// Deserializes into the existing link target if there is one. Other ids go to the base
		/// handler.
		/// </summary>
		internal override void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_LINKTARGET:
					_linkTarget = (C1LinkTarget)dw.DeserializeObject(_linkTarget, null, null);
					break;
				default:
					base.NS_DeserializeProp(dw);
					break;
			}
		}

		#endregion ** serialization

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerLink"/> class.
		/// </summary>
		internal ActionHandlerLink()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerLink"/> class
		/// for specified <see cref="C1LinkTarget"/>.
		/// </summary>
		/// <param name="linkTarget">C1LinkTarget object that describes destination.</param>
		public ActionHandlerLink(C1LinkTarget linkTarget)
		{
			_linkTarget = linkTarget;
		}

		#region ** public members

		/// <summary>
		/// Gets or sets <see cref="C1LinkTarget"/> object that describes destination of hyperlink.
		/// </summary>
		public C1LinkTarget LinkTarget
		{
			get
			{ 
				return _linkTarget;
			}
			set
			{
				_linkTarget = value;
			}
		}

		#endregion ** public members

		#region ** overridden methods

		/// <summary>
		/// Builds the PDF push-button action for export. currentPageIndex and pageCount are both
		/// 1-based here, since the First jump maps to page 1 and Last maps to pageCount. A null
		/// return means "no action", while an unhandled target falls through to the base
		/// implementation.
		/// </summary>
		internal override TorveRex.PdfPushButton.Action CreateAction(int currentPageIndex, int pageCount)
		{
			if (_linkTarget == null)
				return base.CreateAction(currentPageIndex, pageCount);
			C1LinkTargetFile f = _linkTarget as C1LinkTargetFile;
			if (f != null)
			{
				string targetFileName = f.PdfURL;
				// A file target with an empty PdfURL gets no hyperlink action and drops to the
				// base action.
				if (!string.IsNullOrEmpty(targetFileName))
					return new TorveRex.PdfPushButton.Action(TorveRex.ButtonAction.OpenFile, targetFileName);
			}
			else
			{
				C1LinkTargetPage p = _linkTarget as C1LinkTargetPage;
				if (p != null)
				{
					int destinationPageNum;
					switch (p.PageJumpType)
					{
						case PageJumpTypeEnum.Absolute:
							destinationPageNum = p.PageNo;
							break;
						case PageJumpTypeEnum.First:
							destinationPageNum = 1;
							break;
						case PageJumpTypeEnum.Last:
							destinationPageNum = pageCount;
							break;
						case PageJumpTypeEnum.Next:
							destinationPageNum = currentPageIndex + 1;
							break;
						case PageJumpTypeEnum.Previous:
							destinationPageNum = currentPageIndex - 1;
							break;
						case PageJumpTypeEnum.Relative:
							destinationPageNum = currentPageIndex + p.PageNo;
							break;
						// An unknown jump type yields no action at all, not the base action.
						default:
							return null;
					}
					// A result of 0 is treated as "no destination", for example Previous on page 1
					// (1 - 1 = 0). It falls through to the base action instead of being clamped to
					// page 1. Any other value is clamped into [1, pageCount]: with pageCount 10,
					// Next on page 10 gives 11, which becomes 10, and Relative -5 from page 3
					// gives -2, which becomes 1.
					if (destinationPageNum != 0)
					{
						destinationPageNum = Math.Max(1, destinationPageNum);
						destinationPageNum = Math.Min(destinationPageNum, pageCount);
						return new TorveRex.PdfPushButton.Action(TorveRex.ButtonAction.GotoPage, destinationPageNum.ToString());
					}
				}
			}
			return base.CreateAction(currentPageIndex, pageCount);
		}
		#endregion ** overridden methods
	}

	/// <summary>
	/// Defines action with file (open or save).
	/// </summary>
	public abstract class ActionHandlerFile : ActionHandlerBase
	{
		#region ** fields

		[XmlAttribute("FileName")]
		private string _fileName;

		#endregion ** fields

		#region ** serialization

		/// <summary>
		/// Derived ActionHandlerFileSave uses ids from 2001, which avoids clashing with this 1001.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int FileNameTag = 1001;
		private const int PID_FILENAME = 1001;

        internal override void NS_Serialize(NativeWriter sw)
        {
			base.NS_Serialize(sw);
			sw.Serialize(PID_FILENAME, _fileName);
        }

		internal override void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_FILENAME:
					_fileName = dw.DeserializeString();
					break;
				default:
					base.NS_DeserializeProp(dw);
					break;
			}
		}

		#endregion ** serialization

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerFile"/> class.
		/// </summary>
		public ActionHandlerFile()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerFile"/> class
		/// for the specified file name.
		/// </summary>
		/// <param name="fileName">File name.</param>
		public ActionHandlerFile(string fileName)
		{
			_fileName = fileName;
		}

		#region ** public members

		/// <summary>
		/// Gets or sets filename
		/// </summary>
		public string FileName
		{
			get
			{
				// A null file name reads as empty, but null is what gets serialized.
				return (_fileName == null) ? string.Empty : _fileName;
			}
			set
			{
				_fileName = value;
			}
		}

		#endregion ** public members
	}

	/// <summary>
	/// Defines a class that exports the document to the specified file.
	/// </summary>
	public class ActionHandlerFileSave : ActionHandlerFile
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int ExportProviderTag = 2001;
		private const int PID_EXPORTPROVIDER = 2001;

		#region ** fields

		private C1.FenleVel.Export.ExportProvider _exportProvider;

		#endregion ** fields

		#region ** serialization
		[XmlAttribute("ExportProvider")]
		private string SerializeExportProvider
		{
			get
			{
				// Providers are persisted by type name only, not by instance state.
				return (_exportProvider == null) ? null : _exportProvider.GetType().Name;
			}
			set
			{
				// The name is resolved against the currently registered providers. If no type name
				// matches, the previous provider is left unchanged.
				foreach (C1.FenleVel.Export.ExportProvider pr in C1.FenleVel.Export.ExportProviders.RegisteredProviders)
				{
					if (pr.GetType().Name == value)
					{
						_exportProvider = pr;
						break;
					}
				}
			}
		}

		internal override void NS_Serialize(NativeWriter sw)
		{
			base.NS_Serialize(sw);
			sw.Serialize(PID_EXPORTPROVIDER, (_exportProvider == null) ? null : _exportProvider.GetType().Name);
		}

		internal override void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_EXPORTPROVIDER:
					{
						// Same lookup as the XML path: first registered provider whose type name
						// matches. With no match the field is not changed.
						string key = dw.DeserializeString();
						foreach (C1.FenleVel.Export.ExportProvider pr in C1.FenleVel.Export.ExportProviders.RegisteredProviders)
						{
							if (pr.GetType().Name == key)
							{
								_exportProvider = pr;
								break;
							}
						}
						break;
					}
				default:
					base.NS_DeserializeProp(dw);
					break;
			}
		}

		#endregion ** serialization

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerFileSave"/> class.
		/// </summary>
		public ActionHandlerFileSave()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerFileSave"/> class for the specified file name.
		/// </summary>
		/// <param name="fileName">Destination file name.</param>
		public ActionHandlerFileSave(string fileName)
			: base(fileName)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerFileSave"/> class for the specified file name.
		/// </summary>
		/// <param name="fileName">Destination file name.</param>
		/// <param name="exportProvider"><see cref="C1.FenleVel.Export.ExportProvider"/> to use when exporting.</param>
		public ActionHandlerFileSave(string fileName, C1.FenleVel.Export.ExportProvider exportProvider)
			: this(fileName)
		{
			_exportProvider = exportProvider;
		}

		#region ** public members

		/// <summary>
		/// Gets or sets the export provider.
		/// </summary>
		public C1.FenleVel.Export.ExportProvider ExportProvider
		{
			get { return _exportProvider; }
			set { _exportProvider = value; }
		}

		#endregion ** public members
	}

	/// <summary>
	/// Defines a class that loads C1D file to <see cref="C1PrintDocument"/>.
	/// </summary>
	public class ActionHandlerFileOpen : ActionHandlerFile
	{
		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerFileOpen"/> class.
		/// </summary>
		public ActionHandlerFileOpen()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerFileOpen"/> class for the
		/// specified file name.
		/// </summary>
		/// <param name="fileName">Source file name.</param>
		public ActionHandlerFileOpen(string fileName)
			: base(fileName)
		{
		}
	}

	/// <summary>
	/// Defines a page setup action handler.
	/// </summary>
	public class ActionHandlerPageSetup : ActionHandlerBase
	{
		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerPageSetup"/> class.
		/// </summary>
		public ActionHandlerPageSetup()
		{

		}
	}

	/// <summary>
	/// Defines a class that prints document to the specified printer name.
	/// </summary>
	public class ActionHandlerPrint : ActionHandlerBase
	{
		#region ** fields

		[XmlAttribute("PrinterName")]
		private string _printerName;

		#endregion ** fields

		#region ** serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int PrinterNameTag = 1001;
		private const int PID_PRINTERNAME = 1001;

		internal override void NS_Serialize(NativeWriter sw)
		{
			base.NS_Serialize(sw);
			sw.Serialize(PID_PRINTERNAME, _printerName);
		}

		internal override void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_PRINTERNAME:
					_printerName = dw.DeserializeString();
					break;
				default:
					base.NS_DeserializeProp(dw);
					break;
			}
		}

		#endregion ** serialization

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerPrint"/> class.
		/// </summary>
		public ActionHandlerPrint()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerPrint"/> class
		/// for the specified printer name.
		/// </summary>
		/// <param name="printerName">Printer Name.</param>
		public ActionHandlerPrint(string printerName)
			: this()
		{
			_printerName = printerName;
		}

		#region ** public members

		/// <summary>
		/// Gets or sets the printer name.
		/// </summary>
		public string PrinterName
		{
			get { return (_printerName == null) ? string.Empty : _printerName; }
			set { _printerName = value; }
		}

		#endregion ** public members
	}

	/// <summary>
	/// Defines a class that toggles viewer single-page / page reflow mode.
	/// </summary>
	public class ActionHandlerReflow : ActionHandlerBase
	{
		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerReflow"/> class.
		/// </summary>
		public ActionHandlerReflow()
		{
		}
	}

	/// <summary>
	/// Defines action handler for page view change.
	/// </summary>
	public class ActionHandlerPageView : ActionHandlerBase
	{
		#region ** fields

		[XmlAttribute("Facing")]
		[DefaultValue(false)]
		private bool _facing;
		[XmlAttribute("Continuous")]
		[DefaultValue(false)]
		private bool _continuous;

		#endregion ** fields

		#region ** serialization

		/// <summary>
		/// PID_FACING and PID_CONTINUOUS start at 1002, so this tag value is not itself used as a
		/// property id.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int PageViewTag = 1001;
		private const int PID_FACING = 1002;
		private const int PID_CONTINUOUS = 1003;

        internal override void NS_Serialize(NativeWriter sw)
        {
			base.NS_Serialize(sw);
			// Booleans are written only when true (non-default).
			sw.Serialize(PID_FACING, _facing, false);
			sw.Serialize(PID_CONTINUOUS, _continuous, false);
        }

		internal override void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_FACING:
					_facing = dw.DeserializeBool();
					break;
				case PID_CONTINUOUS:
					_continuous = dw.DeserializeBool();
					break;
				default:
					base.NS_DeserializeProp(dw);
					break;
			}
		}

		#endregion

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerPageView"/> class.
		/// </summary>
		internal ActionHandlerPageView()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerPageView"/> class for the
		/// specified value.
		/// </summary>
		/// <param name="facing">Specifies a "facing pages" mode for two-page view.</param>
		/// <param name="continuous">Specifies a "continuous" mode.</param>
		public ActionHandlerPageView(bool facing, bool continuous)
			: this()
		{
			_facing = facing;
			_continuous = continuous;
		}

		#region ** public members

		/// <summary>
		/// Gets or sets a value that indicates if the two-page layout should show
		/// odd pages on the left side or on the right side.
		/// </summary>
		public bool Facing
		{
			get
			{
				return _facing;
			}
			set
			{
				_facing = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates if the pages should be laid out in a
		/// continuous vertical stream.
		/// </summary>
		public bool Continuous
		{
			get
			{
				return _continuous;
			}
			set
			{
				_continuous = value;
			}
		}

		#endregion ** public members
	}

	/// <summary>
	/// Defines a class that changes current viewer page to the previous item in history.
	/// </summary>
	public class ActionHandlerHistoryPrev : ActionHandlerBase
	{
		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerHistoryPrev"/> class.
		/// </summary>
		public ActionHandlerHistoryPrev()
		{
		}
	}

	/// <summary>
	/// Defines a class that changes current viewer page to the next item in history.
	/// </summary>
	public class ActionHandlerHistoryNext : ActionHandlerBase
	{
		/// <summary>
		/// Initializes an instance of the <see cref="ActionHandlerHistoryNext"/> class.
		/// </summary>
		public ActionHandlerHistoryNext()
		{
		}
	}

	#endregion ** action handlers

	#region ** actions

	/// <summary>
	/// Defines action handler that applied to event in interactive form field object.
	/// </summary>
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class InputAction : C1.FenleVel.NativeSerialization.IC1NativeSerializable
	{
		#region ** fields

		[XmlAttribute("UserAction")]
		[DefaultValue(UserActionEnum.Click)]
		private UserActionEnum _userAction;
		[XmlElement("ActionHandler")]
		private ActionHandlerBase _actionHandler;

		#endregion ** fields

		#region ** serialization

		/// <summary>
		/// Ids start at 1 because InputAction has no serializable base. This numbering is separate
		/// from the render-object ids.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int UserActionTag = 1;
		private const int PID_USERACTION = 1;
		private const int PID_ACTIONHANDLER = 2;

		internal virtual void NS_Serialize(NativeWriter sw)
		{
			// The user action is written only when it differs from 0.
			sw.Serialize(PID_USERACTION, (int)_userAction, 0);
			sw.SerializeObject(PID_ACTIONHANDLER, _actionHandler, false, true);
		}

		/// <summary>
		/// Unknown property ids are ignored here, because this class has no base to forward them
		/// to.
		/// </summary>
		internal virtual void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_USERACTION:
					_userAction = (UserActionEnum)dw.DeserializeInt32();
					break;
				case PID_ACTIONHANDLER:
					// Deserializes into any existing handler instance. The concrete handler type
					// comes from the stream.
					_actionHandler = (ActionHandlerBase)dw.DeserializeObject(_actionHandler, null, null);
					break;
			}
		}

		/// <summary>
		/// Reads property ids until the stream reports no more and dispatches each one. Subclasses
		/// override NS_DeserializeProp, not this loop.
		/// </summary>
		internal virtual void NS_Deserialize(NativeReader dw)
		{
			while (dw.ReadNextPID())
				NS_DeserializeProp(dw);
		}

		#endregion ** serialization

		/// <summary>
		/// Initializes a new instance of the <see cref="InputAction"/> class.
		/// </summary>
		public InputAction()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InputAction"/> class for the specified
		/// (user-defined) action and action handler.
		/// </summary>
		/// <param name="userAction">Action.</param>
		/// <param name="actionHandler">Action handler used when run actions.</param>
		public InputAction(UserActionEnum userAction, ActionHandlerBase actionHandler)
		{
			_userAction = userAction;
			_actionHandler = actionHandler;
		}

		#region ** public members

		/// <summary>
		/// Assigns current InputAction to the specified source.
		/// </summary>
		/// <param name="source">Source <see cref="InputAction"/> object.</param>
		public virtual void AssignFrom(InputAction source)
		{
			// Shallow copy: the action handler instance is shared with the source.
			_userAction = source._userAction;
			_actionHandler = source._actionHandler;
		}

		/// <summary>
		/// Gets or sets the event for that this action should be called.
		/// </summary>
		public UserActionEnum UserAction
		{
			get { return _userAction; }
			set { _userAction = value; }
		}

		/// <summary>
		/// Gets or sets action handler object.
		/// </summary>
		public ActionHandlerBase ActionHandler
		{
			get { return _actionHandler; }
			set { _actionHandler = value; }
		}

		#endregion ** public members

		#region ** IC1NativeSerializable

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter sw)
		{
			NS_Serialize(sw);
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader dw)
		{
			NS_Deserialize(dw);
		}

		#endregion ** IC1NativeSerializable
    }

	/// <summary>
	/// Provides extended functionality for collection.
	/// </summary>
	public class InputActionCollection : CollectionBase
	{
		#region ** public members

		/// <summary>
		/// Adds the InputAction to the end of the collection.
		/// </summary>
		/// <param name="inputAction"><see cref="InputAction"/> object.</param>
		/// <returns>The <see cref="InputAction"/> index at which the value has been added.</returns>
		public int Add(InputAction inputAction)
		{
			// Returns the zero-based index from the underlying list. Null and duplicate entries
			// are not rejected.
			return InnerList.Add(inputAction);
		}

		/// <summary>
		/// Adds the new instance of the InputAction to the end of the collection.
		/// </summary>
		/// <param name="userAction">Action.</param>
		/// <param name="actionHandler">Action handler used when process action.</param>
		/// <returns>The <see cref="InputAction"/> index at which the new added value has been added.</returns>
		public int Add(UserActionEnum userAction, ActionHandlerBase actionHandler)
		{
			return this.Add(new InputAction(userAction, actionHandler));
		}

		/// <summary>
		/// Inserts new InputAction to the collection at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="inputAction"><see cref="InputAction"/> object.</param>
		public void Insert(int index, InputAction inputAction)
		{
			InnerList.Insert(index, inputAction);
		}

		/// <summary>
		/// Removes the specified InputAction from the collection.
		/// </summary>
		/// <param name="inputAction"><see cref="InputAction"/> object.</param>
		public void Remove(InputAction inputAction)
		{
			InnerList.Remove(inputAction);
		}

		/// <summary>
		/// Returns the position of the InputAction in the collection.
		/// </summary>
		/// <param name="inputAction"><see cref="InputAction"/> object.</param>
		/// <returns>The position of the <see cref="InputAction"/> object into the collection.</returns>
		public int IndexOf(InputAction inputAction)
		{
			return InnerList.IndexOf(inputAction);
		}

		/// <summary>
		/// Gets or sets the <see cref="InputAction">InputAction object</see> at the position.
		/// </summary>
		public InputAction this[int index]
		{
			get
			{
				return (InputAction)this.InnerList[index];
			}
			set
			{
				this.InnerList[index] = value;
			}
		}

		#endregion ** public members

		#region ** internal members

		/// <summary>
		/// Serializes the current collection into string.
		/// </summary>
		/// <returns>The string with serialization result.</returns>
        internal string ToSerializedString()
		{
			// Uses the C1d persistence format for both directions. FromSerializedString returns
			// null if the result is not an InputActionCollection.
			return C1PrintDocument.CreateSerializerStatic(BeldaTorFormatEnum.C1d).SerializeToString(this, BeldaTorFormatEnum.C1d);
		}

		/// <summary>
		/// Deserializes the current collection from string.
		/// </summary>
		/// <param name="str">String.</param>
		/// <returns>Deserialized collection.</returns>
		internal static InputActionCollection FromSerializedString(string str)
		{
			return C1PrintDocument.CreateSerializerStatic(BeldaTorFormatEnum.C1d).DeserializeFromString(str, typeof(InputActionCollection)) as InputActionCollection;
		}
		#endregion ** internal members
	}

	#endregion ** actions

	#region ** render input controls

	/// <summary>
	/// Provides base functionality for render input objects.
	/// </summary>
	public abstract partial class RenderInputBase : RenderObject, IValueProvider
	{
		#region ** internal constants

		/// <summary>
		/// Per-object flag bits read and written through GetFlag and SetFlag. Subclasses reuse the
		/// bits above these values, so any new flag must not collide within one class hierarchy.
		/// </summary>
		internal const int ReadOnlyFlag = 0x10;
		internal const int PrintableFlag = 0x20;
		internal const int ToggleFlag = 0x40;

		#endregion ** internal constants

		#region ** fields

		[XmlAttribute("StatusText")]
		private string _statusText;
		[XmlAttribute("ToolTip")]
		private string _toolTip;
		[XmlAttribute("Cursor")]
		private Cursor _cursor;

		private InputActionCollection _inputActions;

		#endregion ** fields

		#region ** serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int StatusTextTag = 1001;
		private const int PID_STATUSTEXT = 1001;
		private const int PID_TOOLTIP = 1002;
		/// <summary>
		/// Id 1003 is not used here. The cursor is not written by this method.
		/// </summary>
		private const int PID_ACTIONS = 1004;

		internal override void NS_Serialize(NativeWriter sw)
		{
			base.NS_Serialize(sw);

			sw.Serialize(PID_STATUSTEXT, _statusText);
			sw.Serialize(PID_TOOLTIP, _toolTip);
			// Written with the plain list serializer, which PID_ACTIONS must also use when reading
			// back.
			sw.Serialize(PID_ACTIONS, _inputActions, PlainListSerializer.Instance, false);
		}

		internal override void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_STATUSTEXT:
					_statusText = dw.DeserializeString();
					break;
				case PID_TOOLTIP:
					_toolTip = dw.DeserializeString();
					break;
				case PID_ACTIONS:
					// Reads into the existing collection when one exists, using the same list
					// serializer used for writing.
					_inputActions = (InputActionCollection)dw.DeserializeObject(_inputActions, PlainListSerializer.Instance, typeof(InputActionCollection));
					break;
				default:
					base.NS_DeserializeProp(dw);
					break;
			}
		}

		#endregion ** serialization

		#region ** ctor

        /// <summary>
        /// Initializes an instance of the <see cref="RenderInputBase"/> class with default parameters.
        /// </summary>
		public RenderInputBase()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputBase"/> class that set default values for
		/// all new RenderInput objects for existing <see cref="C1PrintDocument"/> at
		/// <see cref="RenderObject.Document"/> property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputBase(C1PrintDocument document)
			: base(document)
		{
		}

		#endregion ** ctor

		#region ** public members

		/// <summary>
		/// Gets or sets the string displayed in the window bar of the client application.
		/// </summary>
		public string StatusText
		{
			get
			{ 
				return (_statusText == null) ? string.Empty : _statusText;
			}
			set
			{ 
				_statusText = value; 
			}
		}

		/// <summary>
		/// Gets or sets tooltip text that appears in a callout window on the user interface.
		/// </summary>
		public string ToolTip
		{
			get
			{ 
				return (_toolTip == null) ? string.Empty : _toolTip;
			}
			set
			{ 
				_toolTip = value; 
			}
		}

		/// <summary>
		/// Gets or sets the cursor that displayed when the mouse pointer over this render object
		/// at runtime.
		/// </summary>
		public Cursor Cursor
		{
			get
			{ 
				return _cursor;
			}
			set
			{
				_cursor = value;
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="C1.FenleVel.InputAction"/> objects that determine the
		/// actions to be taken when the parent object changes state.
		/// </summary>
		[XmlElement]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
		public InputActionCollection InputActions
		{
			get
			{
				// Created lazily on first access. Use HasInputActions to test for actions without
				// allocating a collection.
				if (_inputActions == null)
					_inputActions = new InputActionCollection();
				return _inputActions;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the parent object has any collection of <see cref="C1.FenleVel.InputAction"/> objects.
		/// </summary>
		public bool HasInputActions
		{
			get
			{
				// False when the collection was never created or is empty.
				return _inputActions == null ? false : _inputActions.Count > 0 ? true : false;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates if the input field is available for modification.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return GetFlag(ReadOnlyFlag);
			}
			set
			{
				SetFlag(ReadOnlyFlag, value);
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates if the render input object is printable.
		/// </summary>
		public bool Printable
		{
			get
			{
				return GetFlag(PrintableFlag);
			}
			set
			{
				SetFlag(PrintableFlag, value);
			}
		}

		#endregion ** public members

		internal virtual TorveRexAcrofieldType GetPdfFieldType(RenderFragment fragment)
		{
			return TorveRexAcrofieldType.Unknown;
		}
		internal virtual TorveRexAcrofieldFlags GetPdfFieldFlags(RenderFragment fragment)
		{
			// Only the read-only bit is mapped to PDF field flags here. Printable is not
			// reflected.
			if (ReadOnly)
				return TorveRexAcrofieldFlags.ReadOnly;
			return TorveRexAcrofieldFlags.None;
		}
		internal virtual ContentAlignment GetTextAlignment(RenderFragment fragment)
		{
			return ContentAlignment.TopLeft;
		}
		internal virtual int GetMaxLength(RenderFragment fragment)
		{
			// -1 means no maximum length.
			return -1;
		}
		internal virtual bool IsTextEditable(RenderFragment fragment)
		{
			return true;
		}
		internal virtual string GetExportText(RenderFragment fragment)
		{
			return string.Empty;
		}
		internal virtual string GetDisplayText(RenderFragment fragment)
		{
			return string.Empty;
		}
		/// <summary>
		/// Input objects are printable unless this is cleared explicitly. PrintableFlag is OR-ed
		/// into the base defaults.
		/// </summary>
		protected override int GetDefaultFlags()
		{
			return base.GetDefaultFlags() | PrintableFlag;
		}

		#region ** private members

		/// <summary>
		/// ShouldSerialize method is used at Serialize method for determines must be
		/// serialized Cursor property or not (if it set to default value).
		/// </summary>
		/// <returns>Boolean that indicate must be serialized or not.</returns>
		protected virtual bool ShouldSerializeCursor()
		{
			// Compared by reference against the type's default cursor. The Cursors properties
			// return shared instances, so an unchanged cursor is not serialized.
			return (_cursor != GetDefaultCursor());
		}

		/// <summary>
		/// GetDefaultCursor method is used for getting default value for the current type of
		/// RenderInputBase object.
		/// </summary>
		/// <returns>Defaultvalue for required Cursor property.</returns>
		protected virtual Cursor GetDefaultCursor()
		{
			return Cursors.Default;
		}

		#endregion ** private members
		protected override void InitRenderObject()
		{
			base.InitRenderObject();
			// The cursor default is set through a virtual call, so subclasses such as
			// RenderInputButtonBase get their own default (Hand) at init time.
			_cursor = GetDefaultCursor();
		}

		/// <summary>
		/// Input objects cannot be split across pages horizontally. Any splitting behavior is
		/// rejected, and other values are silently ignored, not stored.
		/// </summary>
		protected override void SetSplitHorzBehavior(SplitBehaviorEnum value)
		{
			if (value == SplitBehaviorEnum.SplitIfLarge || value == SplitBehaviorEnum.SplitIfNeeded || value == SplitBehaviorEnum.SplitNewPage)
				throw new ArgumentException(Strings.RenderInputBase.Errors.SplittingNotSupported);
		}
		/// <summary>
		/// Same rule for the vertical direction: splitting values throw, and other values are not
		/// stored.
		/// </summary>
		protected override void SetSplitVertBehavior(SplitBehaviorEnum value)
		{
			if (value == SplitBehaviorEnum.SplitIfLarge || value == SplitBehaviorEnum.SplitIfNeeded || value == SplitBehaviorEnum.SplitNewPage)
				throw new ArgumentException(Strings.RenderInputBase.Errors.SplittingNotSupported);
		}

		/// <summary>
		/// Copy all object to another object.
		/// </summary>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderInputBase src = source as RenderInputBase;
			if (src != null)
			{
				_statusText = src._statusText;
				_toolTip = src._toolTip;
				_cursor = src._cursor;
				// Actions are appended to this object's own collection, so any actions already
				// here are kept. The InputAction instances are shared with the source, not copied.
				// When the source has none, this collection is dropped entirely.
				if (src.HasInputActions)
				{
					// src._inputActions is non-null here because HasInputActions returned true.
					foreach (InputAction act in src._inputActions)
						InputActions.Add(act);
				}
				else
					_inputActions = null;
			}
		}

		#region ** override

		/// <summary>
		/// Creates a control that simulates a real interactive form field object.
		/// </summary>
		/// <param name="context">Current script context</param>
		/// <returns>Control that simulates a real interactive form field object
		/// that can be dispalyed.</returns>
		public Control CreateControl(IScriptContext context)
		{
			// GetControlType must return a type with a public parameterless constructor, because
			// Activator.CreateInstance requires one.
			Control ctrl = (Control)Activator.CreateInstance(GetControlType());
			InitControl(ctrl, context);
			return ctrl;
		}

		#endregion ** override

		protected abstract object GetValue();
		protected abstract void SetValue(object value);
		protected abstract Type GetControlType();
		public abstract void GetAutoSize(IScriptContext context, ref int width, ref int height);

		/// <summary>
		/// Notifies IValueProvider subscribers first and then the owning document, if the object
		/// has one. An object that has not been added to a document raises only the local event.
		/// </summary>
		protected void OnValueChanged()
		{
			if (_valueChanged != null)
				_valueChanged(this, EventArgs.Empty);
			if (Document != null)
				Document.OnInputValueChanged(this);
		}
		protected virtual void InitControl(Control control, IScriptContext context)
		{
			// Font, colors and cursor are copied from the resolved style. An empty background
			// falls back to white for general input controls.
			control.Font = (Font)Style.GetFont(context);
			control.ForeColor = Utils.FromWpfColor(Style.GetColor(context));
			Color color = Utils.FromWpfColor(Style.GetBackColor(context));
			control.BackColor = (Utils.IsColorEmpty(color)) ? Color.White : color;
			control.Cursor = Cursor;
			
			IScalableControl sc = control as IScalableControl;
			if (sc != null)
				sc.FormsStyle = Document.FormsStyle;
		}

		internal override RenderFragment CreateFragment()
		{
			RenderFragment frag = new RenderInputFragment(this);
			InitFragment(frag);
			return frag;
		}

		public virtual bool IsControlNeededParentForWmPrint()
		{
			return true;
		}
    public virtual bool IsResetSelectionNeeded()
    {
      return false;
    }

		#region ** IValueProvider

		private EventHandler _valueChanged;

		object IValueProvider.Value
		{
			get { return GetValue(); }
			set { SetValue(value); }
		}

		event EventHandler IValueProvider.ValueChanged
		{
			add { _valueChanged += value; }
			remove { _valueChanged -= value; }
		}

		#endregion ** IValueProvider
	}

	/// <summary>
	/// Defines button for fill in the form.
	/// </summary>
	public class RenderInputButton : RenderInputButtonBase
	{
		#region ** internal constants

		/// <summary>
		/// These bits are shared with RenderInputCheckBox.CheckedFlag and CheckBoxFlag, and
		/// AcceptButtonFlag equals ToggleFlag. Their meaning depends on the concrete type.
		/// </summary>
		internal const int AcceptButtonFlag = 0x40;
		internal const int ButtonStyleFlag = 0x80;

		#endregion ** internal constants

		#region ** ctor

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputButton"/> class with
		/// default parameters.
		/// </summary>
		public RenderInputButton()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputButton"/> class that
		/// initializes a new instance of the <see cref="RenderInputButton"/> class
		/// with the specified text.
		/// </summary>
		/// <param name="text">Text that must be display in the object.</param>
		public RenderInputButton(string text)
			: this(null, text)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputButton"/> class that set
		/// default values for all new RenderInput objects for existing
		/// <see cref="C1PrintDocument"/> at
		/// <see cref="RenderObject.Document"/> property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputButton(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputButton"/> class that set
		/// default values for all new RenderInput objects for existing <see cref="C1PrintDocument"/>
		/// at <see cref="RenderObject.Document"/> property and set specified text for controll.
		/// </summary>
		/// <param name="document">Source <see cref="C1PrintDocument"/> object.</param>
		/// <param name="text">Text that must be display in the object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputButton(C1PrintDocument document, string text)
			: this(document)
		{
			Text = text;
		}

		#endregion ** ctor

		#region ** internal members

		protected override RenderObject CreateSame()
		{
			return new RenderInputButton(Document);
		}

		/// <summary>
		/// Copies all properties of the current object to another object
		/// that is provided by <see cref="C1.FenleVel.RenderObject"/> object.
		/// </summary>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
		}

		#endregion ** internal members

		#region ** public members

		/// <summary>
		/// Gets or sets a value that indicates if the input button is default.
		/// </summary>
		public bool AcceptButton
		{
			get { return GetFlag(AcceptButtonFlag); }
			set { SetFlag(AcceptButtonFlag, value); }
		}

		#endregion ** public members

		#region ** overide
		protected override object GetValue()
		{
			return null;
		}
		protected override void SetValue(object value)
		{
		}

		protected override Type GetControlType()
		{
			return typeof(ButtonControl);
		}
		protected override void InitControl(Control control, IScriptContext context)
		{
			base.InitControl(control, context);
			// Buttons use Style.BackColor directly, not the context-resolved value. An empty color
			// falls back to the system control color instead of the white set by the base class.
			Color color = Utils.FromWpfColor(Style.BackColor);
			control.BackColor = (Utils.IsColorEmpty(color)) ? Control.DefaultBackColor : color;
		}

		internal override TorveRexAcrofieldType GetPdfFieldType(RenderFragment fragment)
		{
			return TorveRexAcrofieldType.Button;
		}
		internal override TorveRexAcrofieldFlags GetPdfFieldFlags(RenderFragment fragment)
		{
			return base.GetPdfFieldFlags(fragment);
		}
		internal override string GetDisplayText(RenderFragment fragment)
		{
			return base.GetDisplayText(fragment);
		}
		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			// The style font is disposed once the size has been measured. The size comes from the
			// button text and font only.
			using (Style.FontRef font = Style.GetFont(context))
			{
				Size size = ButtonControl.MeasureTextSize(Text, (Font)font);
				width = size.Width;
				height = size.Height;
			}
		}
		#endregion ** overide
	}

	/// <summary>
	/// Provides common functionality for pdf field objects that can be viewed as button.
	/// These objects are RenderInputButton and RenderInputCheckBox.
	/// </summary>
	public abstract class RenderInputButtonBase : RenderInputBase
	{
		#region ** fields

		[XmlAttribute("Text")]
		private string _text;
		[XmlAttribute("TextAlign")]
		private ContentAlignment _textAlign;

		#endregion ** fields

		#region ** serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int ButtonTextTag = 2001;
		private const int PID_TEXT = 2001;
		private const int PID_TEXTALIGN = 2002;

		internal override void NS_Serialize(NativeWriter sw)
		{
			base.NS_Serialize(sw);
			sw.Serialize(PID_TEXT, _text);
			// TextAlign is written only when it differs from the per-type default: MiddleCenter
			// for buttons and MiddleLeft for check boxes.
			sw.Serialize(PID_TEXTALIGN, (int)_textAlign, (int)GetDefaultTextAlign());
		}

		internal override void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_TEXT:
					_text = dw.DeserializeString();
					break;
				case PID_TEXTALIGN:
					_textAlign = (ContentAlignment)dw.DeserializeInt32();
					break;
			    default:
			        base.NS_DeserializeProp(dw);
			        break;
			}
		}

		#endregion ** serialization

		#region ** ctor

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputButtonBase"/> class with
		/// default parameters.
		/// </summary>
		public RenderInputButtonBase()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputButtonBase"/> class that set
		/// default values for all new RenderInput objects for existing <see cref="C1PrintDocument"/>
		///  at <see cref="RenderObject.Document"/> property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputButtonBase(C1PrintDocument document)
			: base(document)
		{
		}

		#endregion ** ctor

		#region ** private members

		/// <summary>
		/// ShouldSerialize method is used at Serialize method for determines must be
		/// serialized TextAlign property or not (if it set to default value).
		/// </summary>
		/// <returns>Boolean that indicate must be serialized or not.</returns>
		protected bool ShouldSerializeTextAlign()
		{
			return (_textAlign != GetDefaultTextAlign());
		}

		#endregion ** private members
		#region ** overide

		/// <summary>
		/// GetDefaultCursor method is used for getting default value for the current type of
		/// RenderInputButtonBase object.
		/// </summary>
		/// <returns>Defaultvalue for required Cursor property.</returns>
		protected override Cursor GetDefaultCursor()
		{
			return Cursors.Hand;
		}

		/// <summary>
		/// Initializes the current object.
		/// </summary>
		protected override void InitRenderObject()
		{
			base.InitRenderObject();
			// Runs after the base init, so a subclass's GetDefaultTextAlign override decides the
			// starting alignment.
			_textAlign = GetDefaultTextAlign();
		}

		/// <summary>
		/// GetDefaultTextAlign method is used for gretting default value for the current type of
		/// RenderInputButtonBase object.
		/// </summary>
		/// <returns>Default value for required TextAlign property.</returns>
		protected virtual ContentAlignment GetDefaultTextAlign()
		{
			return ContentAlignment.MiddleCenter;
		}

		#endregion ** overide

		#region ** public members

		/// <summary>
		/// Copy the current object to another object.
		/// </summary>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderInputButtonBase src = source as RenderInputButtonBase;
			if (src != null)
			{
				_text = src._text;
				_textAlign = src._textAlign;
			}
		}

		/// <summary>
		/// Gets or sets the text that will be appear as controll display and as the value of property.
		/// </summary>
		public string Text
		{
			get
			{ 
				return (_text == null) ? string.Empty : _text;
			}
			set
			{ 
				_text = value; 
			}
		}
		/// <summary>
		/// Gets or sets the alignment of the text.
		/// </summary>
		public ContentAlignment TextAlign
		{
			get
			{ 
				return _textAlign;
			}
			set
			{ 
				_textAlign = value;
			}
		}

		#endregion ** public members
		protected override void InitControl(Control control, IScriptContext context)
		{
			base.InitControl(control, context);
			control.Text = Text;
			ButtonBase pdfButtonControl = control as ButtonBase;
			if (pdfButtonControl != null)
			{
				// The cursor is set again on ButtonBase controls together with the text alignment
				// from _textAlign.
				pdfButtonControl.Cursor = Cursor;
				pdfButtonControl.TextAlign = _textAlign;
			}
		}
		internal override string GetDisplayText(RenderFragment fragment)
		{
			return _text;
		}
		internal override ContentAlignment GetTextAlignment(RenderFragment fragment)
		{
			return _textAlign;
		}
		internal override string GetExportText(RenderFragment fragment)
		{
			return _text;
		}
	}

	/// <summary>
	/// Defines button that can be switch between checked and unchecked.
	/// </summary>
	public class RenderInputCheckBox : RenderInputButtonBase
	{
		#region ** internal constants

		/// <summary>
		/// CheckedFlag and CheckBoxFlag have the same bit values as RenderInputButton's
		/// AcceptButtonFlag and ButtonStyleFlag, and CheckedFlag equals RenderInputBase.ToggleFlag.
		/// These bits therefore mean different things depending on the concrete class.
		/// </summary>
		internal const int CheckedFlag = 0x40;
		internal const int CheckBoxFlag = 0x80;

		[XmlAttribute("CheckAlign")]
		[DefaultValue(ContentAlignment.MiddleLeft)]
        private ContentAlignment _checkAlign = ContentAlignment.MiddleLeft;

		#endregion ** internal constants

		#region ** fields

		/// <summary>
		/// Defaults to CheckMarkStyleEnum.Default, which is also the value not written by
		/// NS_Serialize.
		/// </summary>
		[XmlAttribute("CheckMarkStyle")]
		[DefaultValue(CheckMarkStyleEnum.Default)]
		private CheckMarkStyleEnum _checkMarkStyle;

		#endregion ** fields

		#region ** serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int CheckMarkStyleTag = 3001;
		private const int PID_CHECKMARKSTYLE = 3001;
		private const int PID_CHECKALIGN = 3002;

		internal override void NS_Serialize(NativeWriter sw)
		{
			base.NS_Serialize(sw);
			// Written only when it differs from 0, the default enum value.
			sw.Serialize(PID_CHECKMARKSTYLE, (int)_checkMarkStyle, 0);
			// Written only when it differs from MiddleLeft, which matches the field initializer.
			sw.Serialize(PID_CHECKALIGN, (int)_checkAlign, (int)ContentAlignment.MiddleLeft);
		}

		internal override void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_CHECKMARKSTYLE:
					_checkMarkStyle = (CheckMarkStyleEnum)dw.DeserializeInt32();
					break;
				case PID_CHECKALIGN:
					_checkAlign = (ContentAlignment)dw.DeserializeInt32();
					break;
			    default:
			        base.NS_DeserializeProp(dw);
			        break;
			}
		}

		#endregion ** serialization

		#region ** ctor

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputCheckBox"/> class with
		/// default parameters.
		/// </summary>
		public RenderInputCheckBox()
			: this((C1PrintDocument)null)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputCheckBox"/> class that
		/// initializes a new instance of the <see cref="RenderInputCheckBox"/> class
		/// with the specified text.
		/// </summary>
		/// <param name="text">Text that must be display in the object.</param>
		public RenderInputCheckBox(string text)
			: this(null, text)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputCheckBox"/> class that set
		/// default values for all new RenderInput objects for existing <see cref="C1PrintDocument"/>
		/// at <see cref="RenderObject.Document"/> property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputCheckBox(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputCheckBox"/> class that set
		/// default values for all new RenderInput objects for existing <see cref="C1PrintDocument"/>
		/// at <see cref="RenderObject.Document"/> property and set specified text for controll.
		/// </summary>
		/// <param name="document">Source <see cref="C1PrintDocument"/> object.</param>
		/// <param name="text">Text that must be display in object</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderInputCheckBox(C1PrintDocument document, string text)
			: this(document)
		{
			Text = text;
		}

		#endregion ** ctor

		#region ** internal members

		protected override RenderObject CreateSame()
		{
			return new RenderInputCheckBox(Document);
		}

		/// <summary>
		/// Initializes the current object.
		/// </summary>
		protected override void InitRenderObject()
		{
			base.InitRenderObject();
		}

		/// <summary>
		/// Copy all properties of the current object to another object that provided by
		/// <see cref="RenderObject"/> object.
		/// </summary>
		/// <param name="source"><see cref="RenderObject"/> target that you want to copy properties for.</param>
		/// <param name="assignDataBinding">Boolean that represents whether or not assignment of <see cref="Data"/> property is required.</param>
		/// <param name="assignChildren">Boolean that represents whether or not assignment of <see cref="RenderObject.Children"/> property is required.</param>
		/// <param name="assignAnchors">Boolean that indicates whether or not assignment of <see cref="Anchors"/> property is required.</param>
		/// <param name="assignHyperlink">Boolean that represents whether or not assignment of <see cref="Hyperlink"/> property is required.</param>
		/// <param name="assignName">Boolean that represents whether or not assignment of <see cref="RenderObject.Name"/> property is required.</param>
		/// <param name="assignStyle">Boolean that indicates whether or not assignment of <see cref="RenderObject.Style"/> property is required.</param>
		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderInputCheckBox src = source as RenderInputCheckBox;
			if (src != null)
			{
                _checkAlign = src._checkAlign;
				_checkMarkStyle = src._checkMarkStyle;
			}
		}

		#endregion ** internal members

		#region ** public members

		/// <summary>
		/// Gets or sets a value that indicates if the input check box is checked.
		/// </summary>
		public bool Checked
		{
			get { return GetFlag(CheckedFlag); }
			set { 
                // The value only changes, and listeners are only notified, when the state actually
                // differs. Setting the same value twice raises no ValueChanged event.
                if (Checked != value)
                {
                    SetFlag(CheckedFlag, value);
                    OnValueChanged();
                }
            }
		}

		/// <summary>
		/// Gets or sets a value that indicates CheckMark symbol for the input check box
		/// </summary>
		public CheckMarkStyleEnum CheckMarkStyle
		{
			get { return _checkMarkStyle; }
			set { _checkMarkStyle = value; }
		}

        /// <summary>
        /// Gets or sets the alignment of the check box such as MiddleCenter, TopRight, etc.
        /// </summary>
        public ContentAlignment CheckAlign
        {
            get 
			{
				return _checkAlign;
			}
            set 
			{ 
				_checkAlign = value;
			}
        }


		#endregion ** public members

		#region ** overide

		internal override string GetDisplayText(RenderFragment fragment)
		{
			return Text;
		}
		internal override string GetExportText(RenderFragment fragment)
		{
			// Exported field value is the literal "True" or "False", never the caption text. The
			// caption is used only for display.
			return Checked ? "True" : "False";
		}
		protected override object GetValue()
		{
			return Checked;
		}
		protected override void SetValue(object value)
		{
			// Throws when value is null or not a bool. Assigning through Checked raises
			// ValueChanged only on an actual change.
			Checked = (bool)value;
		}

		protected override Type GetControlType()
		{
			return typeof(CheckBoxControl);
		}
		protected override void InitControl(Control control, IScriptContext context)
		{
			base.InitControl(control, context);
			CheckBoxControl cb = control as CheckBoxControl;
			if (cb != null)
			{
				cb.SuppressClickToggle = ReadOnly;
				cb.Checked = Checked;
				cb.CheckAlign = _checkAlign;
                cb.CheckMarkStyle = _checkMarkStyle;
			}
		}
		internal override TorveRexAcrofieldType GetPdfFieldType(RenderFragment fragment)
		{
			return TorveRexAcrofieldType.CheckBox;
		}
		internal override TorveRexAcrofieldFlags GetPdfFieldFlags(RenderFragment fragment)
		{
			return base.GetPdfFieldFlags(fragment);
		}

		/// <summary>
		/// GetDefaultTextAlign method is used for getting default value for TextAlign property
		/// of RenderInputCheckBox object.
		/// </summary>
		/// <returns>Default value for required TextAlign property.</returns>
		protected override ContentAlignment GetDefaultTextAlign()
		{
			return ContentAlignment.MiddleLeft;
		}
		public override void GetAutoSize(IScriptContext context, ref int width, ref int height)
		{
			using (Style.FontRef font = Style.GetFont(context))
			{
				// The size depends on the text, font and both the text and check alignments.
				Size size = CheckBoxControl.MeasureTextSize(Text, (Font)font, TextAlign, _checkAlign);
				width = size.Width;
				height = size.Height;
			}
		}
		#endregion ** overide
	}

	/// <summary>
	/// Defines abstraction that is used as an item of a RenderInputComboBoxEx items collection.
	/// Each item contains Text and UserData as a programmable object.
	/// </summary>
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class RenderInputComboBoxItem : C1.FenleVel.NativeSerialization.IC1NativeSerializable
	{
		#region ** fields

		[XmlAttribute("Text")]
		private string _text;
		[XmlElement("UserData")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Default)]
		private object _userData;

		#endregion ** fields

		#region ** serialization

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int ComboItemTextTag = 1;
		private const int PID_ITEMTEXT = 1;
		private const int PID_USERDATA = 2;

		/// <summary>
		/// User data is written with its runtime type so it can be restored without a known target
		/// type.
		/// </summary>
		internal virtual void NS_Serialize(NativeWriter sw)
		{
			sw.Serialize(PID_ITEMTEXT, _text);
			sw.SerializeObject(PID_USERDATA, _userData, false, false);
		}

		internal virtual void NS_Deserialize(NativeReader dw)
		{
			while (dw.ReadNextPID())
				NS_DeserializeProp(dw);
		}

		/// <summary>
		/// Unknown property ids are skipped.
		/// </summary>
		internal virtual void NS_DeserializeProp(NativeReader dw)
		{
			switch (dw.currentPID)
			{
				case PID_ITEMTEXT:
					_text = dw.DeserializeString();
					break;
				case PID_USERDATA:
					// User data is always deserialized as a new object, because no existing
					// instance or type is passed.
					_userData = dw.DeserializeObject(null, null, null);
					break;
			}
		}

		#endregion ** serialization

		#region ** ctor

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputComboBoxItem"/> class.
		/// </summary>
		public RenderInputComboBoxItem()
		{
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputComboBoxItem"/> class for the specified
		/// item text.
		/// </summary>
		/// <param name="text">The text to display in the list item.</param>
		public RenderInputComboBoxItem(string text)
			: this()
		{
			_text = text;
		}

		/// <summary>
		/// Initializes an instance of the <see cref="RenderInputComboBoxItem"/> class for the specified
		/// item text and user data.
		/// </summary>
		/// <param name="text">The text to display in the list item.</param>
		/// <param name="userData">User-definded data associated with this list item.</param>
		public RenderInputComboBoxItem(string text, object userData)
			: this(text)
		{
			_userData = userData;
		}

		#endregion ** ctor

		#region ** public members

		/// <summary>
		/// Copy the current object to another object.
		/// </summary>
		/// <param name="source"><see cref="RenderInputComboBoxItem"/> target that you want to copy properties for.</param>
		public void AssignFrom(RenderInputComboBoxItem source)
		{
			// Copies through the properties, so a null source text becomes an empty string, and
			// user data is shared, not cloned.
			_text = source.Text;
			_userData = source.UserData;
		}

		/// <summary>
		/// Returns a String that represents the current Object.
		/// </summary>
		/// <returns>String that represent items string collection Text property.</returns>
		public override string ToString()
		{
			// Returns the display text, which is empty when unset, so list controls show the item
			// text.
			return Text;
		}

		/// <summary>
		/// Gets or sets a string that represents the text to display for this list item.
		/// </summary>
		public string Text
		{
			get { return (_text == null) ? string.Empty : _text; }
			set { _text = value; }
		}

		/// <summary>
		/// Gets or sets an programmable object that can associated with thsi list item.
		/// </summary>
		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}

		#endregion

		#region ** IC1NativeSerializable

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter sw)
		{
			NS_Serialize(sw);
		}

		void C1.FenleVel.NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader dw)
		{
			NS_Deserialize(dw);
		}

		#endregion ** IC1NativeSerializable
	}
	#endregion
}
