/*
 * Wraps the editor's XmlDocument. It loads and serializes XHTML through the parent's XMLValidator
 * and watches the document's node events to enforce editing rules and pass on change
 * notifications. It also keeps head-element snapshots, keyed by transaction names, for undo and
 * redo. One _locked flag is shared throughout: while it is set, the before-change checks are
 * skipped and OnChange is not raised. Load, SaveVersion, RestoreVersion, SetDocument and the
 * handlers set the flag around their own edits. Names returned by SaveVersion are what the
 * HistoryDesign undo and redo lists refer to, and CleanUnusedVersions drops snapshots those lists
 * no longer name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.Xhtml;
using System.IO;

namespace C1.Win.NormeRel.Internal
{
	internal class EditorXmlDocument
	{
		#region Fields

		private NormeRel _parent;
		private XmlDocument _xmlDocument;
		/// <summary>
		/// Maps a transaction name to a cloned head element, or to null when the document had no
		/// head at save time.
		/// </summary>
		private Hashtable _savedVersions;
		/// <summary>
		/// Last cloned head and its OuterXml, so consecutive saves with an unchanged head share one
		/// clone instead of cloning again.
		/// </summary>
		private XmlNode _lastVersion;
		/// <summary>
		/// Counter embedded in transaction names; it advances only when SaveVersion is called with
		/// useNewID.
		/// </summary>
		private int _transactionID;
		private string _lastVersionXml;
		private bool _locked = false;

		#endregion

		#region Events

		internal event XmlNodeChangedEventHandler OnChange;
		/// <summary>
		/// Raised before a change whose element name is in Common.StandardHeadXHTMLElements.
		/// </summary>
		internal event XmlNodeChangedEventHandler OnBeforeChangeHeadSection;

		#endregion

		#region Constructors

		public EditorXmlDocument(NormeRel parent)
		{
			_parent = parent;
			_savedVersions = new Hashtable();
			_lastVersion = null;
			_lastVersionXml = null;
			_transactionID = 0;

			_xmlDocument = new XmlDocument();
			_xmlDocument.PreserveWhitespace = true;
			// With no resolver, no external resources such as DTDs are fetched while loading.
			_xmlDocument.XmlResolver = null;
			// Before-events go to the validation handler and after-events go to OnChange
			// forwarding; SetDocument must detach and reattach this same set.
			_xmlDocument.NodeChanging += new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			_xmlDocument.NodeInserting += new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			_xmlDocument.NodeRemoving += new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			_xmlDocument.NodeChanged += new XmlNodeChangedEventHandler(OnXmlDocumentChange);
			_xmlDocument.NodeInserted += new XmlNodeChangedEventHandler(OnXmlDocumentChange);
			_xmlDocument.NodeRemoved += new XmlNodeChangedEventHandler(OnXmlDocumentChange);
		}

		#endregion

		#region Public

		public bool Load(string xml, bool convertToUTF8)
		{
			return Load(xml, true, convertToUTF8);
		}

		internal bool Load(string xml, bool autoFix, bool convertToUTF8)
		{
			// Locking keeps the load's own insertions of html, head and body from hitting the
			// before-change rule that throws for those elements, and keeps OnChange quiet.
			Lock();
			bool res = _parent.XMLValidator.LoadXmlDocument(_xmlDocument, xml, autoFix, true, ConvertExtraWhitespacesMode.Remove);
			if (res)
			{
				// Existing IDs are stripped before SetIDs, so the loaded document ends up with a
				// freshly assigned set.
				_parent.XMLValidator.RemoveIDs(_xmlDocument.DocumentElement);
				_parent.XMLValidator.SetIDs(_xmlDocument);
			}
			Unlock();
			return res;
		}

		public string GetValue(bool removeTempIDs, bool convertCustomTags)
		{
			bool removeIDs = removeTempIDs;
			bool convert = convertCustomTags;

			// A deep clone is used only when a transform is requested, so the live document is not
			// altered and raises no change events.
			if (removeIDs || convert)
			{
				XmlNode node = _xmlDocument.CloneNode(true);

				if (removeIDs)
				{
					_parent.XMLValidator.RemoveIDs(node);
				}
				if (convert)
				{
					_parent.XMLValidator.ConvertToHTML(node);
				}
				return GetNodeValue(node);
			}
			else
			{
				return GetNodeValue(_xmlDocument);
			}
		}

		public bool Save<T>(T obj, bool convertToUTF8)
		{
			Encoding encoding;
			// Charset correction, ID removal and empty-element handling are applied to a clone, so
			// the editor's document keeps its IDs.
			XmlDocument tempDoc = _xmlDocument.CloneNode(true) as XmlDocument;

			_parent.XMLValidator.CorrectCharset(tempDoc, convertToUTF8, out encoding);
			_parent.XMLValidator.RemoveIDs(tempDoc);
			Common.SetEmptyElements(tempDoc);

			XmlTextWriterExt textWriter;

			// A string obj selects the string constructor; any other obj is passed on through an
			// as-Stream cast.
			if (obj is string)
			{
				textWriter = new XmlTextWriterExt(obj as string, encoding);
			}
			else
			{
				textWriter = new XmlTextWriterExt(obj as Stream, encoding);
			}
			textWriter.SetXHTMLDocType = true;
			textWriter.IsStrictXHTMLDocType = (_parent.XhtmlType == XhtmlType.Strict);
			textWriter.OmitXmlDeclaration = false;
			textWriter.XmlnsForHtmlOnly = true;

			bool res = false;
			try
			{
				tempDoc.Save(textWriter);
				textWriter.Flush();
				res = true;
			}
			finally 
			{
				textWriter.Close();
			}
			return res;
		}

		public XmlDocument Document
		{
			get
			{
				return _xmlDocument;
			}
		}

		public void Lock()
		{
			_locked = true;
		}

		public void Unlock()
		{
			_locked = false;
		}

		/// <summary>
		/// Builds the key as TransactionID + counter + "-" + name, plus the redo postfix if
		/// forRedo. For example, with the counter at 4, useNewID true and name "Bold", the key is
		/// TransactionID + "5-Bold". The lock is taken only if it was not already held, so a
		/// caller's lock survives.
		/// </summary>
		internal string SaveVersion(string name, bool useNewID, bool forRedo)
		{
			bool wasLocked = _locked;
			try
			{
				if (!wasLocked)
				{
					Lock();
				}

				XmlNode headElement = XmlNodeHelper.GetHeadElement(_xmlDocument);
				XmlNode headElementCopy = null;
				if (headElement != null)
				{
					string xml = headElement.OuterXml;
					if ((_lastVersionXml != null) && (xml == _lastVersionXml))
					{
						headElementCopy = _lastVersion;
					}
					else
					{
						headElementCopy = headElement.CloneNode(true);
						_lastVersion = headElementCopy;
						_lastVersionXml = xml;
					}
				}

				string newTransactionName = Const.IDs.TransactionID;
				if (useNewID)
				{
					_transactionID++;
				}
				newTransactionName = newTransactionName + _transactionID.ToString();
				newTransactionName = newTransactionName + "-";
				newTransactionName = newTransactionName + name;
				if (forRedo)
				{
					newTransactionName = newTransactionName + Const.IDs.TransactionRedoPostfix;    
				}

				// A repeated key overwrites the earlier snapshot.
				_savedVersions[newTransactionName] = headElementCopy;
				return newTransactionName;
			}
			finally
			{
				if (!wasLocked)
				{
					Unlock();
				}
			}
		}

		/// <summary>
		/// Brings the head in line with the snapshot. It inserts the head if the document lacks
		/// one, removes it if the snapshot is null, and otherwise replaces it. An unknown name
		/// yields null, so any current head is removed. Snapshots are cloned again so the stored
		/// node never enters the live tree and stays reusable.
		/// </summary>
		internal void RestoreVersion(string name)
		{
			XmlNode headElementCopy = _savedVersions[name] as XmlNode;

			bool wasLocked = _locked;
			try
			{
				if (!wasLocked)
				{
					Lock();
				}
				XmlNode headElement = XmlNodeHelper.GetHeadElement(_xmlDocument);
				if ((headElement == null) && (headElementCopy != null))
				{
					_xmlDocument.DocumentElement.PrependChild(headElementCopy.CloneNode(true));
				}
				else if ((headElement != null) && (headElementCopy == null))
				{
					XmlNodeHelper.RemoveNode(headElement);
				}
				else if ((headElement != null) && (headElementCopy != null))
				{
					XmlNodeHelper.ReplaceNode(headElement, headElementCopy.CloneNode(true), false);
				}
			}
			finally
			{
				if (!wasLocked)
				{
					Unlock();
				}
			}
		}

		/// <summary>
		/// Does nothing if oldName is absent; an existing entry under newName is overwritten.
		/// </summary>
		internal void ReplaceVersionName(string oldName, string newName)
		{
			if (!_savedVersions.ContainsKey(oldName))
			{
				return;
			}

			object val = _savedVersions[oldName];
			_savedVersions[newName] = val;
			_savedVersions.Remove(oldName);
		}

		/// <summary>
		/// Keeps only snapshots named in the undo or redo lists. If both lists are empty, nothing
		/// is deleted.
		/// </summary>
		internal void CleanUnusedVersions()
		{
			List<string> versionsToDelete = new List<string>();
			List<string> usedVersions = new List<string>(_parent.HistoryDesign.GetUndoList(false));
			usedVersions.AddRange(_parent.HistoryDesign.GetRedoList(false));
			if (usedVersions.Count == 0)
			{
				return;
			}
			// Sorting with the default comparer matches the comparer BinarySearch uses below.
			usedVersions.Sort();
			foreach (string versionName in _savedVersions.Keys)
			{
				// Redo-postfixed keys are not judged on their own; each is removed together with
				// its base name in the second loop.
				if (versionName.EndsWith(Const.IDs.TransactionRedoPostfix))
				{
					continue;
				}
				if (usedVersions.BinarySearch(versionName) < 0)
				{
					versionsToDelete.Add(versionName);
				}
			}

			// Deletion happens after enumeration because the Hashtable cannot be modified while
			// its Keys are being enumerated.
			foreach (string versionName in versionsToDelete)
			{
				_savedVersions.Remove(versionName);
				_savedVersions.Remove(versionName + Const.IDs.TransactionRedoPostfix);
			}
		}

		#endregion

		#region Private
		
		/// <summary>
		/// Before-change rules apply only when unlocked. The html, head and body elements cannot be
		/// touched, inserted elements get an ID, text is sanitized, and the ID attribute cannot be
		/// edited on an element that is in the document.
		/// </summary>
		private void OnXmlDocumentBeforeChange(object sender, XmlNodeChangedEventArgs e)
		{
			if (this._locked)
			{
				return;
			}

			XmlElement element = XmlNodeHelper.GetElement(e);
			if (e.Node.NodeType == XmlNodeType.Element)
			{
				string name = e.Node.Name;
				if (name == "html" || name == "head" || name == "body")
				{
					throw new InvalidOperationException(string.Format(StringResources.sExceptionWrongXmlElement, name));
				}
				
				if ((element != null) && Common.StandardHeadXHTMLElements.Contains(element.Name) && (OnBeforeChangeHeadSection != null))
				{
					OnBeforeChangeHeadSection(this, e);
				}

				if (e.Action == XmlNodeChangedAction.Insert)
				{
					try
					{
						// The lock lets CreateID add the ID attribute without tripping the
						// ID-attribute rule below. Resetting to false is correct because this code
						// runs only when the flag was clear.
						_locked = true;
						_parent.XMLValidator.CreateID(e.Node as XmlElement, null);
					}
					finally
					{
						_locked = false;
					}
				}
			}
			else if (e.Node.NodeType == XmlNodeType.Text)
			{
				if ((e.Action == XmlNodeChangedAction.Change) || (e.Action == XmlNodeChangedAction.Insert))
				{
					try
					{
						_locked = true;
						bool invalid = false;
						string newValue = C1.Win.Xhtml.Sgml.Entity.GetValidString(e.Node.Value, out invalid);
						if (invalid)
						{
							// Setting Value here raises nested node events; the lock stops this
							// handler from processing them again.
							e.Node.Value = newValue;
						}
					}
					finally
					{
						_locked = false;
					}
				}
			}

			XmlAttribute attr = XmlNodeHelper.GetAttribute(e);
			if ((attr != null) && (element != null) && XmlNodeHelper.IsNodeInDocument(element))
			{
				string name = attr.Name;
				if (name == Const.IDs.ID)
				{
					throw new InvalidOperationException(string.Format(StringResources.sExceptionWrongXmlAttribute, name));
				}
			}
		}

		private void OnXmlDocumentChange(object sender, XmlNodeChangedEventArgs e)
		{
			if (!this._locked && (OnChange != null))
			{
				OnChange(this, e);
			}
		}

		/// <summary>
		/// Serializes with the extended writer and keeps the XML declaration, so output includes it
		/// when the node is the document.
		/// </summary>
		private static string GetNodeValue(XmlNode node)
		{
			StringWriter stringWriter = new StringWriter();
			XmlTextWriterExt htmlWriter = new XmlTextWriterExt(stringWriter);
			htmlWriter.OmitXmlDeclaration = false;
			htmlWriter.XmlnsForHtmlOnly = true;
			htmlWriter.RemovePrefixForEmptyNS = true;
			
			node.WriteTo(htmlWriter);

			return stringWriter.ToString();
		}


		/// <summary>
		/// Removal works with new delegate instances because delegates compare equal by target and
		/// method. IDs are then assigned under the lock so the handlers just attached stay silent.
		/// </summary>
		public void SetDocument(XmlDocument document)
		{
			this._xmlDocument.NodeChanging -= new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			this._xmlDocument.NodeInserting -= new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			this._xmlDocument.NodeRemoving -= new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			this._xmlDocument.NodeChanged -= new XmlNodeChangedEventHandler(OnXmlDocumentChange);
			this._xmlDocument.NodeInserted -= new XmlNodeChangedEventHandler(OnXmlDocumentChange);
			this._xmlDocument.NodeRemoved -= new XmlNodeChangedEventHandler(OnXmlDocumentChange);

			this._xmlDocument = document;

			this._xmlDocument.NodeChanging += new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			this._xmlDocument.NodeInserting += new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			this._xmlDocument.NodeRemoving += new XmlNodeChangedEventHandler(OnXmlDocumentBeforeChange);
			this._xmlDocument.NodeChanged += new XmlNodeChangedEventHandler(OnXmlDocumentChange);
			this._xmlDocument.NodeInserted += new XmlNodeChangedEventHandler(OnXmlDocumentChange);
			this._xmlDocument.NodeRemoved += new XmlNodeChangedEventHandler(OnXmlDocumentChange);

			Lock();
			_parent.XMLValidator.SetIDs(this._xmlDocument);
			Unlock();
		}

		#endregion
	}
}
