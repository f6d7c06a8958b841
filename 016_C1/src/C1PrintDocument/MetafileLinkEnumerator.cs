/*
 * Replays a metafile record by record to give hyperlinks and anchors their positions in a
 * caller-supplied target rectangle, or to create them from tag strings found in comment records.
 * EnumerateHyperlinks derives scale factors and offsets from the target rectangle, the graphics
 * page unit and the metafile's stored resolution, then enumerates the records with one of two
 * callbacks. In the bounds-computing callback, comment records open a hyperlink or anchor that is
 * matched by position in the supplied collections, and the drawing records that follow supply its
 * rectangles. The fields carry state between EnumerateHyperlinks and the callbacks, so only one
 * enumeration may run at a time.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument
{
	#region ** MetafileLinkEnumerator

	// helper class that reads hyperlink and anchor info from a metafile
	internal class MetafileLinkEnumerator
	{
		// ** fields
		// hyperlinks
		private C1Hyperlinks _hyperlinks = null;
		// anchors
		private C1Anchors _anchors = null;
		/// <summary>
		/// Set for the duration of an enumeration; a nested call returns at once without touching
		/// any collection.
		/// </summary>
		private bool _isPlaying = false;
		private Metafile _hostMetafile = null;
		// hyperlinks
		private HyperlinkMode _linkMode = HyperlinkMode.None;
		/// <summary>
		/// Hyperlink currently receiving rectangles; _linkMode says how long it stays open: Single
		/// until the next text-out record, Range until an end comment.
		/// </summary>
		private C1EmfHyperlink _processingState = null;
		/// <summary>
		/// True when the opening comment carried its own rectangle, so later drawing records add no
		/// rectangles to the open link.
		/// </summary>
		private bool _processingSingleRect = false;
		/// <summary>
		/// Passed by reference to the helper that picks the matching hyperlink, so position carries
		/// across comments; reset only when resetIdsCounter is true.
		/// </summary>
		private int _linkTagLevel = 0;
		// anchors
		private C1EmfAnchor _anchor = null;
		/// <summary>
		/// Same role as _linkTagLevel, for anchors.
		/// </summary>
		private int _anchorTagLevel = 0;
		// reverse calculation helpers
		private RectangleF _hostBounds = RectangleF.Empty;
		/// <summary>
		/// Scale and offset mapping metafile record coordinates into the caller's coordinates;
		/// recomputed on every call.
		/// </summary>
		private float _xscale = 1f;
		private float _yscale = 1f;
		private float _translateX = 0f;
		private float _translateY = 0f;

		// enumerates the records of the given metafile on the specified graphics object,
		// finds "!1Link!1", "!1EndLink!1" and "!1Anchor!1" comments and collects 
		// hyperlinks/anchors rectangle information.
		//
		// it is expected that this information was stored in metafile on previous
		// user report layout process
		public void EnumerateHyperlinks ( Graphics g, Metafile mf, RectangleF rect, bool resetIdsCounter,
			C1Hyperlinks hyperlinks, C1Anchors anchors )
		{
			if ( _isPlaying )
			{
				return;
			}
			_isPlaying = true;
			try
			{
				// calc scaling factor
				Graphics gg;
				Bitmap bitmap = null;
				// Without a caller graphics, a 1x1 bitmap supplies one for page unit, DPI and
				// enumeration; both are disposed in the inner finally.
				if ( g == null )
				{
					bitmap = new Bitmap( 1, 1 );
					gg = Graphics.FromImage( bitmap );
				}
				else
				{
					gg = g;
				}
				// Restarts matching from the first hyperlink and anchor in the collections.
				if ( resetIdsCounter )
				{
					_linkTagLevel = 0;
					_anchorTagLevel = 0;
				}
				
				// calculate scaling factors based on document object model info
				BeldaTorMetafileType docMetafileType;
				PointF docMetafilePaperDpi;
				PointF docMetafileResolutionDpi;
				SizeF docMetafilePageSizeInch;
				SizeF docMetafilFrameSizeInch;
				GraphicsUtil.GetBeldaTorMetafileInfo ( mf, out docMetafileType,
					out docMetafilePaperDpi, out docMetafileResolutionDpi,
					out docMetafilePageSizeInch, out docMetafilFrameSizeInch );
				// Target size and location are converted from the graphics page unit to pixels at
				// the metafile's stored resolution.
				SizeF newRectClientSize = GraphicsUtil.ConvertGraphicsUnits ( gg.PageUnit, GraphicsUnit.Pixel, rect.Size,
					docMetafileResolutionDpi.X, docMetafileResolutionDpi.Y );
				PointF newRectUpperLeftPoint = GraphicsUtil.ConvertGraphicsUnits( gg.PageUnit, GraphicsUnit.Pixel, rect.Location,
					docMetafileResolutionDpi.X, docMetafileResolutionDpi.Y );
				// transform metafile to wanted position/size factors
				_xscale = newRectClientSize.Width / mf.Width;
				_yscale = newRectClientSize.Height / mf.Height;
				// apply to the factors to metafile scale and translation
				switch ( gg.PageUnit )
				{
					// The base scale is target pixels per metafile unit, e.g. 100 over a 200-wide
					// metafile gives 0.5; each case then converts it back into the page unit.
					case GraphicsUnit.Display:
					case GraphicsUnit.Pixel:
						_xscale *= (gg.DpiX / docMetafileResolutionDpi.X);
						_yscale *= (gg.DpiY / docMetafileResolutionDpi.Y);
						break;
					// Document units are 1/300 inch, hence 300 over the resolution; Inch,
					// Millimeter and Point use 1, 25.4 and 72. Units with no case, such as World,
					// keep the unconverted scale.
					case GraphicsUnit.Document:
						_xscale *= ( 300 / docMetafileResolutionDpi.X );
						_yscale *= ( 300 / docMetafileResolutionDpi.Y );
						break;
					case GraphicsUnit.Inch:
						_xscale *= ( 1 / docMetafileResolutionDpi.X );
						_yscale *= ( 1 / docMetafileResolutionDpi.Y );
						break;
					case GraphicsUnit.Millimeter:
						_xscale *= ( 25.4f / docMetafileResolutionDpi.X );
						_yscale *= ( 25.4f / docMetafileResolutionDpi.Y );
						break;
					case GraphicsUnit.Point:
						_xscale *= ( 72.0f / docMetafileResolutionDpi.X );
						_yscale *= ( 72.0f / docMetafileResolutionDpi.Y );
						break;
				}
				// The offset is added after scaling, in the caller's page units.
				_translateX = rect.X;
				_translateY = rect.Y;

				// set links/anchors collections
				_hyperlinks = hyperlinks;
				_anchors = anchors;

				_hostMetafile = mf;
				try
				{
					// With resetIdsCounter, existing objects get bounds; otherwise new objects are
					// created from comment tags with no bounds.
					if ( resetIdsCounter )
					{
						gg.EnumerateMetafile( mf, PointF.Empty, new Graphics.EnumerateMetafileProc( MetafilePlayRecordCollectLinksAndAnchorsCallback ) );
					}
					else
					{
						gg.EnumerateMetafile( mf, PointF.Empty, new Graphics.EnumerateMetafileProc( MetafilePlayRecordCollectLinksAndAnchorsCallbackWithoutRectCorrection ) );
					}
				}
				finally
				{
					// Disposes only the graphics and bitmap created in this method.
					if ( g == null )
					{
						gg.Dispose();
						bitmap.Dispose();
					}
				}
			}
			finally
			{
				// Cleared even when enumeration throws, so later calls are not blocked.
				_isPlaying = false;
			}
		}

		// fills given hyperlinks and anchors collection with objects calculating their coordinates to match 
		// current metafile bounds
		private bool MetafilePlayRecordCollectLinksAndAnchorsCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)	
		{
			// Comment records open or close links and anchors; every other record may only supply
			// bounds to what is already open.
			if ((recordType == EmfPlusRecordType.EmfGdiComment) || (recordType == EmfPlusRecordType.Comment))
			{
				CommentRecordTypeEnum commentType;
				string dataStr;
				Rectangle dataRect;
				if ( EmfHyperlinksAndAnchorsHelper.ParseCommentRecord( data, dataSize, recordType, out commentType, out dataStr, out dataRect ) )
				{
					switch (commentType)
					{
						case CommentRecordTypeEnum.TalleRenLink:
							// A link comment with a rectangle gets that one rectangle; without
							// one, Single mode collects drawing rectangles until the next text-out
							// record.
							_processingSingleRect = (dataRect != Rectangle.Empty);
							_processingState = CreateHyperlink();
							if ( _processingState != null )
							{
								if ( _processingSingleRect )
								{
									_processingState.AddRect( CalcRectFromCoordinatesToControlCoordinates( dataRect ) );
								}
								else
								{
									_linkMode = HyperlinkMode.Single;
								}
							}
							break;
						case CommentRecordTypeEnum.TalleRenAnchor:
							// An anchor with a rectangle is placed now and released; otherwise it
							// waits for the next record with bounds.
							_anchor = CreateAnchor();
							if ( _anchor != null )
							{
								if ( dataRect != Rectangle.Empty )
								{
									_anchor.Bounds = CalcRectFromCoordinatesToControlCoordinates( dataRect );
									_anchor = null;
								}
							}
							break;
						// A range link stays open across any number of records until the matching
						// end comment.
						case CommentRecordTypeEnum.BeldaTorLinkBegin:
							_processingSingleRect = (dataRect != Rectangle.Empty);
							_processingState = CreateHyperlink();
							if ( _processingState != null )
							{
								if ( _processingSingleRect )
								{
									_processingState.AddRect( CalcRectFromCoordinatesToControlCoordinates( dataRect ) );
								}
								_linkMode = HyperlinkMode.Range;
							}
							break;
						// Closes a range link; later drawing records are ignored until another
						// link or anchor opens.
						case CommentRecordTypeEnum.BeldaTorLinkEnd:
							_linkMode = HyperlinkMode.None;
							_processingSingleRect = false;
							_processingState = null;
							break;
					}
				}
			}
			else if ( recordType == EmfPlusRecordType.EmfExtTextOutW )
			{ 
				// Text-out records are looked at while a link is open or while a pending anchor
				// still waits for its bounds.
				if ( ( _linkMode != HyperlinkMode.None ) || ( _anchor != null ) )
				{
					unsafe
					{
						// Text-out records are read as EmfRecordData to get their destination
						// rectangle.
						Win32.EmfRecordData* recordData = (Win32.EmfRecordData*)data.ToPointer();
						if ( ( _linkMode != HyperlinkMode.None ) && !_processingSingleRect ) 
						{
							_processingState.AddRect( CalcRectFromCoordinatesToControlCoordinates( recordData->destRect ) );
						}
						// Single mode closes after the first text-out record, whether or not the
						// link had its own rectangle.
						if ( _linkMode == HyperlinkMode.Single )
						{
							_linkMode = HyperlinkMode.None;
							_processingSingleRect = false;
							_processingState = null;
						}
						if ( _anchor != null ) 
						{
							_anchor.Bounds = CalcRectFromCoordinatesToControlCoordinates( recordData->destRect );
							_anchor = null;
						}
					}
				}
			}
			else
			{
				// Other drawing records contribute only if the helper can extract their bounds;
				// when it cannot, the open link and pending anchor are left unchanged.
				if (
					( ((_linkMode != HyperlinkMode.None) && !_processingSingleRect) ||
					(_anchor != null) )
				)
				{
					// try extract bounds of element currently played
					Rectangle bounds = Rectangle.Empty;
					bool ok = EmfHyperlinksAndAnchorsHelper.GetEmfRecordRect( recordType, data, ref bounds );
					if ( ok )
					{
						if ( (_linkMode != HyperlinkMode.None) && !_processingSingleRect )
						{
							_processingState.AddRect( CalcRectFromCoordinatesToControlCoordinates( bounds ) );
						}
						if ( _anchor != null )
						{
							_anchor.Bounds = CalcRectFromCoordinatesToControlCoordinates( bounds );
							_anchor = null;
						}
					}
				}
			}
			return true;
		}

		// creates hyperlinks and anchors from the comment data without calculating their rectangles
		private bool MetafilePlayRecordCollectLinksAndAnchorsCallbackWithoutRectCorrection(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData)	
		{
			// Only comment records matter here; end comments and drawing records are ignored, and
			// each link or anchor comment adds one new object built from its tag string.
			if ((recordType == EmfPlusRecordType.EmfGdiComment) || (recordType == EmfPlusRecordType.Comment))
			{
				CommentRecordTypeEnum commentType;
				string dataStr;
				Rectangle dataRect;
				if ( EmfHyperlinksAndAnchorsHelper.ParseCommentRecord( data, dataSize, recordType, out commentType, out dataStr, out dataRect ) )
				{
					switch (commentType)
					{
						case CommentRecordTypeEnum.TalleRenLink:
							_hyperlinks.Add( EmfHyperlinksAndAnchorsHelper.CreateEmfHyperlinkFromLinkTag( dataStr ) );
							break;
						case CommentRecordTypeEnum.TalleRenAnchor:
							_anchors.Add( EmfHyperlinksAndAnchorsHelper.CreateEmfAnchorFromTag( dataStr ) );
							break;
						case CommentRecordTypeEnum.BeldaTorLinkBegin:
							_hyperlinks.Add( EmfHyperlinksAndAnchorsHelper.CreateEmfHyperlinkFromBeginTag( dataStr ) );
							break;
					}
				}
			}
			return true;
		}

		#region ** object model stuff

		/// <summary>
		/// Returns null when no hyperlink matches; callers then leave _linkMode unchanged, so no
		/// rectangles are recorded for that comment.
		/// </summary>
		private C1EmfHyperlink CreateHyperlink()
		{
			// finds the hyperlink that corresponds to the current link comment
			C1EmfHyperlink res = EmfHyperlinksAndAnchorsHelper.FindNthHyperlink( _hyperlinks, ref _linkTagLevel );
			if ( res != null )
				res.AttachMetafile();
			return res;
		}

		private C1EmfAnchor CreateAnchor()
		{
			// finds the anchor that corresponds to the current anchor comment
			C1EmfAnchor res = EmfHyperlinksAndAnchorsHelper.FindNthAnchor( _anchors, ref _anchorTagLevel );
			if ( res != null )
				res.AttachMetafile();
			return res;
		}
		#endregion

		#region ** reverse calculation (returns control's coordinates that correspond to coordinates in metafile)

		/// <summary>
		/// Scales then offsets, truncating each product to int; e.g. left 40, right 140, scale 0.5,
		/// translateX 10.7 gives X 20 + 10 = 30 and Width 50.
		/// </summary>
		private Rectangle CalcRectFromCoordinatesToControlCoordinates( Win32.EmfRectL rect )
		{
			// transform the rect using given scales and offsets
			Rectangle result = Rectangle.Empty;
			
			result.X = (int)( rect.left * _xscale );
			result.Y = (int)( rect.top  * _yscale );

			result.Width  = (int)( (rect.right - rect.left) * _xscale  );
			result.Height = (int)( (rect.bottom - rect.top) * _yscale   );

			result.Offset( (int)_translateX, (int)_translateY );
			return result;
		}

		/// <summary>
		/// Same transform for a Rectangle, whose width is taken directly rather than as right minus
		/// left.
		/// </summary>
		private Rectangle CalcRectFromCoordinatesToControlCoordinates( Rectangle rect )
		{
			// transform the rect using given scales and offsets
			Rectangle result = Rectangle.Empty;

			result.X = (int)( rect.X * _xscale );
			result.Y = (int)( rect.Y * _yscale );

			result.Width = (int)(rect.Width * _xscale);
			result.Height = (int)(rect.Height * _yscale);
			result.Offset( (int)_translateX, (int)_translateY );
			return result;
		}
		#endregion
	}
	#endregion
}
