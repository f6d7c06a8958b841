/*
 * Holds part of the editor's nested selection keeper and the event argument types the editor
 * raises. The selection keeper puts back a saved caret position or a saved selection after the XML
 * document changes. RestoreSelection uses the caret record when it is flagged and otherwise may
 * use the text-pointer path. It clears the caret record afterwards, even if restoring throws. The
 * argument classes only carry values: a head-changed flag, the target mode and markup for a mode
 * switch, and a browser event object with its type.
 */
#region C1.Win
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.Localization;
using C1.Win.NormeRel.Internal;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// XHTML content editor.
	/// </summary>
	public partial class NormeRel : System.Windows.Forms.UserControl, ISupportInitialize, System.ComponentModel.INotifyPropertyChanged
	{
		#region nested classes

		#region XmlSelectionKeeper

		internal partial class XmlSelectionKeeper
		{
			#region nested classes

			/// <summary>
			/// Caret location stored as the enclosing node and the text nodes on each side, so it
			/// can be found again in the document.
			/// </summary>
			private class CursorPosition
			{
				public XmlNode Scope;
				public XmlNode PrevTextNode;
				public XmlNode NextTextNode;
				/// <summary>
				/// Set when a caret position has been captured; RestoreSelection checks it before
				/// the text-pointer path.
				/// </summary>
				public bool IsRequiredRestoring;

				public CursorPosition()
				{
					Reset();
				}

				/// <summary>
				/// Called at construction and after every restore attempt, so a used position is
				/// not applied a second time.
				/// </summary>
				public void Reset()
				{
					this.Scope = null;
					this.PrevTextNode = null;
					this.NextTextNode = null;
					this.IsRequiredRestoring = false;
				}
			}

			#endregion nested classes

			#region methods

			public void RestoreSelection()
			{
				// Any exception while restoring is swallowed, so a failed restore leaves the
				// current selection in place.
				try
				{
					if (this._cursorPosition.IsRequiredRestoring)
					{
						this.RestoreCursorPosition();
					}
					else if (this._needToRestoreSelectionByC1TextPointers)
					{
						this.RestoreSelectionByC1TextPointers();
					}
				}
				catch
				{
				}
				finally
				{
					// Runs whether restoring succeeded, failed or did nothing.
					this._cursorPosition.Reset();
				}
			}

			#endregion methods

			#region properties

			public bool NeedToRestoreSelectionByC1TextPointers
			{
				get
				{
					// The prefix is bound to the root element's namespace so the XPath below
					// matches fieldset elements in that namespace, which an unprefixed name would
					// not.
					XmlNamespaceManager manager = new XmlNamespaceManager(_editor.Document.NameTable);
					manager.AddNamespace("xhtml", _editor.Document.DocumentElement.NamespaceURI);
					// True only when both stored selection bounds are zero or more and the
					// document holds at least one fieldset.
					return _startSelection >= 0 && _endSelection >= 0 && _editor.Document.SelectNodes("//xhtml:fieldset", manager).Count > 0;
				}
			}

			#endregion properties
		}

		#endregion XmlSelectionKeeper

		#endregion nested classes
	}

	#region DocumentChangedEventArgs

	/// <summary>
	/// Carries a single flag telling handlers whether the head part changed; it is settable after
	/// construction.
	/// </summary>
	internal class DocumentChangedEventArgs : EventArgs
	{
		#region fields

		private bool _headIsChanged;

		#endregion fields

		#region constructor

		public DocumentChangedEventArgs(bool headIsChanged)
		{
			_headIsChanged = headIsChanged;
		}

		#endregion constructor

		#region properties

		public bool HeadIsChanged
		{
			get { return _headIsChanged; }
			set { _headIsChanged = value; }
		}

		#endregion properties
	}

	#endregion DocumentChangedEventArgs

	#region BeforeModeChangeEventArgs

	/// <summary>
	/// Arguments for before mode change events.
	/// </summary>
	public class BeforeModeChangeEventArgs : System.EventArgs
	{
		#region fields

		private EditorMode _newMode;
		private string _htmlString;

		#endregion fields

		#region constructor

		/// <summary>
		/// Creates a new instance of the BeforeModeChangeEventArgs class.
		/// </summary>
		public BeforeModeChangeEventArgs(EditorMode newMode, string htmlString)
		{
			// Both values have setters, so a handler can overwrite them on the shared instance.
			_newMode = newMode;
			_htmlString = htmlString;
		}

		#endregion constructor

		#region properties

		/// <summary>
		/// Gets new mode.
		/// </summary>
		public EditorMode NewMode
		{
			get { return _newMode; }
			set { _newMode = value; }
		}

		/// <summary>
		/// Gets XHTML document.
		/// </summary>
		public string HtmlString
		{
			get { return _htmlString; }
			set { _htmlString = value; }
		}

		#endregion properties
	}
	#endregion BeforeModeChangeEventArgs

	/// <summary>
	/// Pairs a browser event object with its event type; neither can be changed after construction.
	/// </summary>
	public class HtmlEventEventArgs : System.EventArgs
	{
		#region fields

		private IHTMLEventObj _htmlEventObj;
		private HtmlEventTypes _type;

		#endregion fields

		#region constructor

		public HtmlEventEventArgs(IHTMLEventObj htmlEventObj, HtmlEventTypes type)
		{
			_htmlEventObj = htmlEventObj;
			_type = type;
		}

		#endregion constructor

		#region properties

		public IHTMLEventObj HTMLEventObj
		{
			get { return _htmlEventObj; }
		}

		public HtmlEventTypes Type
		{
			get { return _type; }
		}

		#endregion properties
	}
	#endregion HtmlEventEventArgs
}
