/*
 * Holds one axis of a 3D chart. It works out the axis range and the spacing of its labels and
 * ticks from the first chart group's data, then draws the axis edges, ticks, value labels, grid
 * lines and title onto the cube that the view projects. Attach binds the axis to its chart, view
 * and area, fills the edge table for the axis type and subscribes to data changes; most setters
 * then call NotifyChanges, which reruns RecalculateRange and invalidates the area. DrawAxis runs a
 * front pass and a back pass; the back pass hands each side edge to drawEdge, which builds a local
 * frame and continues through drawAnnotations, drawLabel, drawTick and drawGridLines. The fields
 * min, max, _delta, _delta2 and annoDecimals are written by RecalculateRange and read while
 * drawing and measuring.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using C1.Win.DorviRoBase;
using C1.Win.DorviRoBase;
using C1.Util.Localization;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Represents an axis of a 3D chart.
	/// </summary>
	public class Chart3DAxis : INotifyChanges
	{
		#region Fields

		/// <summary>
		/// Created in Attach when absent; an existing instance is pointed back at this axis
		/// instead.
		/// </summary>
		private Chart3DGridLines majorGrid;
		/// <summary>
		/// Spacing between major labels. RecalculateRange writes it while autoMajor is set, and
		/// UnitMajor writes it otherwise; drawAnnotations replaces a value that is not positive
		/// with max - min.
		/// </summary>
		private double _delta;
		/// <summary>
		/// Spacing between minor ticks. It is half of _delta while autoMinor is set, and minor
		/// ticks are drawn only while it is positive.
		/// </summary>
		private double _delta2;
		/// <summary>
		/// Backs both AnnoRotated and Vertical. When set, labels are turned a quarter turn and
		/// measurement uses label width where it would otherwise use height.
		/// </summary>
		private bool annoRotated;
		/// <summary>
		/// Owning chart. Its ChartGroups supply the data for range calculation and the DataChanged
		/// event.
		/// </summary>
		private VeldeRix __3d;
		private Chart3DView _view;
		private Chart3DArea _area;
		private AxisTypeEnum axisType;
		/// <summary>
		/// Distance between a tick and its label text. Attach sets it to 1.2 × tickSize, which is
		/// 0.06 with the default tick size of 0.05.
		/// </summary>
		private float annoGap;
		/// <summary>
		/// Request grid lines across the X, Y and Z directions. The setter for an axis's own
		/// direction ignores the request.
		/// </summary>
		private bool gridX;
		private bool gridY;
		private bool gridZ;
		private Chart3DLineStyle gridStyle;
		/// <summary>
		/// Offset into edgeVertices of the side edge being drawn. DrawAxis sets it just before each
		/// drawEdge call, and drawGridLines reads the first vertex of that edge.
		/// </summary>
		private int currentEdge;
		/// <summary>
		/// Chooses which of the two side edges carry ticks, labels and title; see isAnnotatedEdge
		/// and DrawAxis.
		/// </summary>
		private AnnoPositionEnum annoPosition;
		/// <summary>
		/// While an auto flag is set, RecalculateRange derives the matching value. Setting the
		/// value through its property clears the flag.
		/// </summary>
		private bool autoMax = true;
		private bool autoMin = true;
		private bool autoMajor = true;
		private bool autoMinor = true;
		/// <summary>
		/// Starting range of -1..1, kept until RecalculateRange first runs with data.
		/// </summary>
		private double max = 1.0;
		private double min = -1.0;
		/// <summary>
		/// Exponent of the current range as returned by ChartDrawing.getExponent. Its negation is
		/// the power of ten to which min and max are rounded.
		/// </summary>
		private int rangeExponent = 1;
		/// <summary>
		/// Number of decimals for label values, kept between 0 and 14. drawLabel rounds each value
		/// to annoDecimals + 1 places before formatting it.
		/// </summary>
		private int annoDecimals = 1;
		private string title = "";
		/// <summary>
		/// Holds the annotation format and format string, and turns axis values into label text.
		/// </summary>
		private baseChartAnnotation annotation = new baseChartAnnotation();
		private float tickSize = 0.05f;
		private bool visible = true;
		/// <summary>
		/// Four edges stored as consecutive pairs of vertex indices into the view's vertex arrays.
		/// Attach fills it according to the axis type, and DrawAxis reads it two entries at a time.
		/// </summary>
		private int[] edgeVertices = new int[8];
		/// <summary>
		/// Offsets into edgeVertices of the edges that touch neither the front vertex nor the back
		/// vertex. The back pass fills it and has room for two entries.
		/// </summary>
		private int[] sideEdges = new int[2];
		/// <summary>
		/// Only element 0 is used. It holds the offset of the edge that touches the back vertex,
		/// and grid lines take one coordinate of their far end from that edge.
		/// </summary>
		private int[] backEdge = new int[2];
		/// <summary>
		/// User value labels, drawn when annoMethod is ValueLabels.
		/// </summary>
		private Chart3DAxisLabelsCollection labels = new Chart3DAxisLabelsCollection();
		private AnnotationMethodEnum annoMethod = AnnotationMethodEnum.Values;
		/// <summary>
		/// Recomputed for each side edge in DrawAxis. When it is false, drawTick draws nothing and
		/// drawLabel draws only grid lines, and drawEdge skips the title.
		/// </summary>
		private bool showAnnotation = true;

		#endregion

		#region Initialization

		/// <summary>
		/// Leaves the axis unattached. Until Attach runs, NotifyChanges does nothing because _area
		/// is null, and RecalculateRange returns early because __3d is null.
		/// </summary>
		internal Chart3DAxis()
		{
		}
		/// <summary>
		/// The references must be stored first, because RecalculateRange below reads __3d and
		/// _view. Each call adds another DataChanged handler.
		/// </summary>
		internal void Attach( VeldeRix chart, Chart3DArea area )
		{
			__3d = chart;
			_view = area.View;
			_area = area;
			// When axisType matches no case, the edge table keeps its earlier contents, which are
			// all zeros on a fresh axis.
			switch( axisType )
			{
			case AxisTypeEnum.AxisX:
				// Each pair of entries is one edge the axis runs along. The ordering differs per
				// axis type and is consumed pairwise by DrawAxis.
				edgeVertices [ 0 ] = 0; edgeVertices [ 1 ] = 7; edgeVertices [ 2 ] = 3; edgeVertices [ 3 ] = 4; edgeVertices [ 4 ] = 2; edgeVertices [ 5 ] = 5; edgeVertices [ 6 ] = 1; edgeVertices [ 7 ] = 6; break;
			case AxisTypeEnum.AxisY:
				edgeVertices [ 0 ] = 0; edgeVertices [ 1 ] = 3; edgeVertices [ 2 ] = 1; edgeVertices [ 3 ] = 2; edgeVertices [ 4 ] = 5; edgeVertices [ 5 ] = 6; edgeVertices [ 6 ] = 4; edgeVertices [ 7 ] = 7; break;
			case AxisTypeEnum.AxisZ:
				edgeVertices [ 0 ] = 0; edgeVertices [ 1 ] = 1; edgeVertices [ 2 ] = 2; edgeVertices [ 3 ] = 3; edgeVertices [ 4 ] = 4; edgeVertices [ 5 ] = 5; edgeVertices [ 6 ] = 6; edgeVertices [ 7 ] = 7; break;
			}
			// Any change to chart group data reaches OnDataChanged, which recalculates the range
			// and repaints the area.
			__3d.ChartGroups.DataChanged += OnDataChanged;
			// A style that already exists, for example one set before attaching, is kept and
			// re-owned. Otherwise a new default style is created.
			if( gridStyle == null )
			{
				gridStyle = new Chart3DLineStyle( );
			}
			else
			{
				gridStyle.SetOwner( this ); 
			}
			// The same keep-or-create pattern as the grid style, so labels added before attaching
			// survive.
			if( labels == null )
			{
				labels = new Chart3DAxisLabelsCollection( this ); 
			}
			else
			{
				labels.Owner = this;
			}
			// annoGap is derived from tickSize here. It is set before RecalculateRange so that
			// range, steps and annotation gap are all valid before the first draw.
			annoGap = 1.2f * tickSize;
			RecalculateRange( );
			if( majorGrid == null )
			{
				majorGrid = new Chart3DGridLines( this );
			}
			else
			{
				majorGrid.SetAxis( this );
			}
		}

		/// <summary>
		/// axisType must be assigned before Attach, because Attach chooses the edge table from it.
		/// </summary>
		internal Chart3DAxis( VeldeRix chart, Chart3DArea area, AxisTypeEnum type )
		{
			axisType = type;
			this.Attach( chart, area );
		}

		/// <summary>
		/// Forwards data changes to NotifyChanges, which re-derives the range and invalidates the
		/// area.
		/// </summary>
		private void OnDataChanged( object sender, Chart3DGroupsEventArgs e )
		{
			NotifyChanges();
		}

		#endregion
				
		#region ** Members

		#region internal properties

		/// <summary>
		/// Returns a display name for the axis type, with a fallback for values outside the three
		/// axis types.
		/// </summary>
		public override string ToString()
		{
			switch( axisType )
			{
			case AxisTypeEnum.AxisX: return "X-axis"; 
			case AxisTypeEnum.AxisY: return "Y-axis"; 
			case AxisTypeEnum.AxisZ: return "Z-axis"; 
			default: return "Unknown axis";
			}
		}


		/// <summary>
		/// Returns false for the two flat views whose names omit this axis. For example, the X axis
		/// is hidden in both YZ views.
		/// </summary>
		private bool isShownInView( View3DEnum view3D )
		{
			if( AxisType == AxisTypeEnum.AxisX)
			{
				if( view3D == View3DEnum.YZ_2D_Neg || view3D == View3DEnum.YZ_2D_Pos)
				{
					return false;
				}
			}
			if( AxisType == AxisTypeEnum.AxisY)
			{
                if (view3D == View3DEnum.XZ_2D_Neg || view3D == View3DEnum.XZ_2D_Pos)
				{
					return false;
				}
			}
			if( AxisType == AxisTypeEnum.AxisZ)
			{
                if (view3D == View3DEnum.XY_2D_Neg || view3D == View3DEnum.XY_2D_Pos)
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// Runs as two passes selected by front. The front pass draws only the edges that touch the
		/// view's front vertex. The back pass draws the edge that touches the back vertex, collects
		/// the remaining two edges, and then draws those edges with their annotations. Nothing is
		/// drawn when the axis is hidden, not shown in the current view, or the first group has no
		/// data set.
		/// </summary>
		internal void DrawAxis( System.Drawing.Graphics g , bool front )
		{
			if( !Visible || ! isShownInView( _view.View3D ))
			{
				return;
			}

			if( __3d.ChartGroups[0].ChartData.Set == null )
			{
				return;
			}

			// The view's shared outline pen is recoloured to the view's fore colour and used for
			// every line of this axis.
			Pen pen = _view.OutlinePen;
			pen.Color = _view.ForeColor;

			// count is the next free slot in sideEdges and advances once per side edge found in
			// the back pass.
			int count = 0;
			for( int i = 0; i < edgeVertices.Length; i += 2 )
			{
				// An edge that touches the front vertex belongs to the front pass only.
				if( edgeVertices[ i ] == _view.FrontVertexIndex || edgeVertices[ i + 1 ] == _view.FrontVertexIndex )
				{
					if( front )
					{
						g.DrawLine( pen , ( float ) _view.ProjectedVertices[ edgeVertices [ i ]].x , ( float ) _view.ProjectedVertices[ edgeVertices [ i ] ].y , ( float ) _view.ProjectedVertices[ edgeVertices [ i + 1 ]].x , ( float ) _view.ProjectedVertices[ edgeVertices [ i + 1 ] ].y );
					}
				}
				else
				{
					if( ! front )
					{
						// The edge touches neither the front nor the back vertex, so it is a side
						// edge and is saved for annotation.
						if( edgeVertices [ i ] != _view.BackVertexIndex && edgeVertices [ i + 1 ] != _view.BackVertexIndex )
						{
							sideEdges [ count++ ] = i;
						}
						else
						{
							// The back edge is remembered before drawing, because drawGridLines
							// later takes far-end coordinates from it.
							backEdge [ 0 ] = i;
							g.DrawLine( pen , ( float ) _view.ProjectedVertices[ edgeVertices [ i ]].x , ( float ) _view.ProjectedVertices[ edgeVertices [ i ] ].y , ( float ) _view.ProjectedVertices[ edgeVertices [ i + 1 ]].x , ( float ) _view.ProjectedVertices[ edgeVertices [ i + 1 ] ].y );
						}
					}
				}
			}

			// Side edges are drawn after the loop, so that backEdge is already set for their grid
			// lines.
			if( ! front )
			{
				currentEdge = sideEdges[ 0 ];
				// The first side edge's flag comes from isAnnotatedEdge. For Near and Far the flag
				// is inverted for the second edge, so exactly one edge is annotated; for Both and
				// None the same flag applies to both edges.
				showAnnotation = isAnnotatedEdge( sideEdges [ 0 ], sideEdges [ 1 ] );
								
				drawEdge( g , pen , edgeVertices [ sideEdges[ 0 ] ], edgeVertices [ sideEdges[ 0 ] + 1 ] );
				currentEdge = sideEdges[ 1 ];

				if( annoPosition == AnnoPositionEnum.Far || annoPosition == AnnoPositionEnum.Near )
				{
					showAnnotation = ! showAnnotation;
				}

				drawEdge( g , pen , edgeVertices [ sideEdges[ 1 ] ], edgeVertices [ sideEdges[ 1 ] + 1 ] );
			}
		}

		/// <summary>
		/// Decides whether the first side edge is the annotated one by comparing the midpoints of
		/// both edges after the view transform. In an orthographic view the left midpoint wins, and
		/// the higher midpoint wins when the x values differ by less than 1e-5. Otherwise the
		/// larger z wins. Far inverts the result, so with x values of 0.2 and 0.5 the first edge is
		/// chosen for Near and the second for Far.
		/// </summary>
		private bool isAnnotatedEdge( int first, int second )
		{
			if( annoPosition == AnnoPositionEnum.Both )
			{
				return true;
			}
			else if( annoPosition == AnnoPositionEnum.None)
			{
				return false;
			}

			veldeRixVector firstCenter = new veldeRixVector();
			firstCenter.Setup( ( _view.CubeVertices[ edgeVertices [ first ]].x + _view.CubeVertices[ edgeVertices [ first + 1 ] ].x )* 0.5,
				( _view.CubeVertices[ edgeVertices [ first ]].y + _view.CubeVertices[ edgeVertices [ first + 1 ]].y )*0.5,
				( _view.CubeVertices[ edgeVertices [ first ]].z + _view.CubeVertices[ edgeVertices [ first + 1 ]].z )*0.5);
			veldeRixVector secondCenter = new veldeRixVector();
			secondCenter.Setup( ( _view.CubeVertices[ edgeVertices [ second ]].x + _view.CubeVertices[ edgeVertices [ second + 1 ] ].x )* 0.5,
				( _view.CubeVertices[ edgeVertices [ second ]].y + _view.CubeVertices[ edgeVertices [ second + 1 ]].y )*0.5,
				( _view.CubeVertices[ edgeVertices [ second ]].z + _view.CubeVertices[ edgeVertices [ second + 1 ]].z )*0.5);
			
			// Midpoints are built in cube coordinates and moved by ViewMatrix, so the comparison
			// happens in view space.
			firstCenter.Multiply( _view.ViewMatrix );
			secondCenter.Multiply( _view.ViewMatrix );

			bool result = false;
			if( _view.IsOrthographic() )
			{
				if( Math.Abs( firstCenter.x - secondCenter.x ) < 1e-5 )
				{
					if( firstCenter.y > secondCenter.y )
					{
						result = true;
					}
				}	
				else if( firstCenter.x < secondCenter.x )
				{
					result = true;
				}
			}
			else
			{
				if( firstCenter.z > secondCenter.z )
				{
					result = true;
				}	
			}

			if( annoPosition == AnnoPositionEnum.Far )
			{
				result = ! result;
			}
			return result;
		}

		/// <summary>
		/// start is the tick base, already moved by drawLabel into drawing coordinates. end is
		/// built in cube coordinates: value on this axis, the current edge's coordinate on the
		/// remaining axis, and the back edge's coordinate on the grid direction. end is then moved
		/// by ViewMatrix. The same end vector is rebuilt for each enabled direction.
		/// </summary>
		private void drawGridLines( System.Drawing.Graphics g , double value, veldeRixVector start )
		{
			veldeRixVector end = new veldeRixVector();
			if( gridX )
			{
				if( axisType == AxisTypeEnum.AxisY )
				{
					// For the Y axis with gridX, the line runs at height value toward the back
					// edge's x, keeping the current edge's z.
					end.Setup( _view.CubeVertices[ edgeVertices [ backEdge [ 0 ] ] ].x , value , _view.CubeVertices[ edgeVertices [ currentEdge ] ].z);
				}
				if( axisType == AxisTypeEnum.AxisZ )
				{
					end.Setup( _view.CubeVertices[ edgeVertices [ backEdge [ 0 ] ] ].x , _view.CubeVertices[ edgeVertices [ currentEdge ] ].y , value );
				}
				end.Multiply( _view.ViewMatrix );
				Chart3DArea.DrawLine3D( g , gridStyle , start.x , start.y , end.x , end.y );
			}

			if( gridY )
			{
				if( axisType == AxisTypeEnum.AxisX )
				{
					end.Setup( value , _view.CubeVertices[ edgeVertices [ backEdge [ 0 ] ] ].y , _view.CubeVertices[ edgeVertices [ currentEdge ] ].z);
				}
				if( axisType == AxisTypeEnum.AxisZ )
				{
					end.Setup( _view.CubeVertices[ edgeVertices [ currentEdge ] ].x , _view.CubeVertices[ edgeVertices [ backEdge [ 0 ] ] ].y , value );
				}
				end.Multiply( _view.ViewMatrix );
				Chart3DArea.DrawLine3D( g , gridStyle , start.x , start.y , end.x , end.y );
			}

			if( gridZ )
			{
				if( axisType == AxisTypeEnum.AxisX )
				{
					end.Setup( value , _view.CubeVertices[ edgeVertices [ currentEdge ] ].y , _view.CubeVertices[ edgeVertices [ backEdge [ 0 ] ] ].z);
				}
				if( axisType == AxisTypeEnum.AxisY )
				{
					end.Setup( _view.CubeVertices[ edgeVertices [ currentEdge ] ].x , value , _view.CubeVertices[ edgeVertices [ backEdge [ 0 ] ] ].z );
				}
				end.Multiply( _view.ViewMatrix );
				Chart3DArea.DrawLine3D( g , gridStyle , start.x , start.y , end.x , end.y );
			}

		}

        /// <summary>
        /// Tick length measured in the edge frame that drawEdge scales by XScale and YScale. When
        /// the perpendicular scale exceeds 1, dividing by it keeps ticks from growing. For example,
        /// tickSize 0.05 with YScale 2 gives X ticks of 0.025. The Z axis divides by the larger of
        /// the two scales.
        /// </summary>
        private float tickLen
		{
			get
			{
				if( axisType == AxisTypeEnum.AxisX )
				{
					if( _view.YScale <= 1.0f )
					{
						return tickSize;
					}
					else
					{
						return ( float )( tickSize / _view.YScale ); 
					}
				}
				else if( axisType == AxisTypeEnum.AxisY )
				{
					if( _view.XScale <= 1.0f )
					{
						return tickSize;
					}
					else
					{
						return ( float )( tickSize / _view.XScale ); 
					}
				}
				else if( axisType == AxisTypeEnum.AxisZ )
				{
					if( _view.XScale <= 1.0f && _view.YScale <= 1.0f )
					{
						return tickSize;
					}
					else
					{
						return ( float )( tickSize / Math.Max( _view.XScale , _view.YScale ) ); 
					}
				}
				return tickSize;
			}
		}


		/// <summary>
		/// Changing the type here does not rebuild the edge table; only Attach does that.
		/// </summary>
		internal AxisTypeEnum AxisType
		{
			get
			{
				return axisType;
			}
			set
			{
				axisType = value;
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Turns value into a position along the edge frame's local x. It sets the matching
		/// component, projects it, takes that component back (negated when flip is set), and draws
		/// a segment of length tickLen along local y. The segment points toward negative y when
		/// isUp is set. The points are then moved by transform. Nothing is drawn for a
		/// non-annotated edge.
		/// </summary>
		private void drawTick( System.Drawing.Graphics g , System.Drawing.Pen pen , Matrix2 transform, bool isUp, bool mirrored, bool flip, double value )
		{
			if( ! showAnnotation )
			{
				return;
			}
			veldeRixVector start = new veldeRixVector( 0.0f , 0.0f , 0.0f );

			if( axisType == AxisTypeEnum.AxisX )
			{
				start.x = value;
			}
			else if( axisType == AxisTypeEnum.AxisY )
			{
				start.y = value;
			}
			else
			{
				start.z = value;
			}

			start.Multiply( _view.ProjectionMatrix );

			double pos;
			if( axisType == AxisTypeEnum.AxisX )
			{ 
				pos = start.x;
			}
			else if( axisType == AxisTypeEnum.AxisY )
			{
				pos = start.y;
			}
			else
			{
				pos = start.z;
			}

			if( flip )
			{
				pos = - pos;
			}

			start.x = pos;
			start.y = 0.0;
			start.z = 0.0;
			start.w = 1.0;

			veldeRixVector end;
			if( isUp )
			{
				end = new veldeRixVector( pos , - tickLen , 0.0 );
			}
			else
			{
				end = new veldeRixVector( pos , tickLen , 0.0 );
			}
			start.Multiply( transform );
			end.Multiply( transform );

			g.DrawLine( pen , ( float ) start.x , ( float ) start.y , ( float ) end.x , ( float ) end.y );
		}

		/// <summary>
		/// True for the date formats. Values are then treated as date numbers: drawLabel skips
		/// rounding, and RecalculateRange uses date-based steps and alignment.
		/// </summary>
		private bool isTimeFormat 
		{ 
			get
			{
				switch( AnnoFormat )
				{
					case FormatEnum.DateGeneral:
					case FormatEnum.DateShort:
					case FormatEnum.DateLong:
					case FormatEnum.DateManual:
					case FormatEnum.DateLongTime:
					case FormatEnum.DateShortTime: // the enum has no TimeManual (DateManual above)
						return true;
					default:
						return false;
				}
			}
		}


		/// <summary>
		/// Positions like drawTick, and also draws an interior grid line, the tick and the label
		/// text. An empty text means the value itself is formatted. Ordinary values are first
		/// rounded to annoDecimals + 1 places, so 0.30000000000000004 with annoDecimals 1 becomes
		/// 0.3.
		/// </summary>
		private void drawLabel( System.Drawing.Graphics g , System.Drawing.Pen pen , Matrix2 transform, Matrix2 labelTransform, bool isUp, bool mirrored, bool flip, double value, string text )
		{
			veldeRixVector start = new veldeRixVector( 0.0f , 0.0f , 0.0f );

			if( axisType == AxisTypeEnum.AxisX )
			{
				start.x = value;
			}
			else if( axisType == AxisTypeEnum.AxisY )
			{
				start.y = value;
			}
			else
			{
				start.z = value;
			}

			start.Multiply( _view.ProjectionMatrix );

			double pos;
			if( isTimeFormat )
			{
				pos = value;
			}
			else
			{
				pos = Math.Round(value, annoDecimals + 1);
			}
			string label;

			if(text == string.Empty)
			{
				label = annotation.getAnnoFormatString(pos);
			}
			else
			{
				label = text;
			}

			// From here pos no longer holds the rounded value; it holds the projected coordinate
			// along the axis.
			if( axisType == AxisTypeEnum.AxisX )
			{ 
				pos = start.x;
			}
			else if( axisType == AxisTypeEnum.AxisY )
			{
				pos = start.y;
			}
			else
			{
				pos = start.z;
			}

			if( flip )
			{
				pos = - pos;
			}

			start.x = pos;
			start.y = 0.0;
			start.z = 0.0;
			start.w = 1.0;

			veldeRixVector end;
			if( isUp )
			{
				end = new veldeRixVector( pos , - tickLen , 0.0 );
			}
			else
			{
				end = new veldeRixVector( pos , tickLen , 0.0 );
			}
			start.Multiply( transform );
			end.Multiply( transform );

			// Grid lines are skipped at exactly min and max. With flip, pos is negated back so
			// grid lines use the unflipped coordinate. They are drawn even on a non-annotated
			// edge, because the check for that comes after.
			if( value != min && value != max )
			{
				if( flip )
				{
					drawGridLines( g, - pos , start );
				}
				else
				{
					drawGridLines( g, pos, start );
				}
			}
			if( ! showAnnotation )
			{
				return;
			}

			g.DrawLine( pen , ( float ) start.x , ( float ) start.y , ( float ) end.x , ( float ) end.y );

			// Uses the non-short-circuit & on two bools, which gives the same result as &&.
			if( this.annoRotated & mirrored )
			{
				pos = - pos; 
			}

			// Rotated labels are placed along the scaled frame, so their position is multiplied by
			// the scale of their own axis.
			SizeF size;
			if( axisType == AxisTypeEnum.AxisX && annoRotated )
			{ 
				pos *= _view.XScale;
			}
			else if( axisType == AxisTypeEnum.AxisY && annoRotated )
			{
				pos *= _view.YScale;
			}
            
			size = _view.MeasureLabel(g, label, _view.AxisFont);

			double scaleX , scaleY;
			float begPosX, begPosY;
			// begPosX corrects centring for the label transform's scale factor and is 0 when
			// scaleX is 1. For example, width 40, gap 0.06 and scaleX 2 give -(20 + 0.06) × 0.5 =
			// -10.03. The vertical offset is passed divided by the label height.
			if( annoRotated )
			{
				_view.GetAxisScaleFactors( labelTransform , out scaleX , out scaleY );
				begPosX = ( float ) (  - ( 0.5f * size.Width + annoGap )* ( 1.0 - 1.0/scaleX));
				begPosY = ( float ) ( pos - size.Height/2);
				
				// mirrored and isUp together decide whether the text sits after the tick (annoGap
				// + begPosX) or before it (-width - annoGap - begPosX). Swapping either flag swaps
				// the side.
				if( mirrored )
				{
					if( isUp )
					{
						_view.DrawLabel3D( g, label ,_view.AxisFont , pen.Color , labelTransform, -size.Width - annoGap - begPosX, begPosY/size.Height);
					}
					else
					{
						_view.DrawLabel3D( g, label ,_view.AxisFont , pen.Color , labelTransform, annoGap + begPosX, begPosY/size.Height);
					}
				}
				else
				{
					if( isUp )
					{
						_view.DrawLabel3D( g, label ,_view.AxisFont , pen.Color , labelTransform, annoGap + begPosX, begPosY/size.Height);
					}
					else
					{
						_view.DrawLabel3D( g, label ,_view.AxisFont , pen.Color , labelTransform, -size.Width - annoGap - begPosX, begPosY/size.Height );
					}
				}

			}
			else
			{
				// Unrotated text is centred on pos. It sits above the tick line when isUp is set
				// and below it otherwise, with offsets expressed in label heights.
				float begPosH = ( float ) ( pos - size.Width/2);
				if( isUp )
				{
					_view.DrawLabel3D( g, label ,_view.AxisFont , pen.Color , labelTransform, begPosH , ( - size.Height  - annoGap )/size.Height );
				}
				else
				{
					_view.DrawLabel3D( g, label ,_view.AxisFont , pen.Color , labelTransform, begPosH , annoGap/size.Height );
				}
			}
		}

		/// <summary>
		/// Builds the label transform, then emits labels and ticks according to annoMethod. Rotated
		/// labels get a copy of rotation turned a quarter turn about Z, in a direction chosen by
		/// mirrored. Unrotated labels share the rotation object itself.
		/// </summary>
		private void drawAnnotations( System.Drawing.Graphics g , System.Drawing.Pen pen , Matrix2 rotation, Matrix2 transform, bool isUp, bool mirrored, bool flip )
		{
			Matrix2 labelTransform;
			if( annoRotated )
			{
				labelTransform = new Matrix2( rotation );
				if( mirrored )
				{
					labelTransform.RotateAxis( AxisTypeEnum.AxisZ, Math.PI / 2 );
				}
				else
				{
					labelTransform.RotateAxis( AxisTypeEnum.AxisZ, - Math.PI / 2 );
				}
			}
			else
			{
				labelTransform = rotation;
			}

            // A non-positive major step is replaced by the whole range, so the Values loop draws
            // at most one or two labels. This rewrites the stored field.
            if (_delta <= 0)
            {
                _delta = max - min;
            }

			double value;

			AnnotationMethodEnum method = annoMethod;

			switch( method )
			{
				// Only a grid data set has row and column values. The Y axis uses row labels and
				// the X axis uses column labels; the Z axis draws nothing here. Labels with empty
				// text or values outside min..max are skipped.
				case AnnotationMethodEnum.DataLabels:
					Chart3DData data = __3d.ChartGroups[0].ChartData;
					Chart3DDataSetGrid grid = null;
					if( data.Set is Chart3DDataSetGrid )
	                {
					    grid = ( Chart3DDataSetGrid )data.Set;
	                }
					if( grid != null )
					{
						if( axisType == AxisTypeEnum.AxisY )
						{
							foreach( Chart3DDataLabel dataLabel in __3d.ChartGroups.RowLabels )
							{
								value = grid.GetRowValueInternal( dataLabel.Index );
								if( IsInRange( value ) && ! dataLabel.Text.Equals( string.Empty ) )
								{
									drawLabel( g , pen , transform , labelTransform , isUp , mirrored , flip , value , dataLabel.Text );
								}
							}
						}
						else if( axisType == AxisTypeEnum.AxisX )
						{
							foreach( Chart3DDataLabel dataLabel in __3d.ChartGroups.ColumnLabels )
							{
								value = grid.GetColumnValueInternal( dataLabel.Index );
								if( IsInRange( value ) && ! dataLabel.Text.Equals( string.Empty ) )
								{
									drawLabel( g , pen , transform , labelTransform , isUp , mirrored , flip , value , dataLabel.Text );
								}
							}
						}
					}

					break;
				case AnnotationMethodEnum.Values:
                    if (_delta != 0.0)
					{
                        // The first major label is the smallest multiple of _delta not below min.
                        // For example, min -1.3 with step 0.5 starts at -1.0. Labels include
                        // max, as the minor ticks below do.
                        value = _delta * (Math.Ceiling((min) / _delta));
						while( value <= max)
						{
							drawLabel( g , pen , transform , labelTransform , isUp , mirrored , flip , value , string.Empty );
							value += _delta;
						}
					}

                    // Minor ticks start at the smallest multiple of _delta2 not below min and
                    // include max. With _delta 0.5 and _delta2 0.25, every second tick falls on a
                    // major label position.
                    if (_delta2 > 0.0)
					{
						value = _delta2 *( Math.Ceiling( ( min )/_delta2 )) ;
						while( value <= max)
						{
							drawTick( g , pen , transform , isUp , mirrored , flip , value );
							value += _delta2;
						}
					}
					break;
				// User labels are drawn at their own AxisValue. Out-of-range values and empty
				// texts are skipped.
				case AnnotationMethodEnum.ValueLabels:

					for( int i = 0; i < Labels.Count; i ++ )
					{
						if( IsInRange( Labels[ i ].AxisValue ) && ! Labels[ i ].Text.Equals( string.Empty ) )
						{
							drawLabel( g , pen , transform , labelTransform , isUp , mirrored , flip , Labels[ i ].AxisValue , Labels[ i ].Text );
						}
					}
					break;
			}
		}

		/// <summary>
		/// Draws the edge line, then builds a frame at the edge midpoint in which local x runs
		/// along the axis. The frame is turned so text faces the camera and reads left to right. It
		/// then places the title and passes isUp, mirror and flip flags to drawAnnotations.
		/// </summary>
		private void drawEdge( System.Drawing.Graphics g , System.Drawing.Pen pen , int from , int to )
		{
			System.Drawing.Color color = _view.ForeColor;
			
			g.DrawLine( pen , ( float ) _view.ProjectedVertices[ from ].x , ( float ) _view.ProjectedVertices[ from ].y , ( float ) _view.ProjectedVertices[ to ].x , ( float ) _view.ProjectedVertices[ to ].y );

			DepthPoint center = new DepthPoint();
			center.SetPositionDouble( (_view.CubeVertices[ from ].x + _view.CubeVertices[ to ].x)*0.5, (_view.CubeVertices[ from ].y + _view.CubeVertices[ to ].y)*0.5, (_view.CubeVertices[ from ].z + _view.CubeVertices[ to ].z)*0.5);

			// The frame starts from the view rotation, scaled by XScale and YScale, and is centred
			// on the edge midpoint.
			Matrix2 rotation = new Matrix2(_view.RotationMatrix);
			rotation.Scale( _view.XScale , _view.YScale , 1.0f );
			rotation.Translate( center.PosX , center.PosY , center.PosZ );

			Matrix2 inverse = new Matrix2();
			veldeRixVector camera = new veldeRixVector( _view.CameraOffset );

			// For Y and Z, a quarter turn brings local x onto the axis. inverse collects the
			// opposite turns so the camera can be expressed in the frame.
			if( axisType == AxisTypeEnum.AxisY)
			{
				rotation.RotateAxis( AxisTypeEnum.AxisZ , Math.PI/2 );
				inverse.RotateAxis( AxisTypeEnum.AxisZ , -Math.PI/2 );
			}

			if( axisType ==  AxisTypeEnum.AxisZ )
			{
				rotation.RotateAxis( AxisTypeEnum.AxisY , -Math.PI/2 );
				inverse.RotateAxis( AxisTypeEnum.AxisY , Math.PI/2 );
			}

			// The camera offset is moved into the frame's coordinates to see which side of the
			// edge it is on.
			inverse.Translate( -center.PosX ,- center.PosY , -center.PosZ );
			camera.Multiply( inverse );

			bool isShifted = false; 
			// When the camera lies more along local y than along local z, the frame is turned a
			// quarter turn about X. inverse is rebuilt from identity in reverse order, and camera
			// is recopied before transforming, because it was already transformed once.
			if( Math.Abs( camera.y ) > Math.Abs( camera.z ) )
			{
				rotation.RotateAxis( AxisTypeEnum.AxisX , Math.PI / 2 );
				inverse.SetIdentity();
				inverse.RotateAxis( AxisTypeEnum.AxisX , -Math.PI / 2 );

				if( axisType == AxisTypeEnum.AxisY )
				{
					inverse.RotateAxis( AxisTypeEnum.AxisZ , -Math.PI / 2 );
				}
				if( axisType ==  AxisTypeEnum.AxisZ )
				{
					inverse.RotateAxis( AxisTypeEnum.AxisY , Math.PI / 2 );
				}				

				inverse.Translate( -center.PosX ,- center.PosY , -center.PosZ );
				camera.Copy( _view.CameraOffset );
				camera.Multiply( inverse );	
			}
			veldeRixVector origin = new veldeRixVector( 0.0, 0.0, 0.0 );
			veldeRixVector unitX = new veldeRixVector( 1.0, 0.0, 0.0 );
			veldeRixVector unitY = new veldeRixVector( 0.0, 1.0, 0.0 );
			veldeRixVector unitZ = new veldeRixVector( 0.0, 0.0, 1.0 );
			
			double angle;
			Matrix2 transform = new Matrix2( _view.ZoomMatrix );
			transform.Multiply( rotation );

			// Unit vectors are projected and the projected origin is subtracted, giving the
			// on-screen directions of the frame's axes.
			origin.Multiply(transform);
			unitX.Multiply(transform);
			unitY.Multiply(transform);
			unitZ.Multiply(transform);

			unitX.Subtract( origin );
			unitY.Subtract( origin );
			unitZ.Subtract( origin );

			// When the camera is behind the frame (negative z), the frame is turned a half turn
			// about Y and the screen angle is measured with x negated to match.
			if( camera.z < 0 )
			{
				rotation.RotateAxis( AxisTypeEnum.AxisY , Math.PI );
				angle = Math.Atan2( unitX.y , - unitX.x );
			}
			else
			{
				angle = Math.Atan2( unitX.y , unitX.x );
			}

			// When local x points more than 90° away from screen right, a half turn about Z keeps
			// text left-to-right. isShifted records this and later becomes flip, which negates
			// label positions.
			if( Math.Abs( angle ) > Math.PI / 2 )
			{
				rotation.RotateAxis( AxisTypeEnum.AxisZ , Math.PI );
				isShifted = true;
			}

			// The transform is rebuilt because rotation may have changed after the screen vectors
			// were measured.
			transform.SetIdentity();
			transform.Multiply( _view.ZoomMatrix );
			transform.Multiply( rotation );

			SizeF titleSize = _view.MeasureLabel(g, title, _view.AxisTitleFont);

			veldeRixVector tickEnd = new veldeRixVector( 0.0f , tickSize , 0.0f );
			tickEnd.Multiply( transform );

			// The title sits beyond ticks and labels. For example, tickSize 0.05 and an annotation
			// height of 0.2 give 0.055 + 0.2 + 0.05 = 0.305. Label width is used instead of height
			// when labels are rotated.
			float begPosX = - titleSize.Width/2 , begPosY =  1.1f*tickSize;
			if( annoRotated )
			{
				begPosY += measureAnnotations(g).Width + tickSize;
			}
			else
			{
				begPosY += measureAnnotations(g).Height + tickSize;
			}

			bool isUp = false;
			// When HitTest reports the tick end point, everything moves to the opposite side: the
			// title offset becomes negative, minus the title height, and isUp is set.
			if( _view.HitTest( ( float ) tickEnd.x , ( float ) tickEnd.y ) )
			{
				begPosY = - titleSize.Height - begPosY ;
				isUp = true;
			}

			if(  showAnnotation &&  ( title.Length > 0 ) )
			{
				_view.DrawLabelTransformed( g , title , _view.AxisTitleFont ,  color , rotation , transform , begPosX , begPosY/ titleSize.Height );
			}
			// The mirror flag comes from the screen direction of local y and from isShifted. Its
			// sense is inverted when the camera is behind, and in that case isShifted also toggles
			// before becoming flip.
			bool isTextMirror = true; 
			if( camera.z < 0 )
			{
				angle = Math.Atan2( unitY.y , - unitY.x );
				if( ( Math.Cos( angle ) >= 0 && ! isShifted ) || ( Math.Cos( angle ) < 0  & isShifted ) )
				{
					isTextMirror = false;
				}
				else
				{
					isTextMirror = true;
				}
				isShifted = ! isShifted;
			}
			else
			{
				angle = Math.Atan2( unitY.y , unitY.x );
				if( ( Math.Cos( angle ) >= 0 && ! isShifted ) || ( Math.Cos( angle ) < 0  & isShifted ) )
				{
					isTextMirror = true;
				}
				else
				{
					isTextMirror = false;
				}
			}

			bool flip = false;
			flip = isShifted;

			drawAnnotations( g , pen , rotation , transform , isUp , isTextMirror , flip );
		}

        /// <summary>
        /// Data minimum for this axis from the first group. Any exception, including an empty group
        /// list, yields NaN.
        /// </summary>
        double getMin()
        {
            try
            {
                return __3d.ChartGroups[0].ChartData.GetMin(AxisType);
            }
            catch
            {
                return Double.NaN;
            }
        }
        /// <summary>
        /// Data maximum for this axis from the first group. Any exception yields NaN.
        /// </summary>
        double getMax()
        {
            try
            {
                return __3d.ChartGroups[0].ChartData.GetMax(AxisType);
            }
            catch
            {
                return Double.NaN;
            }
        }
		#endregion

		#endregion

		#region ** public

		/// <summary>
		/// Gets or sets the maximum value of the axis
		/// </summary>
		[LocalizedDescription("Gets or sets the maximum value of the axis"), XmlAttribute(), RefreshProperties(RefreshProperties.Repaint)]
		public double Max
		{
			get
			{
				return max;
			}
			set
			{
				// Setting Max always makes it manual, even when the value is rejected below.
				autoMax = false;
				if( max != value )
				{
					// A value at or below min is refused when min is manual. Otherwise min becomes
					// manual and is pinned at value - 1.
					if( value <= min )
					{
						if( ! autoMin )
						{
							return;
						}
						autoMin = false;
                        min = value - 1.0;
					}

					// A value below the data maximum is raised to that maximum. For example, data
					// max 10 and Max = 8 leave max at 10. A NaN from getMax fails the comparison,
					// so the value is then used as given.
					double tempMax = getMax();
                    if (tempMax != Double.NaN && value < tempMax)
                        max = tempMax;
                    else
                    max = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Max is written out only when it is set manually.
		/// </summary>
		public bool ShouldSerializeMax()
		{
			return ! AutoMax;
		}

		/// <summary>
		/// Gets or sets the minimum value of the axis
		/// </summary>
		[LocalizedDescription("Gets or sets the minimum value of the axis"), XmlAttribute(), RefreshProperties(RefreshProperties.Repaint)]
		public double Min
		{
			get
			{
				return min;
			}
			set
			{
				// Mirrors Max: it becomes manual, refuses values at or above a manual max, and
				// otherwise pins max at value + 1.
				autoMin = false;
				if( min != value )
				{
					if( value >= max )
					{
						if( ! autoMax )
						{
							return;
						}
						autoMax = false;
						max = value + 1.0;
					}

					// A value above the data minimum is lowered to that minimum, so Min = 3 with
					// data min 1 leaves min at 1.
					double tempMin = getMin();
                    if (tempMin != Double.NaN && value > tempMin)
                        min = tempMin;
                    else
                    min = value;
					NotifyChanges();
				}
			}
		}
		public bool ShouldSerializeMin()
		{
			return ! AutoMin;
		}

		/// <summary>
		/// Get or sets whether major tickmark values are calculated automatically
		/// </summary>
		[LocalizedDescription("Get or sets whether major tickmark values are calculated automatically"), XmlAttribute()]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMajor
		{
			get
			{
				return autoMajor;
			}
			set
			{
				// Only the flag changes; the following NotifyChanges recalculates spacing when it
				// is true.
				autoMajor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Get or sets whether minor tickmark values are calculated automatically
		/// </summary>
		[LocalizedDescription("Get or sets whether minor tickmark values are calculated automatically"), XmlAttribute()]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMinor
		{
			get
			{
				return autoMinor;
			}
			set
			{
				autoMinor = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the units between major tick marks
		/// </summary>
		[LocalizedDescription("Gets or sets the units between major tick marks"), XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMajor
		{
			get
			{
				return _delta;
			}
			set
			{
				// Makes the major step manual and caps the minor step at it, so a minor step of 1
				// with major 0.5 becomes 0.5. While autoMinor is set, the following recalculation
				// still resets the minor step to half the major step.
				this._delta = value;
				autoMajor = false;
                if (_delta2 > _delta)
                {
                    _delta2 = _delta;
                }
				NotifyChanges();
			}
		}
		public bool ShouldSerializeUnitMajor()
		{
			return ! AutoMajor;
		}
		
		/// <summary>
		/// Gets or sets the units between minor tick marks
		/// </summary>
		[LocalizedDescription("Gets or sets the units between minor tick marks"), XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		public double UnitMinor
		{
			get
			{
				return _delta2;
			}
			set
			{
				// The cap against the major step applies only when the major step is manual, since
				// an automatic major step is recomputed anyway.
				this._delta2 = value;
				autoMinor = false;
				if( ! autoMajor && _delta2 > _delta )
				{
					_delta2 = _delta;
				}
				NotifyChanges();
			}
		}
		public bool ShouldSerializeUnitMinor()
		{
			return ! AutoMinor;
		}

		/// <summary>
		/// Gets or sets whether the axis minimum value is calculated automatically
		/// </summary>
		[LocalizedDescription("Gets or sets whether the axis minimum value is calculated automatically"), XmlAttribute()]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMax
		{
			get
			{
				return autoMax;
			}
			set
			{
				// Notifies only when the flag is turned on. Turning it off keeps the current
				// derived value as the manual one.
				if( value != autoMax )
				{
					autoMax = value;
					if( value )
					{
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the axis minimum value is calculated automatically
		/// </summary>
		[LocalizedDescription("Gets or sets whether the axis minimum value is calculated automatically"), XmlAttribute()]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoMin
		{
			get
			{
				return autoMin;
			}
			set
			{
				if( value != autoMin )
				{
					autoMin = value;
					if( value )
					{
						NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the annotation format
		/// </summary>
		[LocalizedDescription("Gets or sets the annotation format"), XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(C1.Win.VeldeRix.FormatEnum.NumericGeneral)]
		virtual public C1.Win.VeldeRix.FormatEnum AnnoFormat
		{
			get
			{
				return (FormatEnum)this.annotation.AnnoFormat;
			}
			// Converts between the two annotation format enums. The range is recalculated at once,
			// because date formats change rounding and step sizes, and the view matrices are
			// rebuilt once attached.
			set
			{
				this.annotation.AnnoFormat = (C1.Win.DorviRoBase.AnnotationFormatEnum)value;
				RecalculateRange();
				if( _view != null )
				{
					_view.RebuildMatrices();
				}
			}
		}
		/// <summary>
		/// Gets or sets the annotation format string used with manual formats
		/// </summary>
		[LocalizedDescription("Gets or sets the annotation format string used with manual formats"), XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		virtual public string AnnoFormatString
		{
			get
			{
				return annotation.AnnoFormatString;
			}
			set
			{
				// A new format string can change label lengths and date steps, so the range and
				// the matrices are redone.
				annotation.AnnoFormatString = value;
				RecalculateRange();
				if( _view != null )
				{
					_view.RebuildMatrices();
				}
			}
		}
		/// <summary>
		/// Is axis visible
		/// </summary>
		[LocalizedDescription("Is axis visible"), XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Is axis annotation rotated
		/// </summary>
		[LocalizedDescription("Is axis annotation rotated")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute()]
		public bool AnnoRotated
		{
			get
			{
				return this.annoRotated;
			}
			set
			{
				// Rotation changes how many labels fit, since the label count uses text length
				// only when labels are unrotated, so the range is recalculated.
				this.annoRotated = value;
				RecalculateRange();
				if( _view != null )
				{
					_view.RebuildMatrices();
				}
			}
		}

		/// <summary>
		/// Is axis annotation vertical
		/// </summary>
		[LocalizedDescription("Is axis annotation vertical")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlAttribute()]
		internal bool Vertical
		{
			get
			{
				return this.annoRotated;
			}
			set
			{
				// Writes the same field as AnnoRotated, but goes through NotifyChanges instead of
				// rebuilding matrices.
				this.annoRotated = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Axis title
		/// </summary>
		[LocalizedDescription("Axis title"), XmlAttribute()]
		[RefreshProperties( RefreshProperties.Repaint)]
        [DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public string Text
		{
			get
			{
				return this.title;
			}
			set
			{
				// The title affects only layout, so the matrices are rebuilt without recalculating
				// the range.
				this.title = value;
				if( _view != null )
				{
					_view.RebuildMatrices();
				}
			}
		}
		/// <summary>
		/// Axis title.
		/// </summary>
		[LocalizedDescription("Axis title."), XmlAttribute()]
		[RefreshProperties( RefreshProperties.Repaint)]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Title 
		{
			get
			{
				return Text;
			}
			set
			{
				// Forwards to Text, so both names share one stored title.
				Text = value;
			}

		}

		/// <summary>
		/// Determines position of axis annotation and text.
		/// </summary>
		[LocalizedDescription("Determines position of axis annotation and text."), XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(AnnoPositionEnum.Both)]
		public AnnoPositionEnum AnnoPosition
		{
			get
			{
				return annoPosition;
			}
			set
			{
				annoPosition = value;
				NotifyChanges();
			}
		}

		internal bool IsInRange( double value )
		{
            // Inclusive at both ends, so labels exactly at min or max are drawn.
            return value >= min && value <= max;
        }
        /// <summary>
        /// Axis grid across X
        /// </summary>
        [LocalizedDescription("Axis grid across X"), XmlAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue( false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool GridX
        {
            get
            {
                return gridX;
            }
            set
            {
                // The axis cannot draw grid lines across its own direction, so that request is
                // ignored without notifying.
                if (axisType != AxisTypeEnum.AxisX)
                {
                    gridX = value;
                    NotifyChanges();
                }
            }
        }

		/// <summary>
		/// Axis grid across Y
		/// </summary>
		[LocalizedDescription("Axis grid across Y"), XmlAttribute()]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue( false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
        public bool GridY
        {
            get
            {
                return gridY;
            }
            set
            {
                if (axisType != AxisTypeEnum.AxisY)
                {
                    gridY = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Axis grid across Z
        /// </summary>
        [LocalizedDescription("Axis grid across Z"), XmlAttribute()]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue( false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool GridZ
        {
            get
            {
                return gridZ;
            }
            set
            {
                if (axisType != AxisTypeEnum.AxisZ)
                {
                    gridZ = value;
                    NotifyChanges();
                }
            }
        }
		/// <summary>
		/// Axis grid style
		/// </summary>
		[LocalizedDescription("Axis grid style")]
		[RefreshProperties( RefreshProperties.Repaint)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Chart3DLineStyle GridStyle
		{
			get
			{
				// The owner is set again on every read, so a style shared or replaced elsewhere
				// still reports changes to this axis.
				if( gridStyle != null )
				{
					gridStyle.SetOwner( this );
				}
				return gridStyle;
			}
			set
			{
				// A null style is accepted here; Attach replaces a null with a default style.
				gridStyle = value;
				if( gridStyle != null )
				{
					gridStyle.SetOwner( this );
				}
				NotifyChanges();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeGridStyle()
		{ 
			// Writes the style only when it differs from its defaults.
			return ! gridStyle.isDefault;
		}


		/// <summary>
		/// Gets axis value labels collection.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		SerializedType(typeof(Chart3DAxisLabel))
		]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public Chart3DAxisLabelsCollection Labels
		{
			get
			{
				// Labels and ValueLabels return the same collection; only this one is serialized
				// as content.
				return labels;
			}
		}
		/// <summary>
		/// Gets axis value labels collection.
		/// </summary>
		[
		LocalizedDescription( "Gets axis value labels collection." ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		RefreshProperties( RefreshProperties.Repaint )
		]
		public Chart3DAxisLabelsCollection ValueLabels
		{
			get
			{
				return labels;
			}
		}
		/// <summary>
		/// Method of axis annotation.
		/// </summary>
		[ LocalizedDescription( "Method of axis annotation." ), XmlAttribute()]
		[ TypeConverter( typeof( AnnoMethodTypeConverter ) ) ]
		[ RefreshProperties( RefreshProperties.Repaint ) ]
        [ DefaultValue( AnnotationMethodEnum.Values ) ]
		public AnnotationMethodEnum AnnoMethod
		{
			get
			{
				return annoMethod;
			}
			set
			{
				// Value labels are refused for the Z axis; the call returns without changing
				// anything or notifying.
				if( value == AnnotationMethodEnum.ValueLabels && axisType == AxisTypeEnum.AxisZ )
				{
					return;
				}
				annoMethod = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the axis grid.
		/// </summary>
		[LocalizedDescription( "Gets the axis grid." )]
		[ RefreshProperties( RefreshProperties.Repaint ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		public Chart3DGridLines MajorGrid
		{
			get
			{
				return majorGrid;
			}
		}

		#region internal functions
		
		/// <summary>
		/// Returns the length of the longest annotation text within the axis range.
		/// </summary>
		internal int GetMaxAnnoLength()
		{
			// Never below 1. Value labels give the longest in-range text, Values gives the longer
			// of the formatted min and max, and DataLabels keeps 1. RecalculateRange divides by
			// this length to estimate how many unrotated labels fit.
			int x = 1;
			switch( annoMethod )
			{
				case AnnotationMethodEnum.ValueLabels:
					foreach( Chart3DAxisLabel label in Labels)
					{
						if( IsInRange( label.AxisValue ) )
						{
							if( label.Text.Length > x )
							{
								x = label.Text.Length;
							}
						}
					}
					break;
				case AnnotationMethodEnum.Values:
					x = Math.Max( this.annotation.getAnnoFormatString( min ).Length, this.annotation.getAnnoFormatString( max ).Length );
					break;
			}
			return x;
		}

		/// <summary>
		/// Round the number with Significant Digits
		/// </summary>
		private static double roundSignificant( double value, int digits )
		{
			// Rounds to the given number of significant digits. For example, 123.456 with 4 digits
			// has exponent 2 and power 1, giving round(1234.56) / 10 = 123.5. A result that
			// overflows or becomes NaN falls back to the input.
			if( value == 0.0 || Double.IsNaN(value) )
			{
				return value;
			}
			double original = value;
			bool isNegative = value < 0 ? true : false;  
			if( value < 0 )
			{
				value = - value;
			}
			double exponent = Math.Log10( value) ;
			exponent = exponent > 0 ? Math.Floor( exponent ) : Math.Ceiling( exponent );
			int power = digits - 1 - (int)exponent;
			value = Math.Round( value * Math.Pow( 10, power ))*Math.Pow( 10 , -power);
			if( isNegative )
			{
				value = - value;
			}

			if(	Double.IsInfinity( value ) || Double.IsNaN( value )) 
			{
				return original;
			}
			return value;		
		}

		// for max
		private static double roundUp( int exponent, double value)
		{
			// Rounds toward positive infinity to a multiple of 10^exponent, so roundUp(-1, 0.73)
			// is 0.8. Negatives go through roundDown, so roundUp(0, -2.5) = -roundDown(0, 2.5) =
			// -2. The result is cleaned to 12 significant digits.
			if( value < 0)
			{
				return -roundDown( exponent, -value);
			}

			double step =  Math.Pow( 10 , exponent );
			return roundSignificant( Math.Ceiling( value / step ) * step , 12 );
		}

		// for min
		private static double roundDown( int exponent, double value)	
		{
			// Rounds toward negative infinity, mirroring roundUp, so roundDown(-1, -0.73) = -0.8.
			if( value < 0)
			{
				return -roundUp( exponent, -value);
			}

			double step =  Math.Pow( 10 , exponent );
			return roundSignificant( Math.Floor( value / step ) * step , 12 );
		}

		/// <summary>
		/// Re-derives min, max, label decimals and major and minor steps, then pushes the range to
		/// the view. It does nothing until attached to a chart with at least one group. Manual
		/// values are kept; only values whose auto flag is set are replaced.
		/// </summary>
		internal void RecalculateRange( )
		{
            if (__3d == null || __3d.ChartGroups.ChartGroupsCollection.Count == 0)
            {
                return;
            }

			bool istimeFormat = isTimeFormat;

			double roundN = 1e-12;
			// Min is not set
			if( autoMin )
			{
				if( __3d.ChartGroups[0].ChartData == null )
				{
					min = Double.NaN;
				}
				else
				{
					min = __3d.ChartGroups[0].ChartData.GetMin( AxisType);
				}
				// With no data, an automatic min becomes 0 when max is also automatic, and
				// otherwise sits one unit below the manual max.
				if(Double.IsNaN(min))
				{
                    if (autoMax)
                    {
						min = 0.0;
					}
					else
					{
						min = max - 1;
					}
				}
			}

			// Max is not set
			if( autoMax )
			{
				if( __3d.ChartGroups[0].ChartData == null )
				{
					max = Double.NaN;
				}
				else
				{
					max = __3d.ChartGroups[0].ChartData.GetMax( AxisType );
				}
				if(Double.IsNaN(max))
				{
                    if (autoMin)
                    {
						max = 0.0;
					}
					else
					{
						// With no data and a manual min, max sits at least one unit above min.
						max = min + Math.Max(1, min * roundN * 2);
					}
				}
			}
			// A single data value is widened by a relative 1e-12 on each side. At zero this adds
			// nothing, and the later zero check takes over.
			if(  min == max )
			{
				double tempN = Math.Abs( min * roundN );
				min -= tempN;
				max += tempN;
			}

			double deltaX = 0.0;
			string oldNF = null;

			this.annotation.DefaultAnnoFormatString = "";
			// For date formats, an empty DateManual string gets a default pattern chosen from the
			// range. deltaX becomes the smallest date step for the format.
			if( istimeFormat ) // Date/Time
			{
                oldNF = AnnoFormatString;

                if (AnnoFormat.Equals(FormatEnum.DateManual) && oldNF.Length == 0)
                {
                    oldNF = DateTimeAnnotation.getDefDateFormatString(max, min);
                    annotation.DefaultAnnoFormatString = oldNF;
                }
				deltaX = DateTimeAnnotation.getMinDt( 0 , (C1.Win.DorviRoBase.AnnotationFormatEnum)AnnoFormat, oldNF );
			}

            double currRange = max - min;
            rangeExponent = ChartDrawing.getExponent(currRange);

            // Automatic bounds are moved outward onto round values. For example, with
            // rangeExponent 1, data from 0.13 to 0.87 becomes 0.1..0.9. Date bounds are aligned to
            // deltaX slots instead.
            if (autoMax)
            {
                if (istimeFormat)
                {
                    double tempi = DateTimeAnnotation.getClosestTime(max, deltaX, true);
                    if (tempi < max)
                        tempi += deltaX;
                    if (tempi > max)
                        max = tempi;
                }
                else
                {
                    double tempi = roundUp(-rangeExponent, max);
                    if (!(double.IsNaN(tempi) || double.IsInfinity(tempi)))
                        max = tempi;
                }
            }

            if (autoMin)
            {
                if (istimeFormat)
                {
                    double tempj = DateTimeAnnotation.getClosestTime(min, deltaX, false);
                    if (tempj < min)
                        min = tempj;
                }
                else
                {
                    min = roundDown(-rangeExponent, min);
                }
            }
			// When rounding leaves a width below the relative tolerance of min, the bounds are
			// pushed apart by half the pre-rounding range each way.
			if( Math.Abs(max - min) < Math.Abs(min * roundN))
			{
                max += Math.Abs(currRange) / 2;
                min -= Math.Abs(currRange) / 2;
            }
			else
			{
                currRange = max - min;
            }

			// A range that is still zero at both ends becomes -0.5..0.5 so the axis always has
			// width.
			if( max == 0.0 && min == 0.0 )
			{
				max = 0.5;
				min = -0.5;
			}

			if( autoMajor )
			{
				//auto calculation
				int count = 0;
				// Estimates how many labels fit in 2 units from the font size and text scale, also
				// dividing by the label length when labels are unrotated. This reads _view, so it
				// needs an attached axis.
				if( this.annoRotated)
				{
					count = ChartDrawing.getCeiling( 2f / ( this._view.AxisFont.Size * this._view.TextScale )); 
				}
				else
				{
					count = ChartDrawing.getCeiling( 2f / ( this._view.AxisFont.Size * this._view.TextScale * GetMaxAnnoLength()));
				}

				if( count > 0 )
				{

                    // currRange becomes the span per label. Its exponent sets the decimals,
                    // clamped at 14.
                    currRange /= count;
                    this.annoDecimals = Math.Abs(ChartDrawing.getExponent(currRange));
					if( this.annoDecimals < 0 )
					{
						this.annoDecimals = 0;
					}
					if( this.annoDecimals > 14 )
					{
						this.annoDecimals = 14;
					}
					if( istimeFormat )
					{
                        if (currRange < deltaX)
                            _delta = deltaX;
                        else
                            _delta = DateTimeAnnotation.getMinDt(currRange, (C1.Win.DorviRoBase.AnnotationFormatEnum)AnnoFormat, oldNF);
					}
					else
					{
                        // Asks ChartDrawing.getGradation for a step, trying further calls when the
                        // step comes out smaller than the per-label span. Date formats instead use
                        // deltaX or a date step for that span.
                        _delta = ChartDrawing.getGradation(2 * currRange, -rangeExponent, true);
                        if (_delta < currRange)
                        {
                            _delta = ChartDrawing.getGradation(currRange, -rangeExponent + 1, false);
                        }
                        if (_delta < currRange)
                        {
                            _delta = ChartDrawing.getGradation(currRange);
                        }
					}

				}
				else
				{
					// When no label fits, one step covers the whole range.
					_delta = max - min;
				}
			}
			if( autoMinor )
			{
                _delta2 = _delta * 0.5;
			}
            // The view receives the range as a start and a length, for example 0.1 and 0.8 for
            // 0.1..0.9.
            _view.SetAxisRange(AxisType, min, max - min);
		}

		/// <summary>
		/// Space the axis needs: 1.3 × (title height + annotation extent) + annoGap, with width at
		/// least 2. For example, title 0.1, annotations 0.2 and gap 0.06 give 0.45.
		/// </summary>
		internal SizeF MeasureAxis(System.Drawing.Graphics g )
		{
			SizeF annoSize = measureAnnotations( g );
			SizeF size = this._view.MeasureLabel(g, this.Text, _view.AxisTitleFont);

			if( annoRotated )
			{
				size.Height = 1.3f *( size.Height + annoSize.Width ) + annoGap;
			}
			else
			{
				size.Height = 1.3f *( size.Height + annoSize.Height )+ annoGap;
			}

			size.Width = Math.Max(size.Width, 2 );
			return size;
		}

		/// <summary>
		/// Largest width and largest height over the labels that would be drawn, each taken
		/// separately. For Values, only the highest and lowest major multiples inside the range are
		/// measured, each with a leading "0," added to the text.
		/// </summary>
		private SizeF measureAnnotations(System.Drawing.Graphics g )
		{
			SizeF result = SizeF.Empty;
			SizeF size = SizeF.Empty;
			double value;

            switch (annoMethod)
			{
				case AnnotationMethodEnum.Values:
                    double tempi = _delta * Math.Floor(max / _delta);
                    double tempj = _delta * Math.Ceiling(min / _delta);

                    result = _view.MeasureLabel(g, "0," + annotation.getAnnoFormatString(tempi), _view.AxisFont);
                    SizeF minSize = _view.MeasureLabel(g, "0," + annotation.getAnnoFormatString(tempj), _view.AxisFont);

					if(minSize.Width > result.Width ) { result.Width = minSize.Width; }
					if(minSize.Height > result.Height ) { result.Height = minSize.Height; }

					break;
				case AnnotationMethodEnum.ValueLabels:
					foreach( Chart3DAxisLabel label in Labels )
					{
						if( IsInRange( label.AxisValue ) )
						{
							size = this._view.MeasureLabel(g, label.Text, _view.AxisFont);
							if(size.Width > result.Width ) { result.Width = size.Width; }
							if(size.Height > result.Height ) { result.Height = size.Height; }
						}
					}
					break;
				case AnnotationMethodEnum.DataLabels:
					Chart3DData data = __3d.ChartGroups[0].ChartData;
					Chart3DDataSetGrid grid = null;
                    if (data.Set is Chart3DDataSetGrid)
                    {
						grid = (Chart3DDataSetGrid)data.Set;
                    }
					if( grid != null )
					{
						if( axisType == AxisTypeEnum.AxisY )
						{
							foreach( Chart3DDataLabel dataLabel in __3d.ChartGroups.RowLabels )
							{
								value = grid.GetRowValueInternal( dataLabel.Index );
								if( IsInRange( value ) && ! dataLabel.Text.Equals( string.Empty ) )
								{
									size = this._view.MeasureLabel(g, dataLabel.Text, _view.AxisFont);
									if(size.Width > result.Width ) { result.Width = size.Width; }
									if(size.Height > result.Height ) { result.Height = size.Height; }
								}
							}
						}
						else if( axisType == AxisTypeEnum.AxisX )
						{
							foreach( Chart3DDataLabel dataLabel in __3d.ChartGroups.ColumnLabels )
							{
								value = grid.GetColumnValueInternal( dataLabel.Index );
								if( IsInRange( value ) && ! dataLabel.Text.Equals( string.Empty ) )
								{
									size = this._view.MeasureLabel(g, dataLabel.Text, _view.AxisFont);
									if(size.Width > result.Width ) { result.Width = size.Width; }
									if(size.Height > result.Height ) { result.Height = size.Height; }
								}
							}
						}
					}
					break;
			}
			return result;
		}
		#endregion

		#endregion

		#region stuffs
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Does nothing until attached, which lets deserialization set properties without
			// recalculating.
			if( _area != null)
			{
				RecalculateRange();
				_area.Invalidate();
			}
		}

		internal bool IsDefault()
		{
			// True only when every flag, style, label, title and format setting holds its default.
			// The range and steps are not compared themselves; they count as default while their
			// auto flags are set.
			if ( 
				autoMajor && autoMin && autoMax && autoMinor && visible && (
				! gridX  && ! gridY  && ! gridZ &&
				! annoRotated && 
				labels.Count == 0 && title.Length == 0 && gridStyle.isDefault && 
				annoMethod == AnnotationMethodEnum.Values && annoPosition == AnnoPositionEnum.Both 
                && annotation.AnnoFormat == C1.Win.DorviRoBase.AnnotationFormatEnum.NumericGeneral && annotation.AnnoFormatString.Length == 0 && annotation.AnnotationRotation == 0))
			{
				return true;
			}
			return false;
		}
		#endregion
	}
}
