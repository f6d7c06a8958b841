using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Captures the caret as a character offset from the start of the body and restores it from
	/// that offset, so the position survives changes to the markup.
	/// </summary>
	internal sealed class CaretInfo : System.IDisposable
	{
		#region constants
		/// <summary>
		/// Scopes inside which no display pointer is created; the caret cannot sit directly inside
		/// table structure outside a cell.
		/// </summary>
		static List<string> _disallowedScopes = new List<string>(new string[] { "table", "tbody", "tfoot", "thead", "tr" });
		#endregion

		#region fields
		IHTMLCaret _caret;
		IHTMLDocument2 _document;
		IDisplayServices _ds;
		IMarkupServices _ms;
		int _offset;
		int _direction;
		int _hr;
		#endregion

		#region  methods
		/// <summary>
		/// Measures the current caret offset; the temporary instance is not disposed here.
		/// </summary>
		public static int GetPosition( IHTMLDocument2 document )
		{
			return new CaretInfo( document, true )._offset;
		}

		/// <summary>
		/// The constructor skips measuring because the offset is overwritten right after.
		/// </summary>
		public static void SetPosition( IHTMLDocument2 document, int offset )
		{
			CaretInfo info = new CaretInfo( document, false );
			info._offset = offset;
			info.RestoreCaret();
		}

		#region internal
		void CalculateCaretPosition()
		{
			// get offset from body start to caret position using text range as simplest way to measure text length
			IMarkupPointer startPt;
			_hr = _ms.CreateMarkupPointer( out startPt );

			IMarkupPointer endPt;
			_hr = _ms.CreateMarkupPointer( out endPt );

			_caret.MoveMarkupPointerToCaret( startPt );

			IHTMLTxtRange range = ( _document.body as IHTMLBodyElement ).createTextRange();
			range.moveToElementText( _document.body );
			_ms.MovePointersToRange( range, endPt, null );
			_ms.MoveRangeToPointers( endPt, startPt, range );
			// The range collapses to its end, which is the caret position, so the measured point
			// is the caret itself.
			range.collapse( false );
			// Moving by -int.MaxValue walks back to the body start; move returns a negative count,
			// so negating it gives the offset, e.g. -12 becomes 12.
			_offset = -range.move( "character", -int.MaxValue );

			//
			Common.ReleaseComObject( startPt );
			Common.ReleaseComObject( endPt );
			Common.ReleaseComObject( range );
		}

		IDisplayPointer GetDisplayPointer( IMarkupPointer pointer )
		{
			IHTMLElement element;
			pointer.CurrentScope( out element );

			if ( element == null )
			{
				return null;
			}

			// The tag name is lowered before the lookup because the list holds lower-case names
			// only.
			bool nullControl = !_disallowedScopes.Contains( element.tagName.ToLowerInvariant() );
			Common.ReleaseComObject( element );
			if ( !nullControl )
			{
				return null;
			}

			IDisplayPointer displayPointer;
			_ds.CreateDisplayPointer( out displayPointer );
			// MoveToMarkupPointer can throw for positions with no layout; the pointer is released
			// and null returned so callers treat it as unplaceable.
			try
			{
				displayPointer.MoveToMarkupPointer( pointer, null );
			}
			catch
			{
				Common.ReleaseComObject( displayPointer );
				return null;
			}

			return displayPointer;
		}

		bool MoveCaret( IMarkupPointer pointer, int direction )
		{
			IDisplayPointer displayPointer = GetDisplayPointer( pointer );
			if ( displayPointer != null )
			{
				_caret.MoveCaretToPointerEx( displayPointer, true, true, direction );
				//
				Common.ReleaseComObject( displayPointer );
				return true;
			}
			return false;
		}
		#endregion

		#region ctor, dtor
		public CaretInfo( IHTMLDocument2 document ) : this( document, true )
		{
		}

		/// <summary>
		/// When forRestore is true the current caret offset is measured immediately; false leaves
		/// the offset at zero for the caller to set.
		/// </summary>
		public CaretInfo( IHTMLDocument2 document, bool forRestore )
		{
			_document = document;
			_ds = (IDisplayServices)_document;
			_ms = (IMarkupServices)_document;
			_ds.GetCaret( out _caret );
			_caret.GetCaretDirection( out _direction );
			//
			if ( forRestore )
			{
				CalculateCaretPosition();
			}
		}

		public void RestoreCaret()
		{
			try
			{
				IMarkupPointer caretPointer;
				_hr = _ms.CreateMarkupPointer( out caretPointer );

				// place caret to character by offset from body start
				// therefore works only with collapsed text range
				IHTMLTxtRange range = Common.CreateHTMLRange( _document );
				// The range from CreateHTMLRange is moved by zero characters and its end by the
				// offset, so the end lands offset characters into the text.
				range.move( "character", 0 );
				range.moveEnd( "character", _offset );
				_ms.MovePointersToRange( range, null, caretPointer );
				Common.ReleaseComObject( range );
				//
				bool moved = IsBodyScope( caretPointer );
				// in some cases caret cannot be placed at some position
				// but this position is incorrect for caret if it is hidden
				// so we should move caret left 
				if ( moved )
				{
					int baseline = GetLineBaseline( caretPointer );
					//
					if ( baseline > 0 )
					{
						IMarkupPointer leftmostPointer = null;
						_hr = _ms.CreateMarkupPointer( out leftmostPointer );							
						_hr = leftmostPointer.MoveToPointer( caretPointer );
						// try to fix incorrect place
						// it is better move caret left
						string charPushed = null;
						int pushedLen = -1;
						MARKUP_CONTEXT_TYPE context;
						IHTMLElement elementEntered = null;
						leftmostPointer.Left( true, out context, out elementEntered, ref pushedLen, out charPushed );
						int newBaseline = GetLineBaseline( leftmostPointer );
						// sometimes moving left doesn't help and gives this position again
						// so move caret right then
						if ( newBaseline != baseline )
						{
							_hr = leftmostPointer.MoveToPointer( caretPointer );
							pushedLen = -1;
							leftmostPointer.Right( true, out context, out elementEntered, ref pushedLen, out charPushed );
							newBaseline = GetLineBaseline( leftmostPointer );
						}
						//
						if ( newBaseline == baseline )
						{
							_hr = caretPointer.MoveToPointer( leftmostPointer );
							moved = IsBodyScope( caretPointer );
						}
					}
				}

				// if can't place caret there, try to correct it                
				moved = !moved && MoveCaret( caretPointer, _direction );

				Common.ReleaseComObject( caretPointer );

				// if we placed caret somewhere then make it visible
				if ( moved )
				{
					bool isVisible = false;
					_caret.IsVisible( out isVisible );
					if ( !isVisible )
					{
						_caret.Show( true );
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// correct caret position if we are outside the body element
		/// </summary>
		public void CorrectCaret()
		{
			try
			{
				// get caret position
				IMarkupPointer pointer;
				_hr = _ms.CreateMarkupPointer( out pointer );
				_caret.MoveMarkupPointerToCaret( pointer );
				IHTMLElement element;
				_hr = pointer.CurrentScope( out element );
				
				// if it is body scope then move caret forward outside the body (it can be before body)
				string charPushed= null;
				int pushedLen = -1;
				MARKUP_CONTEXT_TYPE context;
				IHTMLElement elementEntered = null;
				
				pointer.Left( true, out context, out elementEntered, ref pushedLen, out charPushed );			
				
				// Stepping left entered a body or table cell scope, meaning the caret sat before
				// the content, so it is moved backward into it.
				if ( (element is IHTMLBodyElement || element is IHTMLTableCell) && context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_EnterScope )
				{
					MoveCaret( pointer, (int)HTML.CARET_DIRECTION.CARET_DIRECTION_BACKWARD );
				}
				else
				{
					// sometimes it is not table then
					if ( context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_NoScope &&
						elementEntered != null &&
						string.Compare( elementEntered.tagName, "hr", true ) == 0 )
					{
						Common.ReleaseComObject( elementEntered );

						pointer.Left( true, out context, out elementEntered, ref pushedLen, out charPushed );			
						if ( context == MARKUP_CONTEXT_TYPE.CONTEXT_TYPE_EnterScope )
						{
							MoveCaret( pointer, (int)HTML.CARET_DIRECTION.CARET_DIRECTION_BACKWARD );

						}
					}
				}

				if ( elementEntered != null )
				{
					Common.ReleaseComObject( elementEntered );
				}

				Common.ReleaseComObject( pointer );
				Common.ReleaseComObject( element );
			}
			catch
			{
			}
		}
		#region helpers
		bool IsBodyScope( IMarkupPointer pointer )
		{
			IHTMLElement scope;
			_hr = pointer.CurrentScope( out scope );
			bool rc = scope != null && (scope as IHTMLBodyElement) != null;
			if ( scope != null )
			{
				Common.ReleaseComObject( scope );
			}
			return rc;
		}

		int GetLineBaseline( IMarkupPointer pointer )
		{
			int rc = -1;
			IDisplayPointer displayPointer = GetDisplayPointer( pointer );
			if ( displayPointer != null )
			{
				ILineInfo lineInfo;
				displayPointer.GetLineInfo( out lineInfo );
				if ( lineInfo != null )
				{
					rc = lineInfo.baseLine;
					//
					Common.ReleaseComObject( lineInfo );
				}				
				//
				Common.ReleaseComObject( displayPointer );
			}
			return rc;
		}
		#endregion
		public void Dispose()
		{
			Common.ReleaseComObject( _caret );
			_caret = null;
			_document = null;
			_ds = null;
			_ms = null;
		}
		#endregion

		/// <summary>
		/// Shifts the stored offset, positive or negative, before RestoreCaret applies it.
		/// </summary>
		public void MoveOffset( int count )
		{
			_offset += count;
		}
		#endregion
	}
}
