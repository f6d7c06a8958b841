/*
 * Implements find, replace and replace-all for the editor. In source mode, when the source browser
 * handles search itself, each operation is handed to it; otherwise the work runs on the active
 * browser's HTML document through one text range and two markup pointers. Init acquires the
 * document, markup services, pointers and range, and SetInitialRangePosition seeds the start
 * pointer and search pattern from the current selection. FindNextExecute searches from the range,
 * wraps once to the far end of the document, and stops when the current pointer reaches the start
 * pointer again. Mode changes and document resets release the COM objects and hide the dialog,
 * while selection changes mark the start position for reseeding on the next search.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using C1.Win.NormeRel;
using C1.Win.NormeRel.UICustomization;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Internal;

namespace C1.Win.NormeRel.UICustomization
{
	#region Find Replace Support
	/// <summary>
	/// Provides access to search in the NormeRel control.
	/// </summary>
	public class FindReplaceSupport:IFindOptions
	{
		private NormeRel _editor;

		/// <summary>
		/// Set by Init and cleared by FreeResources; Replace and ReplaceAll check it so the range
		/// exists before they use it.
		/// </summary>
		private bool _initialized;
		/// <summary>
		/// Set by selection changes and resets; FindNext then reseeds from the selection, otherwise
		/// it continues from the last match.
		/// </summary>
		private bool _positionChanged;
		/// <summary>
		/// Becomes true once the search has wrapped past the document end (or start when searching
		/// up); only after that does IsSearchComplete compare pointers.
		/// </summary>
		private bool _crossDocumentBound;

		private IHTMLDocument2 _htmlDocument;
		private IMarkupServices _markupServices;
		private IHTMLTxtRange _range;

		/// <summary>
		/// The start pointer marks where the search began; the current pointer is moved onto the
		/// range at each step to compare against it.
		/// </summary>
		private IMarkupPointer _startPointer;
		private IMarkupPointer _currentPointer;

		private bool _searchUp;
		private bool _matchCase;
		private bool _matchWholeWord;

		private string _searchPattern;
		private string _replacePattern;

		private IFindReplaceDialog _findReplaceDialog;
		/// <summary>
		/// While true, the next Show reseeds the position and binds the dialog again; closing the
		/// dialog sets it back.
		/// </summary>
		private bool _isClosed;


		internal FindReplaceSupport(NormeRel editor)
		{
			_findReplaceDialog = null;

			_editor = editor;
			// Mode changes and a document reset in any of the three browsers leave the held COM
			// objects stale, so all of them route to the handler that frees them.
			_editor.ModeChanged += new EventHandler(SetInitialState);
			_editor.SelectionChanged += new EventHandler(OnEditorSelectionChanged);

			_editor.DesignBrowser.DocumentReset += new EventHandler(SetInitialState);
			_editor.SourceBrowserInstance.DocumentReset += new EventHandler(SetInitialState);
			_editor.PreviewBrowserInstance.DocumentReset += new EventHandler(SetInitialState);

			_isClosed = true;

            if (editor != null)
            {
                editor.VisibleChanged += OnEditorVisibleChanged;
            }
        }

		/// <summary>
		/// Gets or sets the direction in which search will be conducted. If it is set to true search direction 
		/// is from bottom to top. The default value is false.
		/// </summary>
		/// <nodoc/>
		public bool SearchUp
		{
			get{return _searchUp;}
			set{_searchUp = value;}
		}
		/// <summary>
		/// Gets or sets whether the search pattern will be matched as a whole word. The default value is false.
		/// </summary>
		/// <nodoc/>
		public bool MatchWholeWord
		{
			get{return _matchWholeWord;}
			set{_matchWholeWord = value;}
		}
		/// <summary>
		/// Indicates whether the search should perform in a case-sensitive manner or not. The default value is false.
		/// </summary>
		/// <nodoc/>
		public bool MatchCase
		{
			get{return _matchCase;}
			set{_matchCase = value;}
		}
		/// <summary>
		/// Gets or sets the search pattern.
		/// </summary>
		/// <nodoc/>
		public string SearchPattern
		{
			get{return _searchPattern;}
			set{_searchPattern = value;}
		}

		/// <summary>
		/// Gets or sets the replace pattern.
		/// </summary>
		/// <nodoc/>
		public string ReplacePattern
		{
			get{return _replacePattern;}
			set{_replacePattern = value;}
		}

		/// <summary>
		/// Performs search next operation in the document.
		/// </summary>
		/// <nodoc/>
		public void FindNext() 
		{
			// A null or empty pattern makes FindNext do nothing.
			if (!string.IsNullOrEmpty(SearchPattern))
			{
				if (_editor.Mode == EditorMode.Source && _editor.SourceBrowserInstance.HandlesSearch)
				{
					// A false result means nothing more was found, so the completion message is
					// shown.
					if (!_editor.SourceBrowserInstance.FindNext(this))
					{
						OnSearchComplete();
					}

					return;
				}

				if(_positionChanged) 
				{
					SetInitialRangePosition();
				}

				FindNextExecute(); 
				_positionChanged = false;
			}
		}
		/// <summary>
		/// Performs replace operation in the document.
		/// </summary>
		/// <nodoc/>
		public void Replace() 
		{
			if(_editor.Mode == EditorMode.Source && _editor.SourceBrowserInstance.HandlesSearch)
			{
				if(!_editor.SourceBrowserInstance.Replace(this))
				{
					OnSearchComplete();
				}

				return;
			}

			// SetInitialRangePosition leaves the range collapsed, so its text is empty and the
			// first Replace only finds a match; the next call replaces it.
			if (!_initialized) SetInitialRangePosition();

			if(_range != null && !String.IsNullOrEmpty(_range.text))
			{
				_range.text = ReplacePattern;
			}

			FindNextExecute();
			_positionChanged = false;
		}

		/// <summary>
		/// Performs replace all operation in document
		/// </summary>
		/// <nodoc/>
		public void ReplaceAll()
		{
			Cursor oldCursor = null;
			// Only a dialog that is a Form gets the wait cursor; DoEvents lets the cursor change
			// show before the loop blocks the UI thread.
			Form form = _findReplaceDialog != null && _findReplaceDialog is Form ? _findReplaceDialog as Form : null;
			if (form != null)
			{
				oldCursor = form.Cursor;
				form.Cursor = Cursors.WaitCursor;
			}
			Application.DoEvents();

			int count = 0;

			try
			{
				if(_editor.Mode == EditorMode.Source && _editor.SourceBrowserInstance.HandlesSearch)
				{
					// This return still runs the finally block, so the source browser's count is
					// reported too.
					count = _editor.SourceBrowserInstance.ReplaceAll(this);
					return;
				}
				
				if (!_initialized) SetInitialRangePosition();
				if (_range == null) return;

				// Moving by the largest character count pushes the range to the document start
				// (end when searching up), so replacement covers the whole document regardless of
				// the caret.
				_range.move( "character", SearchUp ? int.MaxValue : -int.MaxValue );
				
				// The loop ends at the first position with no further match or at a match
				// IsValidRange rejects.
				while(_range.findText(_searchPattern, int.MaxValue, GetFlags()) && IsValidRange(_range))
				{
					_range.text = _replacePattern;
					// Collapsing past the inserted text keeps the next findText from matching
					// inside the replacement itself.
					_range.collapse(SearchUp?true:false);
					count++;
				}
			}
			finally
			{
				_positionChanged = false;

				if (form != null)
				{
					form.Cursor = oldCursor;
				}
				// A count of zero or more selects the replace-all message; -1 is reserved for the
				// plain search-complete message.
				OnSearchComplete(count);
			}
			
		}

		// notification from find dialogs
		internal void OnCloseDialog()
		{
			_isClosed = true;
            _editor.Focus();
        }

		#region internal methods and properties -------------------------------------------------------------
		internal void Show(bool startWithFindDialog)
		{
			if (_isClosed)
			{
				SetInitialRangePosition();
				SetInitialState();
			}

            // A dialog assigned through CustomDialogs takes priority; otherwise the editor's
            // CustomDialogsInstance is used.
            _findReplaceDialog = _editor.CustomDialogs.FindReplaceDialog ?? _editor.CustomDialogsInstance.FindReplaceDialog;
            if (_findReplaceDialog == null)
            {
	            return;
            }

            if (_isClosed)
				{
					_findReplaceDialog.BindData(this);

					// Hooking FormClosing lets a user close hide the form instead of destroying
					// it, so it can be shown again.
					if (_findReplaceDialog is Form)
					{
						(_findReplaceDialog as Form).FormClosing += FindReplaceSupport_FormClosing;
					}

					_isClosed = false;
				}

			_findReplaceDialog.Show(_editor, startWithFindDialog);
		}
		#endregion

		internal virtual void Dispose()
		{
			FreeResources();
		}

		private void OnEditorSelectionChanged(object sender, System.EventArgs e)
		{
			_positionChanged = true;
		}
		
		private void SetInitialState(object sender, System.EventArgs e)
		{
			FreeResources();
			_positionChanged = true;
			if (_findReplaceDialog != null && _findReplaceDialog is Form) 
			{
				(_findReplaceDialog as Form).Hide();
			}
		}

		private void OnEditorVisibleChanged(object sender, System.EventArgs e)
		{
			if (_findReplaceDialog != null && _findReplaceDialog is Form)
			{
				(_findReplaceDialog as Form).Hide();
			}
		}

		private void FindReplaceSupport_FormClosing(object sender, FormClosingEventArgs args)
		{
			// Only user closes are intercepted; other close reasons let the form close. The
			// handler is unhooked here because Show adds it again after _isClosed is set.
			if (args.CloseReason == CloseReason.UserClosing)
			{ 
				if (sender is Form)
				{
					args.Cancel = true;
					(sender as Form).Hide();
				}

				ComHelper.DeactivateFindReplace(_findReplaceDialog as Control, this);

				OnCloseDialog();

				if (_findReplaceDialog is Form)
				{
					(_findReplaceDialog as Form).FormClosing -= new FormClosingEventHandler(FindReplaceSupport_FormClosing);
				}
			}
		}

		private void FindNextExecute()
		{
			if (_range == null)
			{
				OnSearchComplete();
				return;
			}

			// Collapsing to the end of the last match (start when searching up) makes findText
			// move past it instead of finding it again.
			_range.collapse(SearchUp?true:false);

			if(IsSearchComplete()) 
			{
				OnSearchComplete();
				return;
			}

			if (_range.findText(SearchPattern, int.MaxValue, GetFlags()) && IsValidRange(_range))
			{
				if(!IsSearchComplete()) 
				{
					_range.select();
				    _editor.ClearPopupState();
				}
				else
				{
					OnSearchComplete();
				}
			}
			else if(!_crossDocumentBound) 
			{
				_crossDocumentBound = true;
				_range.move( "character", SearchUp ? int.MaxValue : -int.MaxValue );
				if (_range.findText(SearchPattern, int.MaxValue, GetFlags()))
				{
					if(IsValidRange(_range))
					{
						if(!IsSearchComplete()) 
						{
							_range.select();
						    _editor.ClearPopupState();
						}
						else
						{
							OnSearchComplete();
						}
					}
					else
					{
						OnSearchComplete();
					}
				}
				else
				{
					OnSearchComplete();
				}
			}
			else
			{
				OnSearchComplete();	
			}
		}

		/// <summary>
		/// Puts the range and current pointer back on the start pointer and clears the wrap flag,
		/// so the next search starts a fresh pass.
		/// </summary>
		private void SetInitialState()
		{
			if (_markupServices == null) return;

			_markupServices.MoveRangeToPointers(_startPointer, _startPointer, _range);				
			_currentPointer.MoveToPointer(_startPointer);
			_crossDocumentBound = false;
		}

		/// <summary>
		/// Without markup services this reports done at once. Before wrapping it is always false;
		/// after wrapping, a downward search that started at offset 50 completes when the next
		/// match begins at offset 50 or later.
		/// </summary>
		private bool IsSearchComplete()
		{
			if (_markupServices == null) return true;

			_markupServices.MovePointersToRange(_range, _currentPointer, null);
			
			bool complete = false;
			
			if (_crossDocumentBound)
			{
				if (!SearchUp) 
				{ 
					_currentPointer.IsRightOfOrEqualTo(_startPointer, out complete); 
				}
				else 
				{   
					_currentPointer.IsLeftOfOrEqualTo(_startPointer, out complete); 
				}
			}
			
			return complete;
		}

		private void OnSearchComplete()
		{
			OnSearchComplete(-1);
		}

		/// <summary>
		/// Resets the search pass, reselects the range so the caret returns to the start point,
		/// then shows the message.
		/// </summary>
		private void OnSearchComplete(int count)
		{
			SetInitialState();
			if(_range != null)
			{
				_range.select();
			    _editor.ClearPopupState();
			}

			var msg = count >= 0 ? string.Format(CultureInfo.CurrentCulture, LocalizedStrings.ReplaceAllCompleteMessage, count) : LocalizedStrings.SearchCompleteMessage;
			_editor.ShowMessageBox(msg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// Takes the first segment of the selection; if it holds text, the trimmed text up to the
		/// first carriage return becomes the pattern, so "foo\r\nbar " gives "foo". The range is
		/// then collapsed to its start and recorded as the start pointer. Any exception leaves the
		/// earlier state.
		/// </summary>
		private void SetInitialRangePosition()
		{
			if (!_initialized) Init();
			if (_markupServices == null) return;
			
			try
			{
				IHTMLSelectionObject selection = _htmlDocument.selection as IHTMLSelectionObject;
				
				object selectionRange = selection.CreateRange();

				if(selectionRange is ISegmentList)
				{
					_markupServices.CreateMarkupPointer(out _startPointer);

					IMarkupPointer endPointer;
					_markupServices.CreateMarkupPointer(out endPointer);

					ISegmentListIterator iterator;
					(selectionRange as ISegmentList).CreateIterator(out iterator);
				
					iterator.First();
					ISegment currentSegment;
					iterator.Current(out currentSegment);
					currentSegment.GetPointers(_startPointer, endPointer);

					_markupServices.MoveRangeToPointers(_startPointer, endPointer, _range);

					if (!String.IsNullOrEmpty(_range.text))
					{
						string searchPattern = _range.text.Trim();
						int cr = searchPattern.IndexOf("\r");
						
						if (cr >= 0) 
						{
							searchPattern = searchPattern.Substring(0, cr);
						}
						
						_searchPattern = searchPattern;
					}

					ComHelper.ReleaseComObject(endPointer);
					ComHelper.ReleaseComObject(iterator);
					ComHelper.ReleaseComObject(currentSegment);
				}

				ComHelper.ReleaseComObject(selectionRange);
				ComHelper.ReleaseComObject(selection);
				
				_range.collapse(true);

				_markupServices.MovePointersToRange(_range, _startPointer, null);

				_positionChanged = false;
			}
			catch
			{
				// do nothing
			}
		}

		/// <summary>
		/// Picks the document for the current mode. A source browser with no document still counts
		/// as initialized but leaves markup services null, so the searches that follow only report
		/// completion.
		/// </summary>
		private void Init()
		{
			FreeResources();

			IHTMLBodyElement body;
			if(_editor.Mode == EditorMode.Html) 
			{
				_htmlDocument = _editor.DesignBrowser.Document;
			}
			else if(_editor.Mode == EditorMode.Source) 
			{
				C1WebBrowserBase browser = _editor.SourceBrowserInstance.Browser;
				_htmlDocument = browser != null ? browser.Document : null;
				
				if (_htmlDocument == null)
				{
					_initialized = true;
					return;
				}
			}
			else
			{
				_htmlDocument = _editor.PreviewBrowserInstance.Document;
			}
			_markupServices = _htmlDocument as IMarkupServices;
			_markupServices.CreateMarkupPointer(out _startPointer);
			_markupServices.CreateMarkupPointer(out _currentPointer);
			body = _htmlDocument.body as IHTMLBodyElement;
			_range = body.createTextRange();
			ComHelper.ReleaseComObject(body);
			_initialized = true;
		}

		/// <summary>
		/// With comments disabled and a comment container present, walks the match's ancestors up
		/// to body and rejects it if any ancestor is a comment or marker. Any exception also
		/// rejects the match.
		/// </summary>
		private bool IsValidRange(IHTMLTxtRange range)
		{
			try
			{
				if(!_editor.EnableComments && _editor.ElementMonitorInstance.HasCommentContainer)
				{
					IHTMLElement elem = range.parentElement();
					IHTMLElement parentElement = null;
					bool isValid = false;
					while(elem != null && elem.tagName.ToLower() != "body")
					{
						isValid = HtmlCommentDesigner.IsMarkerOrComment(elem);
						if(!isValid)
						{
							parentElement = elem.parentElement;
						    ComHelper.ReleaseComObject(elem);
						}		
						if (isValid)
						{
							ComHelper.ReleaseComObject(elem);
							break;
						}

						elem = parentElement;
					}

					return !isValid;
				}
			}
			catch
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Adds bit values: 1 for upward, 2 for whole word, 4 for match case; upward with match
		/// case gives 5.
		/// </summary>
		private int GetFlags()
		{
			int flags = 0;
			
			if(_searchUp) flags += 1;
			if(_matchWholeWord) flags += 2;
			if(_matchCase) flags += 4;

			return flags;
		}

		/// <summary>
		/// Clearing _initialized makes the next search call Init and acquire fresh COM objects.
		/// </summary>
		private void FreeResources()
		{
			_initialized = false;
			_htmlDocument = null;
			_markupServices = null;

			if (_range != null) 
			{
				ComHelper.ReleaseComObject(_range); 
				_range = null;
			}
			
			if (_startPointer != null) 
			{
				ComHelper.ReleaseComObject(_startPointer); 
				_startPointer = null;
			}

			if (_currentPointer != null) 
			{
				ComHelper.ReleaseComObject(_currentPointer); 
				_currentPointer = null;
			}
	    }
	}
	#endregion
}
