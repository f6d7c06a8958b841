#if !SILVERLIGHT
using System;
using System.Collections.Generic;
using System.Linq;

using C1.WPF.RichTextBox.Documents;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// A base class for all of the views that operate on the basis of a flow layout algorithm
	/// </summary>
	public class C1FlowView : C1TextElementView
    {
        private bool _invalidWidths = true;
        private List<C1Line> _lines;
        private double _minimumWidth;
        private double _preferredWidth;

        /// <summary>
        /// Initializes a new FlowView on the given text element
        /// </summary>
        /// <param name="viewManager"></param>
        /// <param name="element"></param>
        public C1FlowView(C1RichTextViewManager viewManager, C1TextElement element)
            : base(viewManager, element)
        {
            _lines = new List<C1Line>();
        }

		/// <summary>
		/// Gets all of the lines in the flow
		/// </summary>
		public IEnumerable<C1Line> Lines
		{
			get 
			{
				return _lines;
			}
		}

		/// <summary>
		/// Provides the preferred width of the view, considering no horizontal space constraints
		/// </summary>
		internal override double PreferredWidth
		{
			get 
			{
				if (_invalidWidths)
				{
					UpdateWidths();
					_invalidWidths = false;
				}

				return _preferredWidth;
			}
		}

		/// <summary>
		/// Provides the minimum width of the view
		/// </summary>
		internal override double MinimumWidth
		{
			get 
			{
				if (_invalidWidths)
				{
					UpdateWidths();
					_invalidWidths = false;
				}

				return _minimumWidth;
			}
		}

		/// <summary>
		/// Updates width fields
		/// </summary>
		private void UpdateWidths()
		{
			_preferredWidth = _minimumWidth = 0;
			
			//Minimum width should be at least as wide as ...
			double curFragMinWidth = 0;
			double curLinePrefWidth = 0;
			C1LineFragment prevFrag = null;
			foreach (C1Line line in _lines)
			{
				foreach (C1LineFragment curFrag in line.Fragments)
				{
					if (prevFrag != null && C1Line.IsLineBreakOpportunity(prevFrag, curFrag))
					{
						_minimumWidth = Math.Max(_minimumWidth, curFragMinWidth);
						curFragMinWidth = 0;
					}

					if (curFrag.Element is C1Block)
					{
						_minimumWidth = Math.Max(curFrag.View.MinimumWidth, _minimumWidth);
						curFragMinWidth = 0;
					}
					else
					{
						curFragMinWidth += curFrag.Width;
					}

					prevFrag = curFrag;
				}

				if (prevFrag.Element is C1Block)
				{
					curLinePrefWidth = prevFrag.View.PreferredWidth;
				}
				else
				{
					curLinePrefWidth += line.TotalWidth;
				}

				if (line.ForceBreak)
				{
					_preferredWidth = Math.Max(curLinePrefWidth, _preferredWidth);
					curLinePrefWidth = 0;
				}
			}

			_preferredWidth = Math.Max(curLinePrefWidth, _preferredWidth);

			_minimumWidth = Math.Max(curFragMinWidth, _minimumWidth);
		}

		/// <summary>
		/// Gets all of the lines between provided y-coordinates (exclusive of bottom)
		/// </summary>
		/// <param name="top">Top y-coordinate</param>
		/// <param name="bottom">Bottom y-coordinate</param>
		/// <returns></returns>
		public IEnumerable<C1Line> GetLinesBetween(double top, double bottom)
		{
            foreach (C1Line line in _lines.FindRange(i => i.Top, i => i.Top + i.Height, top, bottom))
            {
                if(line.Top + line.Height > top || line.Height == 0)
                {
                    yield return line;
                }
            }
		}

		/// <summary>
		/// Determines the position closest to the provided coordinates
		/// </summary>
		/// <param name="point">The point from which to derive a position</param>
		/// <returns></returns>
		internal override C1TextPointer GetPositionFromPoint(Point point)
		{
			if (_lines.Count == 0)
			{
				return Element.ContentStart;
			}

			//Locate the line where point is somewhere between the top and bottom of the line.
			//If that doesn't work, use the closest line
			int index = _lines.FindValue(i => i.Top, i => i.Top + i.Height, point.Y);
			index = Math.Max(0, Math.Min(index, (_lines.Count - 1)));
			
			C1Line line = _lines[index];
			
            return line.GetPositionFromPoint(point);
		}

		/// <summary>
		/// Finds the text element under the coordinates provided
		/// </summary>
		/// <param name="point">The point at which to lookup the text element</param>
		/// <returns></returns>
		internal override C1TextElement GetElementFromPoint(Point point)
		{
			if (_lines.Count == 0)
			{
				return Element;
			}

			//Locate the line where point is somewhere between the top and bottom of the line.
			//If that doesn't work, use the closest line
			int index = _lines.FindValue(i => i.Top, i => i.Top + i.Height, point.Y);
			if (index < 0 || index >= _lines.Count)
            {
                return Element;
            }

			C1Line line = _lines[index];

			if (line.Left > point.X || (line.Left + line.FinalWidth) < point.X)
			{
				return Element;
			}

			return line.GetElementFromPoint(point);
		}

		/// <summary>
		/// Returns relative bounds to the given caret position.
		/// </summary>
		/// <param name="position"></param>
		/// <returns></returns>
		internal override Rect GetRectFromPosition(C1TextPointer position)
		{
			if (_lines.Count == 0 )
			{
				return new Rect(Origin, Origin);
			}
            
			//Locate the line where point is somewhere between the top and bottom of the line.
			//If that doesn't work, use the closest line
			int index = _lines.FindValue(l => l.Start, l => l.End, position);
			index = Math.Max(Math.Min(index, _lines.Count - 1), 0);

			C1Line line = _lines[index];

			//Validate layout ?
			if(!line.ValidLayout)
			{
				ViewManager.Layout();
                //Recurse
                return GetRectFromPosition(position);
			}

			C1LineFragment fragment = line.FindFragment(position);
			C1Run run = fragment.Element as C1Run;
            if (run != null)
			{
				if(fragment.Element != position.Element)
				{
					position = fragment.Start;
				}
				double xOffset = fragment.Left;

				if (position.Offset != fragment.End.Offset)
				{
					xOffset += TextHelper.Measure(run, fragment, fragment.Start.Offset, position.Offset);
                }
                else if(position > fragment.Start)
				{
					xOffset += fragment.Width;
				}

				bool direction = line.IsRTL;
				if (direction)
				{
					xOffset = line.TotalWidth - line.PunctuationWidth - xOffset;
				}

				return new Rect(xOffset, fragment.Parent.Top, 0, fragment.Parent.Height);
			}
			else
			{
				return fragment.View.GetRectFromPosition(position);
			}
		}

		/// <summary>
		/// Gets the position on the nearest next line at the given coordinate
		/// </summary>
		/// <param name="dir">Line direction</param>
		/// <param name="position">Caret position</param>
		/// <param name="xCoord">X-Coordinate</param>
		/// <returns></returns>
		internal override C1TextPointer GetPositionInNextLine(LogicalDirection dir, C1TextPointer position, float xCoord)
		{
			if(_lines.Count == 0)
			{
				return position;
			}

			int index = _lines.FindValue(l => l.Start, l => l.End, position);
			index = Math.Max(Math.Min(index, _lines.Count - 1), 0);

			C1Line line = _lines[index];

			C1LineFragment frag = line.FindFragment(position);
            
			C1TextPointer posInLine = frag.View.GetPositionInNextLine(dir, position, xCoord);

			if (position != posInLine)
			{
				return posInLine;
			}

			C1Line lineNext = dir == LogicalDirection.Forward ? line.Next : line.Previous;
			if (lineNext != null)
			{
				//Search in the next line
				return lineNext.GetPositionFromPoint(new Point(xCoord, lineNext.Top + (dir == LogicalDirection.Forward ? 0 : lineNext.Height)));
			}

			// no next line, return current position
			return position;
		}

		/// <summary>
		/// Gets the line containing this caret position
		/// </summary>
		/// <param name="position">Caret position</param>
		/// <returns></returns>
		internal override C1Line GetLine(C1TextPointer position)
		{
			if (_lines.Count == 0)
			{
				return null;
			}
			
			//Locate the line where point is somewhere between the top and bottom of the line.
			//If that doesn't work, use the closest line
			int index = _lines.FindValue(l => l.Start, l => l.End, position);
			index = Math.Max(Math.Min(index, _lines.Count - 1), 0);

			C1Line line = _lines[index];

			C1LineFragment fragment = line.FindFragment(position);
            
			return fragment.View.GetLine(position) ?? line;
		}

		#region Layout

		/// <summary>
		/// Performs layout for the flow view by filling lines
		/// </summary>
		/// <param name="context"></param>
		internal override void Layout(LayoutContext context)
		{
			int lineIndex = 0;

			double newTop = 0;
			C1TextPointer pos = Element.ContentStart.GetPositionAtOffset(1);
			
			double desiredWidth = 0;

			double pageHeight = newTop;
			Size available = GetAvailableSize(newTop + Origin.Y);

			bool justify = Element.GetValue( C1Block.TextAlignmentProperty) == C1TextAlignment.Justify;

			// use available size and aligned element width to calculate where to wrap lines
			while (pos != null && pos < Element.ContentEnd)
			{
				// self-focusing: reuse lines when possible
				C1Line line = lineIndex < _lines.Count ? _lines[lineIndex] : null;

				if (line != null && line.ValidLayout)
					if (line.Next == null || line.Next.ValidLayout)
						if(line.AvailableWidth == available.Width && line.Start == pos && !line.SpansPresenters && newTop + line.Height <= (pageHeight + available.Height))
						{
							line.RelativeTop = newTop;
							newTop += line.Height;
							pos = line.End;
							lineIndex++;
							continue;
						}
				
				line = FlowLine(ref pos, lineIndex, newTop, available.Width, justify, context);
                // Only add this line if it has any content. Failing to do this can lead to an infinite loop
                if (line.Fragments.Count() > 0)
                {
                    _lines.Insert(lineIndex, line);
                    if (lineIndex > 0)
                    {
                        line.Previous = _lines[lineIndex - 1];
                    }

                    lineIndex++;

                    int lineDel = lineIndex;
                    while (lineDel < _lines.Count && pos >= _lines[lineDel].End)
                    {
                        lineDel++;
                    }

                    _lines.RemoveRange(lineIndex, lineDel - lineIndex);

                    if (lineIndex < _lines.Count)
                    {
                        line.Next = _lines[lineIndex];
                    }
				    
                    newTop += line.Height;
                }

				//determine if we're going to overrun the current presenter height
				if (newTop > (pageHeight + available.Height) || (line.ForcePageBreak && !double.IsInfinity(available.Height)))
				{
					line.SpansPresenters = line.CanSpanPresenters;

					if (line.Top != ViewManager.GetPresenterTop(line.Top))
					{
						if(!line.CanSpanPresenters || line.ForcePageBreak)
						{	
							//remove the most recent addition to the lines
							// self-focusing: preserve line for reuse later
							pos = line.Start;
							lineIndex--;
							newTop = pageHeight + available.Height;
						}
					}

					pageHeight = newTop;
					available = GetAvailableSize(newTop + Origin.Y);
				}

				desiredWidth = Math.Max(desiredWidth, line.Width);
				if (pos.Element == Element)
				{
					pos.GetPositionAtOffset(1);
				}
			}

			// self-focusing: remove dirty lines past visual end
			_lines.RemoveRange(lineIndex, _lines.Count - lineIndex);

			if (_lines.Any())
			{
				C1Line last = _lines.Last();
				last.Next = null;
				DesiredSize = new Size(desiredWidth, last.RelativeTop + last.Height);
			}
			else
			{
				DesiredSize = new Size();
			}

			_invalidWidths = true;
		}

		/// <summary>
		/// Fills a line based on the presenter width and content
		/// </summary>
		/// <param name="position"></param>
		/// <param name="top"></param>
		/// <param name="availableWidth"></param>
		/// <returns></returns>
		private C1Line FlowLine(ref C1TextPointer position, int lineIndex, double top, double availableWidth, bool justify, LayoutContext context)
		{
			availableWidth = Math.Max(availableWidth, 1);
			C1Line line = new C1Line(this) { RelativeTop = top, AvailableWidth = availableWidth, Start = position};

			if (lineIndex == 0)
			{
				Indent(line);
			}

            while (position != null && position < Element.ContentEnd)
			{
				if (position.Element != Element)
				{
                    C1TextElementView fView = FindChildView(position.Element);
                    position = fView.LayoutInline(line, position, context);
                }
                else
                {
                    position = position.GetPositionAtOffset(1);
                }

                if (line.Width >= availableWidth || line.ForceBreak)
				{
					if (!line.ForceBreak)
					{
                        if (line.Break())
                        {
                            position = line.Fragments.Last().End;
                            if (position == position.Element.ContentEnd)
                            {
                                position = position.GetPositionAtOffset(1);
                            }
                        }

                        if (justify)
						{
							line.Justify();
						}
					}
					break;
				}
			}
			line.End = new C1TextPointer(position.Element, position.Offset, LogicalDirection.Backward);
			return line;
		}

		/// <summary>
		/// Invalidates all of the lines between provided start and end
		/// </summary>
		/// <param name="range"></param>
        internal override double InvalidateLayout(C1TextRange range)
		{
			int first = _lines.FindValue(l => l.Start, l => l.End, range.Start);

            if (first >= _lines.Count)
        {
                base.InvalidateLayout(range);
                return Origin.Y + DesiredSize.Height; ;
			}

			first = Math.Max(first, 0);

			for (int i = first; i < _lines.Count && _lines[i].Start <= range.End; i++)
			{
				_lines[i].ValidLayout = false;
			}

            base.InvalidateLayout(range);
			return _lines[first].Top;
		}

        private void Indent(C1Line line)
        {
            double indent = Element.GetValue<double>(C1Block.TextIndentProperty);

            if (indent > 0)
            {
                // Attached TextIndent is better off controlled by the respective C1Block
                if (Element.Children.FirstOrDefault() is C1Inline)
                {
                    C1TextElementView fView = Children.First();
                    C1LineFragment frag = new C1LineFragment(fView)
                    {
                        Width = indent,
                        Whitespace = true,
                        FixedWidth = true,
                        IsMargin = true,
                        NoBreakAfter = true
                    };

                    line.Add(frag);
                }
            }
        }
		#endregion Layout

		#region Paint

		/// <summary>
		/// Paints the FlowView
		/// </summary>
		/// <param name="context"></param>
		internal override void PaintOverride(C1PaintingContext context)
		{
			List<C1Line> lines = GetLinesBetween(context.Viewport.Top, context.Viewport.Bottom).ToList();

            if (lines.Count == 0)
            {
                return;
            }

            if (!ViewManager.ValidLayout(lines.Last().End))
			{
                context.Presenter.InvalidateMeasure();
				return;
			}

            foreach (C1Line line in lines)
            {
                line.ValidPaint = line.Canvas != null && !line.SpansPresenters;
                if (!line.ValidPaint)
                {
                    line.Canvas = new System.Windows.Controls.Canvas();
                }
				
                var viewPainted = new Dictionary<C1TextElement, bool>();

                for (int index = 0; index < line.Fragments.Count(); index++)
                {
                    C1LineFragment frag = line.Fragments.ElementAt(index);
				
                    Stack<C1TextElement> painters = new Stack<C1TextElement>();
				
                    // Establish the paint order, from the top of the element stack - down
                    for (C1TextElement current = frag.Element; current != Element; current = current.Parent)
                    {
                        if (viewPainted.ContainsKey(current))
                        {
                            continue; //this view has already been painted. (Could even check root and break the loop).
                        }
                        else
                        {
                            viewPainted[current] = true;
                            painters.Push(current);
                        }
                    }

                    while (painters.Count > 0)
                    {
                        ViewManager.GetView(painters.Pop()).PaintInline(context, line, index);
                    }
                }
                line.CleanPaint();

                if (ViewManager.Painter != null)
                {
                    ViewManager.Painter.PaintInline(context, line);
                }

                if (line.Canvas.Children.Count > 0)
				{
                    double indent = Element.GetValue<double>(C1Block.TextIndentProperty);
                    if (line == lines[0] && indent < 0) {
                        line.NegativeIndent = indent;
                    }
                    //Puts the line on the presenter
                    context.Presenter.Paint(line.Left, line.Top, false, line.Canvas);
                }
            }

            if (context.ViewManager != null && context.ViewManager.Document != null && context.ViewManager.Document.RichTextBox != null)
            {
                var rtb = context.ViewManager.Document.RichTextBox;
                rtb.LastFlowDirection = rtb.FlowDirection;
            }
		}

		#endregion Paint
	}
}
#endif
