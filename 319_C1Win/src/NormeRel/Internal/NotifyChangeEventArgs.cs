/*
 * Carries the details of an editing change notification in one of three shapes. The first is a
 * caret and a markup-pointer range, with flags saying how the change may be handled. The second is
 * a single element with a property name, and the third is a bare pointer pair. No field can be
 * changed after construction.
 */
using System;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	internal class NotifyChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Full form for content changes; the caller supplies the notification type and the flags
		/// for document changes, external media and pasting.
		/// </summary>
		public NotifyChangeEventArgs(CaretInfo caretInfo, IMarkupPointer pointer1, IMarkupPointer pointer2, bool canChangeHTMLDocument, string sourceChangeActionDescription, bool copyExternalMedia, bool paste, ChangeNotifyType type)
		{
			this.caretInfo = caretInfo;
			this.pointer1 = pointer1;
			this.pointer2 = pointer2;
			this.htmlElement = null;
			this.propertyName = null;
			this.canChangeHTMLDocument = canChangeHTMLDocument;
			this.sourceChangeActionDescription = sourceChangeActionDescription;
			this.copyExternalMedia = copyExternalMedia;
			this.paste = paste;
			this.type = type;
		}
		/// <summary>
		/// Element property change: there is no caret and no pointers, every flag is false and the
		/// type is Generic.
		/// </summary>
		public NotifyChangeEventArgs(IHTMLElement htmlElement, string propertyName)
		{
			this.caretInfo = null;
			this.pointer1 = null;
			this.pointer2 = null;
			this.htmlElement = htmlElement;
			this.propertyName = propertyName;
			this.canChangeHTMLDocument = false;
			this.sourceChangeActionDescription = null;
			this.copyExternalMedia = false;
			this.paste = false;
			this.type = ChangeNotifyType.Generic;
		}

		/// <summary>
		/// Range-only form: as in the property form the flags are false and the type is Generic,
		/// but the two pointers are kept.
		/// </summary>
		public NotifyChangeEventArgs(IMarkupPointer pointer1, IMarkupPointer pointer2)
		{
			this.caretInfo = null;
			this.pointer1 = pointer1;
			this.pointer2 = pointer2;
			this.htmlElement = null;
			this.propertyName = null;
			this.canChangeHTMLDocument = false;
			this.sourceChangeActionDescription = null;
			this.copyExternalMedia = false;
			this.paste = false;
			this.type = ChangeNotifyType.Generic;
		}

		public CaretInfo Caret
		{
			get
			{
				return caretInfo;
			}
		}

		public IMarkupPointer Pointer1
		{
			get
			{
				return pointer1;
			}
		}

		public IMarkupPointer Pointer2
		{
			get
			{
				return pointer2;
			}
		}

		public IHTMLElement HTMLElement
		{
			get
			{
				return htmlElement;
			}
		}

		public string PropertyName
		{
			get
			{
				return propertyName;
			}
		}

		public bool CanChangeHTMLDocument
		{
			get
			{
				return canChangeHTMLDocument;
			}
		}

		public string SourceChangeActionDescription
		{
			get
			{
				return sourceChangeActionDescription;
			}
		}

		public bool CopyExternalMedia
		{
			get
			{
				return copyExternalMedia;
			}
		}

		public bool Paste
		{
			get
			{
				return paste;
			}
		}

		public ChangeNotifyType Type
		{
			get
			{
				return type;
			}
		}

		private CaretInfo caretInfo;
		private IMarkupPointer pointer1;
		private IMarkupPointer pointer2;
		private IHTMLElement htmlElement;
		private string propertyName;
		private bool canChangeHTMLDocument;
		private string sourceChangeActionDescription;
		private bool copyExternalMedia;
		private bool paste;
		private ChangeNotifyType type;
	}
}
