/*
 * Lays out styled text runs and embedded objects into lines with tab stops, measuring glyphs
 * through GDI on a device context and positioning every line in rotated coordinates. ApplyLayout
 * is the main path: it takes an HDC, attaches each run (StyledText reads font metrics through the
 * Hdc property), measures per-character widths, breaks the text into Segment lines, measures and
 * positions them, then counts how many fit. Drawing, hit-testing and caret queries call
 * GetLineMetrics again, which re-measures a line at the target DPI and rescales or justifies its
 * widths to match the base-unit layout. The hdc field is shared state: it is non-zero only between
 * GetHdc and ReleaseHdc inside ApplyLayout, GetSegmentCorners, GetLineText and GetCaretPoint, so
 * anything that reads Hdc must run inside one of those calls.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Text;
using C1.FenleVel;
using C1.Util.Win;

// <summary>
//	 Разметка текста с позициями табуляции в пикселях устройства
// </summary>
internal class TabLayout : RenderItemBase<int>
{
	// <summary>
	//	Коэффициент уменьшения шрифта для верхних и нижних индексов
	// </summary>
	internal const float SuperscriptScale = 1.5f;

	/// <summary>
	/// Extra line height per font family as a fraction of the font height; StyledText.Measure adds
	/// Round(height * factor), so a "Courier New" run with tmHeight 20 gets 20 + Round(3.1) = 23.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, double> lineSpacingCorrections;
	/// <summary>
	/// Indent in base units, set at the start of ApplyLayout; its sign decides in GetIndent whether
	/// it applies to first lines or to continuation lines.
	/// </summary>
	private int baseIndent;
	/// <summary>
	/// Device context used while measuring; zero outside the Get/Release pairs, and exposed to the
	/// run classes through the Hdc property.
	/// </summary>
	private IntPtr hdc;

	static TabLayout()
	{
		lineSpacingCorrections = new System.Collections.Generic.Dictionary<string, double>();

		// For some fonts we need increase line interval
		lineSpacingCorrections.Add("Courier New", 0.155);
	}

	#region Преобразование координат
	// <summary>
	//	 Преобразовать размер из базовых единиц в пиксели устройства
	// </summary>
	private int ToDevice(int value, float dpi)
	{
		// Scales a base-unit size by dpi / CreationDpi and rounds, e.g. 100 at CreationDpi 96
		// drawn at 300 dpi gives Round(312.5).
		return Utils.Round(value * dpi / this.CreationDpi);
	}

	// <summary>
	//	 Преобразовать размер из единиц измерения в базовые единицы
	// </summary>
	private int ToBase(double value)
	{
		// Converts from ResolvedUnitType to pixels at DpiValue and rounds, so base units are whole
		// pixels at the layout resolution.
		return Utils.Round(Utils.ConvertUnits(value, ResolvedUnitType,
			UnitTypeEnum.Pixel, DpiValue, DpiValue));
	}

	// <summary>
	//	 Преобразовать размер из базовых единиц в единицы измерения
	// </summary>
	private double FromBase(int value)
	{
		// Inverse of ToBase, but without rounding, so results handed back to callers keep their
		// fraction.
		return Utils.ConvertUnits(value, UnitTypeEnum.Pixel,
			ResolvedUnitType, DpiValue, DpiValue);
	}

	// <summary>
	//	 Преобразовать размер в сотые доли размера шрифта
	// </summary>
	private double ToFontUnits(int value, float fontSize)
	{
		// Gives hundredths of the font size: pixels to inches at CreationDpi, times 72 for points,
		// times 100 over the point size; 16 px at 96 dpi with a 12 pt font gives 0.1667 in, 12 pt,
		// then 100.
		return Utils.ConvertUnits(value, UnitTypeEnum.Pixel,
			UnitTypeEnum.Inch, this.CreationDpi, 0f) * 72 * 100 / fontSize;
	}

	// <summary>
	//	 Преобразовать точку из пикселей в единицы измерения
	// </summary>
	private PointD ToPagePoint(Point point)
	{
		// Converts a base-unit pixel point into the page units, using DpiValue for every
		// resolution argument.
		return Utils.ar((PointD)point, UnitTypeEnum.Pixel, ResolvedUnitType, DpiValue, DpiValue, DpiValue, DpiValue);
	}

	// <summary>
	//	 Повернуть точку в соответствии с текущими настройками
	// </summary>
	private Point Rotate(Point point)
	{
		// Applies the standard rotation matrix with CosAngle and SinAngle in a Y-up frame; callers
		// flip Y afterwards by subtracting from their origin.
		Point result = Point.Empty;
		result.X = Utils.Round(point.X * CosAngle - point.Y * SinAngle);
		result.Y = Utils.Round(point.X * SinAngle + point.Y * CosAngle);
		return result;
	}
	#endregion

	// <summary>
	//	 Компоновка на отдельные строки
	// </summary>
	private void BreakLines(int[] widths)
	{
		// Greedy word wrap that adds one Segment per outer pass until every character is consumed;
		// each pass starts at the indent of the line about to be added, which is why GetIndent
		// receives the current LineCollection count.
		for (int pos = 0; pos < widths.Length;)
		{
			int start = pos;
			TabAlignmentEnum alignment = TabAlignmentEnum.Left;
			int indent = this.GetIndent(this.LineCollection.Count);
			int tabStart = indent;
			int tabPos = indent;
			int current = indent;
			int width = 0;
			int wordLength = 1;
			// Scans one line, stopping at a CR or LF or when a word would push current past
			// Value1.
			while (pos < widths.Length && PlainText[pos] != '\r' && PlainText[pos] != '\n')
			{
				if (PlainText[pos] == '\t')
				{
					int tab = 0;
					// Finds the first tab stop strictly to the right of current; if none is left,
					// the tab character falls through and is measured like an ordinary word.
					while (tab < this.TabStops.Count && this.GetTabPosition(tab) <= current)
						tab++;
					if (tab < this.TabStops.Count)
					{
						// A stop beyond Value1 consumes the tab and ends the line there, so the
						// text after it starts the next line.
						if (this.GetTabPosition(tab) > this.Value1)
						{
							pos++;
							break;
						}
						tabStart = current;
						tabPos = this.GetTabPosition(tab);
						alignment = this.TabStops[tab].e;
						current = tabPos;
						width = 0;
						pos++;
						continue;
					}
				}

				// Получить длину слова
				byte charClass;
				// The word length comes from the character classes, so a whole word is either
				// added to the line or left for the next one.
				TextLayoutBase.GetCharClassAt(PlainText, pos, out wordLength, out charClass);

				// Определить реальную длину слова
				for (int k = 0; k < wordLength; k++)
					width += widths[pos + k];

				// Получить новую позицию
				switch (alignment)
				{
				// Center keeps the text centered on tabPos while its left half stays right of
				// tabStart; with tabPos 100, tabStart 80 and width 50, 100 - 25 = 75 < 80, so
				// current becomes 80 + 50 = 130.
				case TabAlignmentEnum.Center:
					if (tabPos - width / 2 >= tabStart)
						current = tabPos + width / 2;
					else
						current = tabStart + width;
					break;

				// Right makes the text end at tabPos until it grows past the gap, then it is
				// pushed right from tabStart.
				case TabAlignmentEnum.Right:
					if (tabPos - width >= tabStart)
						current = tabPos;
					else
						current = tabStart + width;
					break;

				// Left (also the state before any tab): width accumulates from the tab onward, so
				// current is tabPos plus everything measured since then.
				default:
					current = tabPos + width;
					break;
				}

				// Если вышли за границы области, то перевод строки
				if (current > this.Value1)
					break;

				// Only a word that fit advances pos; a break above leaves pos at the start of the
				// word that overflowed.
				pos += wordLength;
			}

			// Был ли явный перевод строки
			bool lineBreak = pos < widths.Length && (PlainText[pos] == '\r' || PlainText[pos] == '\n');

			// Строка не поместилась целиком
			if (pos < widths.Length && PlainText[pos] != '\r' && PlainText[pos] != '\n')
			{
				// Если это первое слово в строке, то включить его в эту строку
				if (pos == start)
					pos += wordLength;
				else
					this.WrapFrom(start, ref pos);
			}

			// Исключить символ конца строки из конца текущей строки
			int end = pos;
			// end is taken before the break is skipped, so the Segment length excludes the CR/LF
			// while its full length covers it and the next pass starts after it.
			TextLayoutBase.SkipLineBreak(PlainText, ref pos);

			// Исключаем завершающие пробелы
			int trimmed = end;
			// Trailing spaces are excluded only from the trimmed length; they stay in the line's
			// text and in its full length.
			while (trimmed > start && PlainText[trimmed - 1] == ' ')
				trimmed--;

			// Запомнить результат
			this.LineCollection.Add(new Segment(start, end - start, pos - start, trimmed - start, lineBreak));
		}
	}

	// <summary>
	//	 Получить шаг строки с учетом межстрочного интервала
	// </summary>
	private int GetLineAdvance(Segment line)
	{
		// Distance to the next line: j scaled by ScaleFactor and rounded, e.g. j 20 with
		// ScaleFactor 1.5 gives 30.
		return Utils.Round(line.j * ScaleFactor);
	}

	// <summary>
	//	 Получить размер отступа слева в базовых единицах для данной строки
	// </summary>
	private int GetIndent(int line)
	{
		if (line == 0 && this.IsWrapped || line > 0 && this.Lines[line - 1].HasLineBreak)
			return baseIndent >= 0 ? baseIndent : 0;
		return baseIndent >= 0 ? 0 : Math.Abs(baseIndent);
	}

	// <summary>
	//	 Получить положение позиции табуляции в базовых единицах
	// </summary>
	private int GetTabPosition(int index)
	{
		// Tab stop positions are converted from page units on every call rather than cached.
		return this.ToBase(this.TabStops[index].d);
	}

	// <summary>
	//	 Получить текст строки
	// </summary>
	private string GetLineString(Segment line)
	{
		// Uses the line's segment length from the base class, so a trailing CR/LF is not part of
		// the string.
		return PlainText.Substring(line.StartIndex, base.GetSegmentLength(line));
	}

	// <summary>
	//	 Получить углы прямоугольника с учетом поворота и смещения
	// </summary>
	private void GetCorners(int originX, int originY, int shiftX, int shiftY, int left, int top, int width, int height,
		out Point p1, out Point p2, out Point p3, out Point p4)
	{
		// Builds a rectangle in a Y-up frame, with p1 top-left, p2 top-right, p3 bottom-right and
		// p4 bottom-left, so the four points form a closed quad in order for Polygon and
		// GraphicsPath.
		p1 = Point.Empty;
		p2 = Point.Empty;
		p3 = Point.Empty;
		p4 = Point.Empty;

		p1.X = left;
		p1.Y = top;
		p3.X = left + width;
		p3.Y = top - height;
		p2.X = p3.X;
		p2.Y = p1.Y;
		p4.X = p1.X;
		p4.Y = p3.Y;

		// Each corner is rotated about (0,0), moved to originX, flipped on Y against originY into
		// Y-down device space, and finally shifted by the caller's offset.
		p1 = this.Rotate(p1);
		p1.X += originX;
		p1.Y = originY - p1.Y;
		p1.X += shiftX;
		p1.Y += shiftY;

		p2 = this.Rotate(p2);
		p2.X += originX;
		p2.Y = originY - p2.Y;
		p2.X += shiftX;
		p2.Y += shiftY;

		p3 = this.Rotate(p3);
		p3.X += originX;
		p3.Y = originY - p3.Y;
		p3.X += shiftX;
		p3.Y += shiftY;

		p4 = this.Rotate(p4);
		p4.X += originX;
		p4.Y = originY - p4.Y;
		p4.X += shiftX;
		p4.Y += shiftY;
	}

	#region Выравнивание строки
	// <summary>
	//	 Выравнивание строки по позициям табуляции
	// </summary>
	private void AlignTabs(int line, int[] widths, int widthOffset, int textOffset, int length, bool collectMarkers,
		out int lineWidth, out System.Collections.Generic.List<TabMarker> markers)
	{
		// Applies the same tab rules as BreakLines, one character at a time, and writes the real
		// width of every tab character back into widths so later drawing advances by it;
		// widthOffset indexes widths and textOffset indexes PlainText, which lets this work on the
		// whole-text array or on a line-local one.
		lineWidth = 0;
		markers = null;

		// Если нет позиций табуляции, то сразу результат
		if (TabStops.Count <= 0)
		{
			// Without tab stops each tab keeps the width MeasureCharWidths gave it, four average
			// character widths.
			for (int k = 0; k < length; k++)
				lineWidth += widths[k + widthOffset];
			return;
		}

		// Выровнять по табуляции
		TabAlignmentEnum alignment = TabAlignmentEnum.Left;
		int indent = GetIndent(line);
		int tabStart = indent;
		int tabPos = indent;
		int current = indent;
		int width = 0;
		// -1 means no tab has been placed yet, so there is no earlier tab width to correct.
		int lastTab = -1;

		// Пройти по всей строке
		for (int pos = 0; pos < length;)
		{
			// Если это символ табуляции
			if (PlainText[pos + textOffset] == '\t')
			{
				// Найти следующую позицию табуляции
				int tab = 0;
				while (tab < TabStops.Count && this.GetTabPosition(tab) <= current)
					tab++;

				// With no stop further right, the tab is treated as an ordinary character and its
				// measured width is added.
				if (tab < TabStops.Count)
				{
					// Обновить ширину предыдущей табуляции
					if (lastTab >= 0)
						widths[lastTab + widthOffset] = current - tabStart - width;

					// Запомнить символ заполнения
					if (collectMarkers)
					{
						if (markers == null)
							markers = new System.Collections.Generic.List<TabMarker>();
						// Marker positions are counted from the start of the line, which is the
						// convention DrawText and MeasureText use when they look markers up.
						markers.Add(new TabMarker(pos, this.TabStops[tab].f));
					}
					lastTab = pos;
					tabStart = current;
					tabPos = this.GetTabPosition(tab);
					alignment = this.TabStops[tab].e;
					current = tabPos;
					width = 0;

					// Пропустить символ табуляции
					pos++;
					continue;
				}
			}

			// Определить новую длину строки
			width += widths[pos + widthOffset];

			// Получить новую позицию
			switch (alignment)
			{
			// Same Center rule as in BreakLines, applied one character at a time.
			case TabAlignmentEnum.Center:
				if (tabPos - width / 2 >= tabStart)
					current = tabPos + width / 2;
				else
					current = tabStart + width;
				break;

			case TabAlignmentEnum.Right:
				if (tabPos - width >= tabStart)
					current = tabPos;
				else
					current = tabStart + width;
				break;

			default:
				current = tabPos + width;
				break;
			}

			// Пройти к следующему символу
			pos++;
		}

		// Результат
		lineWidth = current - indent;

		// Обновить ширину последней табуляции
		if (lastTab >= 0)
			widths[lastTab + widthOffset] = current - tabStart - width;
	}
	#endregion

	// <summary>
	//	 Рассчитать размеры строк
	// </summary>
	private void MeasureLines(int[] widths)
	{
		// Подготовить структуру для расположения на странице
		this.MapSegmentsToLines();

		// Инициализировать данные
		this.Value2 = 0;
		// Value2 through Value5 gather totals over all lines, so they restart at zero: Value2 is
		// the widest line plus its indent, Value3 the widest line, Value4 the largest g, and
		// Value5 the stacked advances of every line except the last, plus the last line's j.
		this.Value3 = 0;
		this.Value4 = 0;
		this.Value5 = 0;

		// Рассчитать высоту каждой строки
		for (int index = 0; index < this.Lines.Count; index++)
		{
			// h, g and i are rebuilt from the segments every time, so measuring again after a
			// change starts from zero.
			Segment line = (Segment)this.Lines[index];
			line.h = 0;
			line.g = 0;
			line.i = 0;

			for (int k = 0; k < line.Count; k++)
			{
				RenderItemBase<int>.ItemRenderer renderer = (RenderItemBase<int>.ItemRenderer)line[k];
				// ResetLayout is empty for both segment kinds here; the loop takes the largest cl
				// into g and the largest cm into i, and i then serves as the baseline for
				// ComputeVerticalExtent.
				renderer.ResetLayout(line, this);

				if (renderer.cl > line.g)
					line.g = renderer.cl;
				if (renderer.cm > line.i)
					line.i = renderer.cm;
			}

			int lineWidth;
			System.Collections.Generic.List<TabMarker> markers;
			// Works on the whole-text widths array with both offsets at the line start, so tab
			// widths are stored in place and line.h is the tab-aligned width without the indent.
			this.AlignTabs(index, widths, line.StartIndex, line.StartIndex, base.GetSegmentLength(line), false, out lineWidth, out markers);
			line.h = lineWidth;

			// Определить вертикальные границы сегментов
			int top = int.MaxValue;
			int bottom = int.MinValue;

			// Each segment sets its own c and widens top and bottom to cover its box.
			foreach (TextLayoutBase.LineSegment segment in line)
				((RenderItemBase<int>.ItemRenderer)segment).ComputeVerticalExtent(line, ref top, ref bottom);

			// Скорректировать сегменты с отрицательным отступом
			top = Math.Min(0, top);
			// A superscript gives a negative c; every segment is pushed down by that amount so the
			// topmost box starts at 0, e.g. a top of -5 adds 5 to each c.
			if (top < 0)
			{
				foreach (TextLayoutBase.LineSegment segment in line)
					((RenderItemBase<int>.ItemRenderer)segment).c -= top;
			}

			// Определить максимальный размер
			bottom = Math.Max(line.g, bottom);
			// g grows to cover the whole vertical extent; the j computed next divides g by the
			// cosine, or the sine when StepY is set, so g 20 at 60 degrees gives j = 20 / 0.5 =
			// 40.
			if (line.g < bottom - top)
				line.g = bottom - top;

			// Определить размер строки в базовых единицах
			if (StepY == 0)
				line.j = Math.Abs(Utils.Round(line.g / CosAngle));
			else
				line.j = Math.Abs(Utils.Round(line.g / SinAngle));

			// Скорректировать максимальные размеры
			if (this.Value3 < line.h)
				this.Value3 = line.h;
			if (this.Value4 < line.g)
				this.Value4 = line.g;

			// Value2 includes the indent because it later sizes the area for IsFirstSegment and
			// autoWidth; the last line adds its j rather than an advance so no trailing spacing is
			// counted.
			int indent = this.GetIndent(index);
			if (this.Value2 < line.h + indent)
				this.Value2 = line.h + indent;

			// Определить высоту документа
			if (index == this.LineCollection.Count - 1)
				this.Value5 += line.j;
			else
				this.Value5 += this.GetLineAdvance(line);
		}
	}

	#region Слова

	// <summary>
	//	 Определить ширины символов текста
	// </summary>
	private unsafe void MeasureCharWidths(IntPtr dc, string text, ref int[] widths, int start, StyledText style,
		float angle, bool underline, float dpiX, float dpiY, bool styleOverride)
	{
		// The font handle is disposed by the using block even if measuring throws; the old font is
		// put back before that.
		using (FontHandle font = CreateFontHandle(dc, style, angle, true, underline, dpiX, dpiY, styleOverride))
		{
			IntPtr oldFont = Win32.SelectObject(dc, font.Handle);

			// Each tab character is first given four average character widths at this DPI;
			// AlignTabs replaces that wherever a tab stop applies.
			int tabWidth = style.ScaleAverageWidth(this, dpiX) * 4;

			for (int pos = 0; pos < text.Length;)
			{
				// Обрабатывать текст частями
				int count = Math.Min(1000, text.Length - pos);
				// GetTextExtentExPoint is called with int.MaxValue as the limit so every character
				// in the chunk gets a cumulative extent.
				int fit = 0;
				Size extent = Size.Empty;
				// Text is measured in chunks of at most 1000 characters, and every extent restarts
				// at zero for each chunk.
				int[] extents = new int[count];
				string chunk = text.Substring(pos, count);
				// fixed pins the managed array so the native call can write the extents straight
				// into it.
				fixed (int* p = extents)
					Win32.GetTextExtentExPoint(dc, chunk, count, int.MaxValue, &fit, p, ref extent);

				// Определить ширины символов
				for (int k = count - 1; k > 0; k--)
				{
					// Widths are differences of cumulative extents, e.g. extents 7, 14, 22 give 7,
					// 7, 8; every character also gets the extra spacing stored in style.Hyperlink.
					if (text[pos + k] == '\t')
						widths[start + pos + k] = tabWidth + style.Hyperlink;
					else
						widths[start + pos + k] = extents[k] - extents[k - 1] + style.Hyperlink;
				}
				if (text[pos] == '\t')
					widths[start + pos] = tabWidth + style.Hyperlink;
				else
					widths[start + pos] = extents[0] + style.Hyperlink;

				// The chunk's first width is its own extent, because extents restart at each
				// chunk.
				pos += count;
			}

			Win32.SelectObject(dc, oldFont);
		}
	}

	/// <summary>
	/// A StyledText run is measured from CharCount characters of PlainText, starting at the index
	/// held in the run's Length; any other run is an ObjectRun whose dgl becomes its width.
	/// </summary>
	private void MeasureRun(TextLayoutBase.TextRun run, ref int[] widths, ref int pos)
	{
		// Пустой фрагмент
		if (run.CharCount == 0)
			return;

		StyledText text = run as StyledText;

		if (text != null)
			this.MeasureCharWidths(this.Hdc, PlainText.Substring(((TextLayoutBase.TextRun)text).Length, text.CharCount), ref widths, pos, text, (float)RotationDegrees,
				false, this.CreationDpi, this.CreationDpi, this.IsStyleOverride);
		else
		{
			ObjectRun obj = (ObjectRun)run;
			// Only the first position of an object run gets dgl; any further positions keep zero.
			widths[pos] = obj.dgl;
		}
		pos += run.CharCount;
	}
	#endregion

	// <summary>
	//	 Получить ширины всех символов
	// </summary>
	private int[] MeasureAllRuns()
	{
		// The array has one entry per PlainText character, so it is indexed by global text
		// positions.
		int[] widths = new int[this.PlainText.Length];
		int pos = 0;

		foreach (TextLayoutBase.TextRun run in this.Runs)
			MeasureRun(run, ref widths, ref pos);

		return widths;
	}

	// <summary>
	//	 Получить ширины символов строки в пикселях устройства
	// </summary>
	private int[] MeasureLine(IntPtr dc, int lineIndex, string text, float dpiX, float dpiY,
		out bool canJustify, out int lineWidth, out System.Collections.Generic.List<TabMarker> markers)
	{
		// Re-measures one line at a given device resolution into a line-local array, so drawing
		// uses device widths while the layout itself stays in base units.
		Segment line = (Segment)this.Lines[lineIndex];

		canJustify = true;

		int[] widths = new int[base.GetSegmentLength(line)];
		int pos = 0;

		for (int k = 0; k < line.Count; k++)
		{
			RenderItemBase<int>.ItemRenderer segment = (RenderItemBase<int>.ItemRenderer)line[k];

			// Empty segments are skipped, so they take no position in the width array.
			if (segment.SegmentLength == 0)
				continue;

			if (segment is TextRun)
			{
				// segment.Offset is relative to the line, which is why the line string is used
				// here rather than PlainText.
				MeasureCharWidths(dc, text.Substring(segment.Offset, segment.SegmentLength), ref widths, pos, (StyledText)segment.Run, (float)RotationDegrees, false, dpiX, dpiY, IsStyleOverride);

				// A single non-proportional run turns canJustify off for the whole line, and
				// GetLineMetrics uses that when rescaling.
				canJustify = canJustify && ((StyledText)segment.Run).IsProportional;
			}
			if (segment is Spacer)
			{
				Spacer spacer = (Spacer)segment;
				widths[pos] = this.ToDevice(spacer.ObjectWidth, dpiX);
			}

			pos += segment.SegmentLength;
		}

		// Tab widths are written into the local array from index 0 while the text is read from
		// line.StartIndex, and tab markers are collected for DrawText.
		this.AlignTabs(lineIndex, widths, 0, line.StartIndex, widths.Length, true, out lineWidth, out markers);

		return widths;
	}

	// <summary>
	//	 Получить размеры и положение строки в пикселях устройства
	// </summary>
	private void GetLineMetrics(IntPtr dc, int lineIndex, float dpiX, float dpiY,
		out string text, out int[] widths, out int lineWidth, out Size size, out Point origin,
		out int availableWidth, out int offset, out System.Collections.Generic.List<TabMarker> markers)
	{
		// Shared by drawing, painting, hit-testing and caret queries, so all of them see the same
		// device widths, offset and size for a line.
		Segment line = (Segment)this.Lines[lineIndex];

		text = GetLineString(line);

		bool canJustify;
		widths = MeasureLine(dc, lineIndex, text, dpiX, dpiY, out canJustify, out lineWidth, out markers);

		if (StepY == 0)
		{
			// When StepY is zero the line runs along X; otherwise width and height swap DPI axes.
			size = new Size(ToDevice(line.h, dpiX), ToDevice(line.g, dpiY));
			availableWidth = ToDevice(Value1, dpiX);
		}
		else
		{
			size = new Size(ToDevice(line.h, dpiY), ToDevice(line.g, dpiX));
			availableWidth = ToDevice(Value1, dpiY);
		}
		// origin is the line center taken from l and k, converted to device pixels.
		origin = new Point(ToDevice(line.l, dpiX), ToDevice(line.k, dpiY));

		// Определить необходимость выравнивания по ширине
		bool justify = (HorizontalAnchor == TextLayoutBase.AnchorMode.Center || HorizontalAnchor == TextLayoutBase.AnchorMode.Justify) && size.Width < availableWidth;
		// Lines are spread to the full width only for Center or Justify anchors when narrower than
		// the space; the last line only if IsBaselineSnapped or IsJustified, and a line ending in
		// a hard break only if IsRotatedGlyphs.
		if (justify)
		{
			if (lineIndex == Lines.Count - 1)
				justify = IsBaselineSnapped || IsJustified;
			else if (((TextLayoutBase.TextLine)line).HasLineBreak)
				justify = IsRotatedGlyphs;
		}

		int indent = GetIndent(lineIndex);
		if (justify)
		{
			// Justify and Center call DistributeJustifySpacing with different flag pairs over the
			// width left after the indent.
			if (HorizontalAnchor == TextLayoutBase.AnchorMode.Justify)
				TextLayoutBase.DistributeJustifySpacing(ref widths, availableWidth - indent, lineWidth, text, false, false);
			else
				TextLayoutBase.DistributeJustifySpacing(ref widths, availableWidth - indent, lineWidth, text, true, true);
		}
		else
		{
			// Otherwise the device widths are rescaled to the line width scaled from base units,
			// so drawn text matches the laid-out width; for example, 204 device pixels are fitted
			// into 200.
			if (lineWidth != size.Width)
				TextLayoutBase.DistributeJustifySpacing(ref widths, size.Width, lineWidth, text, !canJustify, false);
		}

		// Смещение строки в соответствии с выравниванием
		switch (HorizontalAnchor)
		{
		// Near centers the line in the space after the indent, Far puts it against the right edge,
		// and every other anchor starts it at the indent.
		case TextLayoutBase.AnchorMode.Near:
			offset = indent + (availableWidth - indent - size.Width) / 2;
			break;

		case TextLayoutBase.AnchorMode.Far:
			offset = availableWidth - size.Width;
			break;

		default:
			offset = indent;
			break;
		}

		// Lines are positioned from their center, so the offset is made relative to the middle of
		// the available width.
		offset -= availableWidth / 2;
	}

	// <summary>
	//	 Отрисовать строку
	// </summary>
	private void DrawLine(IntPtr dc, int lineIndex, float dpiX, float dpiY, int x, int y,
		Rectangle clip, ref C1Hyperlink currentLink)
	{
		int[] widths;
		string text;
		int lineWidth;
		Size size;
		Point origin;
		int availableWidth, offset;
		System.Collections.Generic.List<TabMarker> markers;
		GetLineMetrics(dc, lineIndex, dpiX, dpiY, out text, out widths, out lineWidth, out size, out origin,
			out availableWidth, out offset, out markers);

		// Определить, видна ли строка
		if (!clip.IsEmpty)
		{
			// Without rotation a plain rectangle test is enough; adding availableWidth / 2 undoes
			// the centering applied in GetLineMetrics.
			if (TextLayoutBase.FloatComparer.EQ(RotationDegrees, 0d))
			{
				Rectangle bounds = new Rectangle(x + offset + availableWidth / 2,
					y + origin.Y - size.Height / 2, size.Width, size.Height);
				if (!bounds.IntersectsWith(clip))
					return;
			}
			else
			{
				// With rotation, the line's rotated quad becomes a region that is tested against
				// the clip.
				Point p1, p2, p3, p4;
				this.GetCorners(origin.X, origin.Y, x, y, offset, size.Height / 2, size.Width, size.Height, out p1, out p2, out p3, out p4);

				using (GraphicsPath path = new GraphicsPath(new Point[] { p1, p2, p3, p4 }, TextLayoutBase.PathPointTypes))
					using (Region region = new Region(path))
					{
						if (!region.IsVisible(clip))
							return;
					}
			}
		}

		// Отрисовать строку
		int oldMode = Win32.SetBkMode(dc, 1);
		// SetBkMode is called just before with 1, and the previous mode is put back when the line
		// is done.
		Segment line = (Segment)Lines[lineIndex];
		int index, step, charPos;
		// Vertical text walks segments from last to first and widths from the end, so the drawing
		// order is reversed.
		if (IsVerticalText)
		{
			index = line.Count - 1;
			step = -1;
			charPos = widths.Length;
		}
		else
		{
			index = 0;
			step = 1;
			charPos = 0;
		}

		while (index >= 0 && index < line.Count)
		{
			RenderItemBase<int>.ItemRenderer segment = (RenderItemBase<int>.ItemRenderer)line[index];

			if (segment.SegmentLength != 0)
			{
				// Вычислить ширину сегмента
				int segmentWidth = 0;
				int segmentStart;
				// segmentStart always points at the segment's first width in the array, whichever
				// direction the walk goes.
				if (IsVerticalText)
				{
					for (int k = 0; k < segment.SegmentLength; k++)
					{
						charPos--;
						segmentWidth += widths[charPos];
					}
					segmentStart = charPos;
				}
				else
				{
					segmentStart = charPos;
					for (int k = 0; k < segment.SegmentLength; k++)
					{
						segmentWidth += widths[charPos];
						charPos++;
					}
				}

				// Вычислить область сегмента
				int top;
				int height;
				// The segment height uses the DPI of the axis across the line, which depends on
				// StepY.
				if (this.StepY == 0)
				{
					top = this.ToDevice(segment.c, dpiY);
					height = this.ToDevice(segment.Width, dpiY);
				}
				else
				{
					top = this.ToDevice(segment.c, dpiX);
					height = this.ToDevice(segment.Width, dpiX);
				}

				Point p1, p2, p3, p4;
				// The segment's top edge is measured down from the line's top at size.Height / 2,
				// by the device value of c.
				this.GetCorners(origin.X, origin.Y, x, y,
					offset, size.Height / 2 - top, segmentWidth, height, out p1, out p2, out p3, out p4);

				// Определить цвета
				Color foreColor = Color.Empty;
				Color backColor = Color.Empty;
				bool underline = false;

				// Hyperlink attributes take precedence; an empty foreground or background color
				// falls back to the run style below.
				if (segment.Run.Hyperlink != null)
				{
					C1HyperlinkTextAttrs attrs = TextLayoutBase.ResolveHyperlinkAttrs(this, segment.Run) as C1HyperlinkTextAttrs;
					if (attrs != null)
					{
						foreColor = Utils.FromWpfColor(attrs.ForeColor);
						backColor = Utils.FromWpfColor(attrs.BackColor);
						underline = attrs.Underline;
					}
				}

				if (Utils.IsColorEmpty(foreColor))
					foreColor = Utils.FromWpfColor(segment.Run.RunStyle.ag(ScriptContext));

				// A background is looked up only for runs whose style differs from DefaultStyle;
				// if its color is empty, a SolidBrush from p(28) supplies the color.
				if (Utils.IsColorEmpty(backColor) && segment.Run.RunStyle != this.DefaultStyle)
				{
					backColor = Utils.FromWpfColor(segment.Run.RunStyle.ah(ScriptContext));
					if (Utils.IsColorEmpty(backColor))
					{
						SolidBrush fill = segment.Run.RunStyle.p(28, ScriptContext) as SolidBrush;
						if (fill != null)
							backColor = fill.Color;
					}
				}

				// Отметить начало и конец гиперссылки
				if (IsDrawing && segment.Run.Hyperlink != currentLink)
				{
					// Hyperlink markers are written only while IsDrawing; an open link is closed
					// before another starts, and currentLink is passed by reference so a link
					// spanning several lines gets a single start and end.
					if (currentLink != null)
						GdiHyperlinkWriter.WriteEndMarkerToHdc(dc);

					if (segment.Run.Hyperlink != null)
						GdiHyperlinkWriter.WriteHyperlinkComment(dc, segment.Run.Hyperlink, segment.Run.LinkTarget, Rectangle.Empty);

					currentLink = segment.Run.Hyperlink;
				}

				// Нарисовать фон
				if (!Utils.IsColorEmpty(backColor))
				{
					IntPtr brush = Win32.CreateSolidBrush(ColorTranslator.ToWin32(backColor));

					// With Value6 zero, rotation is a multiple of 90 degrees and FillRect on p1
					// and p3 covers the box; otherwise the rotated quad is filled as a polygon.
					if (Value6 == 0)
					{
						Win32.RECT rect = new Win32.RECT();
						rect.left = p1.X;
						rect.top = p1.Y;
						rect.right = p3.X;
						rect.bottom = p3.Y;
						Win32.FillRect(dc, ref rect, brush);
					}
					else
					{
						// The pen is selected only for the polygon and deleted after the old pen
						// and brush are selected back, since an object still selected in a DC must
						// not be deleted.
						IntPtr pen = Win32.CreatePen(5, 1, 0);

						IntPtr oldPen = Win32.SelectObject(dc, pen);
						IntPtr oldBrush = Win32.SelectObject(dc, brush);

						Win32.POINT[] points = new Win32.POINT[4];
						points[0].CopyFrom(p1);
						points[1].CopyFrom(p2);
						points[2].CopyFrom(p3);
						points[3].CopyFrom(p4);

						Win32.Polygon(dc, points, 4);

						Win32.SelectObject(dc, oldBrush);
						Win32.SelectObject(dc, oldPen);

						Win32.DeleteObject(pen);
					}

					// The brush is created for each segment and deleted here in both branches.
					Win32.DeleteObject(brush);
				}

				// Вывести сегмент
				if (segment is TextRun)
					((TextRun)segment).DrawText(this, text, dc, dpiX, dpiY, clip, p1, p2, p3, p4, ref widths, segmentStart, foreColor, underline, markers);
				else
				{
					// Any segment that is not a TextRun is a Spacer, as Segment.CreateSegment
					// creates only these two kinds.
					Spacer spacer = (Spacer)segment;
					spacer.DrawSpacer(this, dc, dpiX, dpiY, clip, p1, p2, p3, p4);
				}

				// Корректируем положение
				offset += segmentWidth;
			}

			// К следующему сегменту
			index += step;
		}

		// Восстановить прежний режим фона
		Win32.SetBkMode(dc, oldMode);
	}

	// <summary>
	//	 Получить прямоугольную область строки в базовых единицах
	// </summary>
	private Rectangle GetLineBounds(int lineIndex)
	{
		// Returns the line box in base units before rotation, using the same anchor rules as
		// GetLineMetrics; IsFirstSegment forces the default, indent-based case.
		Rectangle bounds = new Rectangle();
		int indent = GetIndent(lineIndex);

		Segment line = (Segment)this.Lines[lineIndex];

		switch (this.IsFirstSegment ? TextLayoutBase.AnchorMode.None : this.HorizontalAnchor)
		{
		case TextLayoutBase.AnchorMode.Far:
			bounds.X = this.Value1 - line.h;
			bounds.Width = line.h;
			break;

		case TextLayoutBase.AnchorMode.Near:
			bounds.X = indent + ((this.Value1 - indent) - line.h) / 2;
			bounds.Width = line.h;
			break;

		case TextLayoutBase.AnchorMode.Center:
		case TextLayoutBase.AnchorMode.Justify:
			bounds.X = indent;
			bounds.Width = this.Value1 - indent;
			break;

		default:
			bounds.X = indent;
			bounds.Width = line.h;
			break;
		}

		// k is the line's vertical center, so the box spans g centered on it.
		bounds.Y = line.k - line.g / 2;
		bounds.Height = line.g;

		return bounds;
	}

	// <summary>
	//	 Определить, сколько строк помещается в заданный размер
	// </summary>
	private void FitLines(int limit, out double extent, out int count)
	{
		// Adds line advances until the next line no longer fits: if only its advance overflows,
		// the line is counted and just its height added; if its height overflows, the previous
		// line's trailing spacing is removed. With limit 50, advances 20 and heights 15: 20, 40,
		// then 40 + 15 > 50, so total becomes 40 - 5 = 35 and count is 2.
		int total = 0;
		int lastAdvance = 0;
		int lastHeight = 0;

		count = 0;
		for (count = 0; count < this.LineCollection.Count; count++)
		{
			Segment line = (Segment)this.Lines[count];

			int advance = this.GetLineAdvance(line);
			int height = line.j;

			if (total + advance > limit || total + height > limit)
			{
				if (total + height > limit)
					total -= (lastAdvance - lastHeight);
				else
				{
					total += height;
					count++;
				}
				extent = this.FromBase(total);
				return;
			}

			total += advance;
			lastAdvance = advance;
			lastHeight = height;
		}

		// Поместились все строки
		extent = this.FromBase(total - lastAdvance + lastHeight);
		count = this.LineCollection.Count;
	}

	// <summary>
	//	 Проверить, выходит ли текст за пределы области отсечения
	// </summary>
	protected override bool HasClipOverride(int x, int y, Rectangle clip, float dpiX, float dpiY)
	{
		// Builds the whole text block from Value3 and Value5, swapped when the lines run
		// vertically, and places it using the anchors against Value1 and Value7.
		Rectangle bounds = Rectangle.Empty;

		if (this.StepY == 0)
		{
			bounds.Width = this.Value3;
			bounds.Height = this.Value5;
		}
		else
		{
			bounds.Width = this.Value5;
			bounds.Height = this.Value3;
		}

		switch (HorizontalAnchor)
		{
		case TextLayoutBase.AnchorMode.Near:
			bounds.X = (this.Value1 - bounds.Width) / 2;
			break;

		case TextLayoutBase.AnchorMode.Far:
		case TextLayoutBase.AnchorMode.Center:
		case TextLayoutBase.AnchorMode.Justify:
			bounds.X = this.Value1 - bounds.Width;
			break;
		}

		switch (VerticalAnchor)
		{
		case TextLayoutBase.AnchorMode.Near:
			bounds.Y = (this.Value7 - bounds.Height) / 2;
			break;

		case TextLayoutBase.AnchorMode.Far:
		case TextLayoutBase.AnchorMode.Center:
		case TextLayoutBase.AnchorMode.Justify:
			bounds.Y = this.Value7 - bounds.Height;
			break;
		}

		// The block is moved to the device origin and scaled, and the clip is grown by one pixel
		// on each side so rounding alone does not count as overflow.
		bounds.X = x + this.ToDevice(bounds.X, dpiX);
		bounds.Width = this.ToDevice(bounds.Width, dpiX);
		bounds.Y = y + this.ToDevice(bounds.Y, dpiY);
		bounds.Height = this.ToDevice(bounds.Height, dpiY);

		clip.Inflate(1, 1);
		return !clip.Contains(bounds);
	}

	// <summary>
	//	 Сбросить результаты компоновки
	// </summary>
	protected override void ResetLayout()
	{
		// Value1 through Value7 are set again by ApplyLayout, so after a reset they must not be
		// used until the next layout.
		base.ResetLayout();

		this.Value1 = 0;
		this.Value2 = 0;
		this.Value3 = 0;
		this.Value4 = 0;
		this.Value5 = 0;
		this.Value6 = 0;
		this.Value7 = 0;
	}

	protected override TextLayoutBase.StyledTextRun CreateTextRun(C1.FenleVel.Style style, int index,
		int count, string fontName, int charSet, C1Hyperlink link, C1LinkTarget target)
	{
		// Factory that makes the base layout create StyledText runs for this class.
		return new StyledText(this, style, index, count, fontName, charSet, link, target);
	}

	protected override TextLayoutBase.ObjectRun CreateObjectRun(C1.FenleVel.Style style, EmbeddedObject content, int index, C1Hyperlink link, C1LinkTarget target)
	{
		// Factory that makes the base layout create ObjectRun runs for this class.
		return new ObjectRun(this, style, content, index, link, target);
	}

	protected override TextLayoutBase.TextLine CreateLine(int start, int length, int fullLength, int trimmedLength, bool lineBreak)
	{
		// Factory that makes the base layout create Segment lines, so casts to Segment elsewhere
		// hold.
		return new Segment(start, length, fullLength, trimmedLength, lineBreak);
	}

	/// <summary>
	/// Runs the whole layout in base units: attach runs, pick the line length, measure, break,
	/// measure lines, position them, then count what fits in the height or width.
	/// </summary>
	protected override void ApplyLayout(double width, double height, bool autoWidth, bool autoHeight)
	{
		// Запомнить отступ
		baseIndent = this.ToBase(this.Indent);

		// Размер в базовых единицах
		int baseWidth = this.ToBase(width);
		int baseHeight = this.ToBase(height);

		// The HDC must be held before runs are attached, because StyledText.Measure reads
		// layout.Hdc; the finally block releases it and sets the field back to zero.
		hdc = this.GraphicsContext.GetHdc();

		try
		{
			// Подготовить фрагменты текста
			foreach (TextLayoutBase.TextRun run in this.Runs)
				run.Attach(this);

			this.ResolveAxis(baseWidth, baseHeight, autoWidth, autoHeight);

			this.ResolveAnchors();

			// Определить ширину области строк
			if (TextLayoutBase.FloatComparer.EQ(RotationDegrees, 0d) || TextLayoutBase.FloatComparer.EQ(RotationDegrees, 180d))
				this.Value1 = baseWidth;
			else if (TextLayoutBase.FloatComparer.EQ(RotationDegrees, 90d) || TextLayoutBase.FloatComparer.EQ(RotationDegrees, 270d))
				this.Value1 = baseHeight;
			else
			{
				// For oblique angles the line length is cut so a line's rotated height still fits:
				// baseWidth 200, maxHeight 20 at 30 degrees gives (200 - 10) / 0.866, which rounds
				// to 219.
				int maxHeight = 0;

				// The tallest run is dgk for text runs and the ContentObject value for object
				// runs; empty runs are skipped.
				foreach (TextLayoutBase.TextRun run in Runs)
				{
					if (run.CharCount > 0)
					{
						if (run is StyledText)
							maxHeight = Math.Max(maxHeight, ((StyledText)run).dgk);
						else
							maxHeight = Math.Max(maxHeight, ((ObjectRun)run).ContentObject);
					}
				}

				if (StepY == 0)
					this.Value1 = Utils.Round(Math.Abs((baseWidth - Math.Abs(maxHeight * this.SinAngle)) / CosAngle));
				else
					this.Value1 = Utils.Round(Math.Abs((baseHeight - Math.Abs(maxHeight * CosAngle)) / SinAngle));
			}

			// Определить ширины символов
			int[] widths = MeasureAllRuns();

			// Компоновать текст на строки
			if (IsFirstSegment || !BaseStyle.am(ScriptContext))
				SplitLines();
			else
				BreakLines(widths);

			// Выровнять по позициям табуляции и определить размеры строк
			MeasureLines(widths);

			// For IsFirstSegment the line length becomes the widest measured line, so the anchors
			// below work on the content width.
			if (this.IsFirstSegment)
				this.Value1 = this.Value2;

			// Определить дополнительный отступ при повороте
			if (TextLayoutBase.FloatComparer.EQ(RotationDegrees % 90d, 0d))
				Value6 = 0;
			else
			{
				// Value6 is the extra margin that rotation adds: the ends of a line at half the
				// tallest height are rotated, and the gap between their reach and half of Value4
				// over the cosine or sine is kept.
				int lineLength;

				if (this.IsFirstSegment)
					lineLength = this.Value2;
				else
					lineLength = this.Value1;

				Point left = Point.Empty;
				Point right = Point.Empty;
				left.X = -lineLength / 2;
				left.Y = this.Value4 / 2;
				right.X = lineLength + left.X;
				right.Y = left.Y;
				left = this.Rotate(left);
				right = this.Rotate(right);

				if (StepY == 0)
				{
					int reach = Math.Max(Math.Abs(left.Y), Math.Abs(right.Y));
					this.Value6 = Math.Abs(reach - Utils.Round(Math.Abs(this.Value4 / CosAngle / 2)));
				}
				else
				{
					int reach = Math.Max(Math.Abs(left.X), Math.Abs(right.X));
					this.Value6 = Math.Abs(reach - Utils.Round(Math.Abs(this.Value4 / SinAngle / 2)));
				}
			}

			// Вычислить шаги строк
			int[] advances = new int[this.Lines.Count];
			// The last line gets its j instead of an advance, the same rule Value5 uses, so the
			// advances add up to Value5.
			for (int k = 0; k < this.Lines.Count; k++)
			{
				Segment line = (Segment)this.Lines[k];
				if (k == this.Lines.Count - 1)
					advances[k] = line.j;
				else
					advances[k] = this.GetLineAdvance(line);
			}

			// Определить доступную высоту
			if (StepY == 0)
				this.Value7 = baseHeight - this.Value6 * 2;
			else
				this.Value7 = baseWidth - this.Value6 * 2;

			// Текст не помещается целиком
			if (this.Value5 >= this.Value7)
				this.VerticalAnchor = TextLayoutBase.AnchorMode.None;

			// Вычислить положение первой строки
			int step;
			// step and extent pick the axis along which lines stack, depending on StepY.
			int extent;
			if (StepY == 0)
			{
				step = this.StepX;
				extent = baseHeight;
			}
			else
			{
				step = this.StepY;
				extent = baseWidth;
			}

			int start;
			switch (this.VerticalAnchor)
			{
			// Far puts the block against the far edge; when step is not 1 lines stack backwards,
			// so the start is the edge itself.
			case TextLayoutBase.AnchorMode.Far:
				if (step == 1)
					start = extent - this.Value5 - this.Value6;
				else
					start = extent - this.Value6;
				break;

			// Near centers the block: extent 300, Value6 0 and Value5 100 with step 1 give a start
			// of 100.
			case TextLayoutBase.AnchorMode.Near:
				start = ((extent - this.Value6 * 2) - this.Value5) / 2;
				if (step == 1)
					start += this.Value6;
				else
					start += (this.Value5 + this.Value6);
				break;

			// Center spreads the advances over the height left after twice Value6, so the lines
			// fill it, and starts at the near edge.
			case TextLayoutBase.AnchorMode.Center:
				TextLayoutBase.DistributeJustifySpacing(ref advances, this.Value7 - this.Value6 * 2, this.Value5, null, false, false);

				if (step == 1)
					start = this.Value6;
				else
					start = extent - this.Value6;
				break;

			default:
				if (step == 1)
					start = this.Value6;
				else
					start = this.Value5 + this.Value6;
				break;
			}

			// Вычислить начальную точку
			Point position;

			if (StepY == 0)
			{
				int lineExtent;
				// With autoWidth the width is the projected size of the widest line and the
				// tallest line under rotation; otherwise the given width is used.
				if (autoWidth)
				{
					lineExtent = Utils.Round(Math.Abs(this.Value2 * CosAngle) + Math.Abs(Value4 * SinAngle));
					MeasuredWidth = this.FromBase(lineExtent);
				}
				else
				{
					lineExtent = baseWidth;
					MeasuredWidth = width;
				}

				// Lines are centered across the stacking axis, at half the line extent.
				position = new Point(lineExtent / 2, start);
			}
			else
			{
				int lineExtent;
				if (autoHeight)
				{
					lineExtent = Utils.Round(Math.Abs(this.Value2 * SinAngle) + Math.Abs(Value4 * CosAngle));
					MeasuredHeight = this.FromBase(lineExtent);
				}
				else
				{
					lineExtent = baseHeight;
					MeasuredHeight = height;
				}

				position = new Point(start, lineExtent / 2);
			}

			// Расположить строки
			for (int k = 0; k < this.Lines.Count; k++)
			{
				// Each line center is half its j past the running position along the stacking
				// axis; StepX and StepY act as multipliers, so only one coordinate moves.
				Segment line = (Segment)this.Lines[k];
				line.l = position.X + this.StepY * line.j / 2;
				line.k = position.Y + this.StepX * line.j / 2;

				position.X += this.StepY * advances[k];
				position.Y += this.StepX * advances[k];
			}

			// Определить размеры и количество помещающихся строк
			if (StepY == 0)
			{
				// When everything fits, or the size is automatic, all lines count and the measured
				// size includes the margins on both sides.
				if (autoHeight || this.Value7 >= this.Value5)
				{
					MeasuredHeight = FromBase(this.Value5 + this.Value6 * 2);
					LineTotal = Lines.Count;
					IsLayoutDirty = true;
				}
				else
				{
					if (TextLayoutBase.FloatComparer.EQ(RotationDegrees, 0d))
					{
						// FitLines is used only for exactly 0 degrees, and 90 degrees in the other
						// branch; any other angle leaves LineTotal at -1.
						this.FitLines(baseHeight, out this.MeasuredHeight, out this.LineTotal);
						IsLayoutDirty = LineTotal >= Lines.Count;
					}
					else
					{
						MeasuredHeight = height;
						LineTotal = -1;
						IsLayoutDirty = false;
					}
				}
			}
			else
			{
				if (autoWidth || this.Value7 >= this.Value5)
				{
					MeasuredWidth = FromBase(this.Value5 + this.Value6 * 2);
					LineTotal = Lines.Count;
					IsLayoutDirty = true;
				}
				else
				{
					if (TextLayoutBase.FloatComparer.EQ(RotationDegrees, 90d))
					{
						this.FitLines(baseWidth, out this.MeasuredWidth, out this.LineTotal);
						IsLayoutDirty = LineTotal >= Lines.Count;
					}
					else
					{
						MeasuredWidth = width;
						LineTotal = -1;
						IsLayoutDirty = false;
					}
				}
			}

			// Определить длину текста в помещающихся строках
			if (LineTotal <= 0)
				TotalLength = 0;
			else
			{
				// TotalLength adds the Length of each line that fits; with LineTotal at zero or -1
				// it stays 0.
				TotalLength = 0;
				for (int k = 0; k < LineTotal; k++)
					TotalLength += this.Lines[k].Length;
			}
		}
		finally
		{
			// Runs even if layout throws, so the Graphics object is never left holding the HDC.
			GraphicsContext.ReleaseHdc(hdc);
			hdc = IntPtr.Zero;
		}
	}

	/// <summary>
	/// currentLink starts empty and is threaded through every line; a link still open after the
	/// last line gets its end marker here.
	/// </summary>
	protected override void DrawLines(C1.FenleVel.GraphicsUtils.GdiDc dc, int x, int y, Rectangle clip)
	{
		// Отметить отсутствие гиперссылки
		C1Hyperlink currentLink = null;

		// Отрисовать строки
		for (int k = 0; k < this.LineCollection.Count; k++)
			DrawLine(dc.Dc, k, dc.DpiX, dc.DpiY, x, y, clip, ref currentLink);
		if (IsDrawing && currentLink != null)
			GdiHyperlinkWriter.WriteEndMarkerToHdc(dc.Dc);
	}

	protected override void DrawLines(Graphics graphics, int x, int y, Rectangle clip)
	{
	}

	// <summary>
	//	 Получить углы области символа в сегменте строки
	// </summary>
	protected override PointD[] GetSegmentCorners(int index, int lineIndex, int segmentIndex, int charIndex, int charOffset)
	{
		// Works at CreationDpi, so the returned corners are in page units of the layout itself and
		// not of any output device.
		hdc = this.GraphicsContext.GetHdc();
		try
		{
			RenderItemBase<int>.ItemRenderer segment = (RenderItemBase<int>.ItemRenderer)((Segment)this.Lines[lineIndex])[segmentIndex];

			string text;
			int[] widths;
			int lineWidth;
			Size size;
			Point origin;
			int availableWidth, offset;
			System.Collections.Generic.List<TabMarker> markers;
			this.GetLineMetrics(hdc, lineIndex, CreationDpi, CreationDpi, out text,
				out widths, out lineWidth, out size, out origin, out availableWidth, out offset, out markers);

			Point p1, p2, p3, p4;
			// An empty line gets a one-pixel-wide box at its start, so there is still a caret
			// shape.
			if (widths.Length == 0)
				GetCorners(origin.X, origin.Y, 0, 0, offset, size.Height / 2, 1, size.Height, out p1, out p2, out p3, out p4);
			else
			{
				// Определить начальное смещение
				for (int k = 0; k < charIndex; k++)
					offset += widths[k];

				// offset adds the widths of the characters before charIndex; the character's own
				// width is read at charOffset plus the segment's Offset.
				GetCorners(origin.X, origin.Y, 0, 0, offset, size.Height / 2 - segment.c, widths[charOffset + segment.Offset], segment.Width, out p1, out p2, out p3, out p4);
			}

			return new PointD[] { ToPagePoint(p1), ToPagePoint(p2), ToPagePoint(p3), ToPagePoint(p4) };
		}
		finally
		{
			GraphicsContext.ReleaseHdc(hdc);
			hdc = IntPtr.Zero;
		}
	}

	#region Внутренние функции
	// <summary>
	//	 Создать шрифт
	// </summary>
	internal FontHandle CreateFontHandle(IntPtr dc, StyledText text, float angle, bool usePosition, bool underline, float dpiX, float dpiY, bool styleOverride)
	{
		// With Advance 100 the factory font is used as it is; otherwise its LOGFONT width is set
		// to Advance percent of the average width, e.g. average 8 and Advance 150 give 12, and the
		// new handle belongs to the FontHandle.
		GdiFont font = GdiFontFactory.a(text.Font, text.FontFamilyName, text.GdiCharSet,
			angle, usePosition ? ((TextLayoutBase.StyledTextRun)text).Position : 0, underline, dpiX, dpiY, styleOverride);

		// Если используется штатная ширина, то вернуть результат
		if (((TextLayoutBase.StyledTextRun)text).Advance == 100f)
			return new FontHandle(font);

		// Получить описание шрифта
		Win32.LOGFONT logFont = font.a(underline);
		font.c();

		logFont.lfWidth = Utils.Round(text.ScaleAverageWidth(this, dpiX) * ((TextLayoutBase.StyledTextRun)text).Advance / 100f);

		// Создать шрифт
		return new FontHandle(Win32.CreateFontIndirect(logFont));
	}

	/// <summary>
	/// Valid only during the calls that take and release hdc; outside them it returns IntPtr.Zero.
	/// </summary>
	public IntPtr Hdc
	{
		get
		{
			return hdc;
		}
	}

	// <summary>
	//	 Отрисовать отдельный сегмент строки
	// </summary>
	public override void PaintSegment(Graphics graphics, double x, double y, int lineIndex, int segmentIndex)
	{
		// Draws one segment with its rotated bounding box at the top-left point given by x and y,
		// not at its place in the line.
		Segment line = (Segment)this.Lines[lineIndex];
		RenderItemBase<int>.ItemRenderer segment = (RenderItemBase<int>.ItemRenderer)line[segmentIndex];
		if (segment.SegmentLength <= 0)
			return;

		int left = Utils.Round(x);
		int top = Utils.Round(y);
		float dpiX = graphics.DpiX;
		float dpiY = graphics.DpiY;
		IntPtr dc = graphics.GetHdc();
		try
		{
			int[] widths;
			string text;
			int lineWidth;
			Size size;
			Point origin;
			int availableWidth, offset;
			System.Collections.Generic.List<TabMarker> markers;
			this.GetLineMetrics(dc, lineIndex, dpiX, dpiY, out text, out widths, out lineWidth, out size, out origin,
				out availableWidth, out offset, out markers);

			int oldMode = Win32.SetBkMode(dc, 1);

			// Определить начало сегмента в строке
			int start = 0;
			// start is the segment's first index in the line's width array, found by adding the
			// lengths of the segments before it.
			for (int k = 0; k < segmentIndex; k++)
				start += line[k].SegmentLength;

			int segmentWidth = 0;
			for (int k = start; k < start + segment.SegmentLength; k++)
				segmentWidth += widths[k];

			int height;
			if (StepY == 0)
				height = this.ToDevice(segment.Width, dpiY);
			else
				height = this.ToDevice(segment.Width, dpiX);

			// Определить размеры повернутого сегмента
			Point p1, p2, p3, p4;
			// The first GetCorners call only finds the rotated box's extent; the second places the
			// segment so that box starts at left and top.
			this.GetCorners(0, 0, 0, 0, -segmentWidth / 2, -height / 2, segmentWidth, height, out p1, out p2, out p3, out p4);
			int minX = Math.Min(Math.Min(Math.Min(p1.X, p2.X), p3.X), p4.X);
			int minY = Math.Min(Math.Min(Math.Min(p1.Y, p2.Y), p3.Y), p4.Y);
			int maxX = Math.Max(Math.Max(Math.Max(p1.X, p2.X), p3.X), p4.X);
			int maxY = Math.Max(Math.Max(Math.Max(p1.Y, p2.Y), p3.Y), p4.Y);

			this.GetCorners((maxX - minX) / 2, (maxY - minY) / 2, left, top, -segmentWidth / 2, height / 2, segmentWidth, height, out p1, out p2, out p3, out p4);

			// A very large clip means DrawText's high-DPI snapping never moves the start here.
			Rectangle clip = new Rectangle(-1073741824, -1073741824, int.MaxValue, int.MaxValue);
			if (segment is TextRun)
				((TextRun)segment).DrawText(this, text, dc, dpiX, dpiY, clip, p1, p2, p3, p4, ref widths, start, Utils.FromWpfColor(segment.Run.RunStyle.ag(ScriptContext)), false, markers);
			else
				((Spacer)segment).DrawSpacer(this, dc, dpiX, dpiY, clip, p1, p2, p3, p4);

			Win32.SetBkMode(dc, oldMode);
		}
		finally
		{
			graphics.ReleaseHdc();
		}
	}

	// <summary>
	//	 Получить текст сегмента и ширины его символов
	// </summary>
	public override void GetLineText(int lineIndex, int segmentIndex, out string text, out double[] widths)
	{
		// Uses CreationGraphics and CreationDpi, so the widths match the layout's own measurement
		// and not any output device.
		hdc = this.CreationGraphics.GetHdc();
		try
		{
			RenderItemBase<int>.ItemRenderer segment = (RenderItemBase<int>.ItemRenderer)((Segment)this.LineCollection[lineIndex])[segmentIndex];

			string lineText;
			int[] charWidths;
			int lineWidth;
			Size size;
			Point origin;
			int availableWidth, offset;
			System.Collections.Generic.List<TabMarker> markers;
			this.GetLineMetrics(hdc, lineIndex, CreationDpi, CreationDpi, out lineText, out charWidths, out lineWidth, out size, out origin,
				out availableWidth, out offset, out markers);

			TextRun run = segment as TextRun;
			if (run == null)
			{
				((Spacer)segment).MeasureSpacer(this, lineText, out text, out widths);
				return;
			}

			// The tab markers collected by GetLineMetrics let MeasureText expand tabs with fill
			// characters into the returned text.
			run.MeasureText(this, lineText, hdc, CreationDpi, CreationDpi, ref charWidths, ((TextLayoutBase.LineSegment)run).Offset, markers, out text, out widths);
		}
		finally
		{
			this.CreationGraphics.ReleaseHdc(hdc);
			hdc = IntPtr.Zero;
		}
	}

	// <summary>
	//	 Получить положение и размеры сегмента
	// </summary>
	public override void GetCaretPoint(int lineIndex, int segmentIndex, out PointD point, out double advance, out double extent)
	{
		// The caret point is the rotated top-left of the segment, computed by hand the same way
		// GetCorners does.
		hdc = this.CreationGraphics.GetHdc();
		try
		{
			RenderItemBase<int>.ItemRenderer segment = (RenderItemBase<int>.ItemRenderer)((Segment)this.LineCollection[lineIndex])[segmentIndex];

			string text;
			int[] widths;
			int lineWidth;
			Size size;
			Point origin;
			int availableWidth, offset;
			System.Collections.Generic.List<TabMarker> markers;
			this.GetLineMetrics(hdc, lineIndex, CreationDpi, CreationDpi, out text, out widths, out lineWidth, out size, out origin,
				out availableWidth, out offset, out markers);

			// Определить начальное смещение
			for (int k = 0; k < widths.Length && k < segment.Offset; k++)
				offset += widths[k];

			Point corner = new Point(offset, size.Height / 2 - segment.c);
			corner = this.Rotate(corner);
			corner.X += origin.X;
			corner.Y = origin.Y - corner.Y;
			point = this.ToPagePoint(corner);
			extent = this.FromBase(segment.Width);

			// Определить ширину сегмента
			int segmentWidth = 0;
			// Both loops stop at the end of the width array, so a segment running past the
			// measured line adds no width.
			for (int k = segment.Offset; k < widths.Length && k < segment.Offset + segment.SegmentLength; k++)
				segmentWidth += widths[k];
			advance = this.FromBase(segmentWidth);
		}
		finally
		{
			this.CreationGraphics.ReleaseHdc(hdc);
			hdc = IntPtr.Zero;
		}
	}

	// <summary>
	//	 Получить углы области строки
	// </summary>
	public override void GetSegmentQuad(int lineIndex, out PointD p1, out PointD p2, out PointD p3, out PointD p4)
	{
		// Moves the line box so its center lines up with the l,k origin GetCorners expects, then
		// rotates it into page coordinates.
		Segment line = (Segment)this.Lines[lineIndex];
		Rectangle bounds = this.GetLineBounds(lineIndex);
		bounds.Offset(-this.Value1 / 2, -line.k + line.g);

		Point c1, c2, c3, c4;
		this.GetCorners(line.l, line.k, 0, 0, bounds.Left, bounds.Top, bounds.Width, bounds.Height, out c1, out c2, out c3, out c4);
		p1 = this.ToPagePoint(c1);
		p2 = this.ToPagePoint(c2);
		p3 = this.ToPagePoint(c3);
		p4 = this.ToPagePoint(c4);
	}

	public override double GetSegmentOffset(TextLayoutBase.LineSegment segment)
	{
		RenderItemBase<int>.ItemRenderer renderer = segment as RenderItemBase<int>.ItemRenderer;
		// Returns the segment's ScriptHeight in page units; for a TextRun that is the ascent
		// stored by StyledText.Measure.
		return this.FromBase(renderer.ScriptHeight);
	}

	public override double GetMaxWidth()
	{
		// Value4 is the largest line g in base units.
		return this.FromBase(this.Value4);
	}

	// <summary>
	//	 Открытый шрифт, который надо освободить после использования
	// </summary>
	internal struct FontHandle : IDisposable
	{
		/// <summary>
		/// Holds either a font from GdiFontFactory or a handle it owns from CreateFontIndirect;
		/// Dispose releases whichever is set and clears it, so a second Dispose does nothing.
		/// </summary>
		private GdiFont font;
		private IntPtr handle;

		public FontHandle(GdiFont font)
		{
			this.font = font;
			this.handle = IntPtr.Zero;
		}

		public FontHandle(IntPtr handle)
		{
			this.font = null;
			this.handle = handle;
		}

		public void Dispose()
		{
			if (font != null)
			{
				this.font.c();
				this.font = null;
			}
			if (this.handle != IntPtr.Zero)
			{
				Win32.DeleteObject(this.handle);
				this.handle = IntPtr.Zero;
			}
		}

		public IntPtr Handle
		{
			get
			{
				// The owned handle wins; otherwise the factory font's handle is used.
				return this.handle == IntPtr.Zero ? this.font.p : this.handle;
			}
		}
	}

	// <summary>
	//	 Символ заполнения для позиции табуляции
	// </summary>
	internal class TabMarker
	{
		/// <summary>
		/// Position is counted from the start of the line; Replacement is the fill character drawn
		/// across the tab.
		/// </summary>
		public int Position;
		public char Replacement;
		public TabMarker(int position, char replacement)
		{
			this.Position = position;
			this.Replacement = replacement;
		}
	}
	#endregion

	// <summary>
	//	 Строка текста в пикселях текущего устройства
	// </summary>
	public class Segment : RenderItemBase<int>.ItemMetrics
	{
		/// <summary>
		/// A line whose segments are TextRun for StyledText runs and Spacer for everything else, so
		/// measuring code can tell them apart by type.
		/// </summary>
		public Segment(int start, int length, int fullLength, int trimmedLength, bool lineBreak) : base(start, length, fullLength, trimmedLength, lineBreak)
		{
		}

		protected override TextLayoutBase.LineSegment CreateSegment(TextLayoutBase.TextRun run, int offset, int length)
		{
			if (run is StyledText)
				return new TextRun(run, offset, length);
			else
				return new Spacer(run, offset);
		}
	}

	// <summary>
	//	 Текстовый сегмент строки в пикселях текущего устройства
	// </summary>
	public class TextRun : RenderItemBase<int>.StyledItemRenderer
	{
		public TextRun(TextLayoutBase.TextRun run, int offset, int length) : base(run, offset, length)
		{
		}

		public override void ResetLayout(RenderItemBase<int>.ItemMetrics line, RenderItemBase<int> layout)
		{
		}

		/// <summary>
		/// Normal text shares the line baseline at i, superscript starts at minus its Item's
		/// Length, above the line top, and subscript is aligned to the bottom of g; MeasureLines
		/// later shifts everything so the top is at 0.
		/// </summary>
		public override void ComputeVerticalExtent(RenderItemBase<int>.ItemMetrics line, ref int top, ref int bottom)
		{
			// Вычислить вертикальное положение
			switch (((TextLayoutBase.StyledTextRun)Item).Position)
			{
			case TextPositionEnum.Normal:
				this.c = line.i - this.cm;
				break;

			case TextPositionEnum.Superscript:
				this.c = -Item.Length;
				break;

			case TextPositionEnum.Subscript:
				this.c = line.g - this.Width;
				break;
			}

			// Обновить вертикальные границы строки
			if (this.c < top)
				top = this.c;
			// Width is the font height from Measure, so top and bottom cover the whole glyph cell.
			if (this.c + this.Width > bottom)
				bottom = this.c + this.Width;
		}

		// Нарисовать текст сегмента
		internal unsafe void DrawText(TabLayout layout, string text, IntPtr dc,
			float dpiX, float dpiY, Rectangle clip, Point p1, Point p2, Point p3, Point p4, ref int[] widths, int start,
			Color color, bool underline, System.Collections.Generic.List<TabMarker> markers)
		{
			// Прозрачный текст не рисуется
			if (Utils.IsColorEmpty(color))
				return;

			// Создать шрифт
			using (FontHandle font = layout.CreateFontHandle(dc, Item, (float)layout.RotationAngle, true, underline, dpiX, dpiY, layout.IsStyleOverride))
			{
				// The font, text color and, in DrawLine, the background mode are set on the DC and
				// put back afterwards, so callers keep their own DC state.
				IntPtr oldFont = Win32.SelectObject(dc, font.Handle);

				// Определить цвет текста
				int oldColor = Win32.SetTextColor(dc, ColorTranslator.ToWin32(color));

				// Выровнять начало по области отсечения на устройствах высокого разрешения
				if (!clip.IsEmpty && Environment.OSVersion.Platform <= PlatformID.Win32Windows && dpiX >= 300f && dpiY >= 300f)
				{
					// On platforms up to Win32Windows in PlatformID order, at 300 dpi or more, a
					// start less than five pixels before the clip edge is moved onto it.
					int delta = clip.Left - p1.X;
					if (delta > 0 && delta < 5)
						p1.X = clip.Left;

					delta = clip.Top - p1.Y;
					if (delta > 0 && delta < 5)
						p1.Y = clip.Top;
				}

				// The option bits passed to ExtTextOut are set here, with one extra bit when
				// IsVerticalText is set.
				uint options = 4;

				if (layout.IsVerticalText)
					options |= 128;

				// x advances by every width, tabs included, so each chunk starts where the
				// previous one ended.
				int x = p1.X;
				for (int pos = 0; pos < this.SegmentLength; pos++)
				{
					// Выделить обычный текст до табуляции
					int chunkStart = pos;
					int chunkX = x;

					// Collects plain characters up to the next tab so they are drawn with a single
					// ExtTextOut call.
					for (; pos < this.SegmentLength && text[base.Offset + pos] != '\t'; pos++)
						x += widths[start + pos];

					// Нарисовать обычный текст
					if (chunkStart < pos)
					{
						// The per-character widths are passed as the dx array, so GDI places every
						// glyph at the laid-out position.
						fixed (int* dx = &widths[start + chunkStart])
							Win32.ExtTextOut(dc, chunkX, p1.Y, options, null, text.Substring(base.Offset + chunkStart,
								pos - chunkStart), pos - chunkStart, dx);
					}

					// Нарисовать символ табуляции, если есть
					if (pos < this.SegmentLength)
					{
						// Получить символ заполнения
						char fill = ' ';
						// Markers are matched against the line-relative position pos + Offset; a
						// tab without a marker is drawn as a space.
						if (markers != null)
						{
							foreach (TabMarker marker in markers)
							{
								if (marker.Position == pos + base.Offset)
								{
									fill = marker.Replacement;
									break;
								}
							}
						}

						// Нарисовать обычный пробел
						if (fill == ' ')
						{
							fixed (int* dx = &widths[start + pos])
								Win32.ExtTextOut(dc, x, p1.Y, options, null, " ", 1, dx);
						}
						else
						{
							// A tab with zero width draws nothing and only keeps its place.
							int tabWidth = widths[start + pos];
							if (tabWidth > 0)
							{
								// Определить ширину символа заполнения
								Size fillSize = Size.Empty;
								Win32.GetTextExtentPoint32(dc, new String(fill, 1), 1, ref fillSize);

								// Определить количество знаков заполнения
								int fillCount = tabWidth / fillSize.Width;
								// A 50-pixel tab with an 8-pixel fill character gives six fills
								// with 2 left over; the remainder goes to a leading space so the
								// fills end at the tab stop.
								int rest = tabWidth - (fillCount * fillSize.Width);

								// Вывести знаки заполнения
								int[] fillWidths;
								string fillText = new String(fill, fillCount);
								if (rest > 0)
								{
									fillText = " " + fillText;
									fillWidths = new int[fillCount + 1];

									// Остаток ширины отдать первому символу
									fillWidths[0] = rest;
									for (int k = 1; k < fillWidths.Length; k++)
										fillWidths[k] = fillSize.Width;
								}
								else
								{
									fillWidths = new int[fillCount];
									for (int k = 0; k < fillWidths.Length; k++)
										fillWidths[k] = fillSize.Width;
								}
								fixed (int* dx = &fillWidths[0])
									Win32.ExtTextOut(dc, x, p1.Y, options, null, fillText, fillText.Length, dx);
							}
						}

						// Пропустить табуляцию
						x += widths[start + pos];
					}
				}

				// Восстановить цвет текста
				Win32.SetTextColor(dc, oldColor);

				// Восстановить старый шрифт
				Win32.SelectObject(dc, oldFont);
			}
		}

		// Получить текст сегмента и ширины символов в единицах шрифта
		internal void MeasureText(TabLayout layout, string text, IntPtr dc, float dpiX, float dpiY, ref int[] widths,
			int start, System.Collections.Generic.List<TabMarker> markers, out string result, out double[] charWidths)
		{
			// Returns the segment's text with tab fills spelled out, plus each character's width
			// in hundredths of the font size.
			StyledText style = this.Item;

			// Определить размер шрифта
			float fontSize = style.Font.SizeInPoints;

			// Subscript and superscript sizes are divided by 1.5, the same value as
			// SuperscriptScale.
			if (((TextLayoutBase.StyledTextRun)style).Position == TextPositionEnum.Subscript || ((TextLayoutBase.StyledTextRun)style).Position == TextPositionEnum.Superscript)
				fontSize = fontSize / 1.5f;

			// Получить шрифт
			using (FontHandle font = layout.CreateFontHandle(dc, style, (float)layout.RotationAngle,
				true, false, dpiX, dpiY, layout.IsStyleOverride))
			{
				IntPtr oldFont = Win32.SelectObject(dc, font.Handle);

				// builder and list stay in step, with pos indexing both as fill characters are
				// inserted after each tab.
				StringBuilder builder = new StringBuilder(text.Substring(base.Offset, this.SegmentLength));
				System.Collections.Generic.List<double> list = new System.Collections.Generic.List<double>(this.SegmentLength);

				int pos = 0;
				for (int k = 0; k < this.SegmentLength; k++)
				{
					if (text[base.Offset + k] != '\t')
						list.Insert(pos++, layout.ToFontUnits(widths[start + k], fontSize));
					else
					{
						// Получить символ заполнения, если есть
						char fill = ' ';
						if (markers != null)
						{
							foreach (TabMarker marker in markers)
							{
								if (marker.Position == k + base.Offset)
								{
									fill = marker.Replacement;
									break;
								}
							}
						}

						// Если нет заполнения, то ширина как у пробела
						if (fill == ' ')
							list.Insert(pos++, layout.ToFontUnits(widths[start + k], fontSize));
						else
						{
							// Определить ширину символа заполнения
							Size fillSize = Size.Empty;
							Win32.GetTextExtentPoint32(dc, new String(fill, 1), 1, ref fillSize);

							// Определить количество знаков заполнения
							int tabWidth = widths[start + k];
							// The tab keeps only the remainder as its width and the fill
							// characters follow it: a 50-pixel tab with 8-pixel fills gives 2 and
							// then six entries of 8.
							int fillCount = tabWidth / fillSize.Width;
							int rest = tabWidth - (fillCount * fillSize.Width);

							// Записать остаток ширины
							list.Insert(pos++, layout.ToFontUnits(rest, fontSize));

							// Добавить символы заполнения
							double fillWidth = layout.ToFontUnits(fillSize.Width, fontSize);
							for (int n = 0; n < fillCount; n++)
							{
								builder.Insert(pos, fill);
								list.Insert(pos, fillWidth);
								pos++;
							}
						}
					}
				}

				// Вернуть результат
				result = builder.ToString();
				charWidths = list.ToArray();
				Win32.SelectObject(dc, oldFont);
			}
		}

		// Атрибуты текста сегмента
		public StyledText Item
		{
			get
			{
				return (StyledText)base.Item;
			}
		}

		/// <summary>
		/// Height of the text box: tmHeight plus any family correction, stored in the run's c.
		/// </summary>
		public override int Width
		{
			get
			{
				return Item.c;
			}
		}

		/// <summary>
		/// The ascent stored in the run's RunStyle by Measure.
		/// </summary>
		public override int ScriptHeight
		{
			get
			{
				return Item.RunStyle;
			}
		}
	}

	// <summary>
	//	 Сегмент строки с внедренным объектом в пикселях текущего устройства
	// </summary>
	public class Spacer : RenderItemBase<int>.PlainItemRenderer
	{
		public Spacer(TextLayoutBase.TextRun run, int offset) : base(run, offset)
		{
		}

		public override void ResetLayout(RenderItemBase<int>.ItemMetrics line, RenderItemBase<int> layout)
		{
		}

		/// <summary>
		/// Embedded objects sit on the line baseline at i and add their cl height below that point.
		/// </summary>
		public override void ComputeVerticalExtent(RenderItemBase<int>.ItemMetrics line, ref int top, ref int bottom)
		{
			// Обновить вертикальные границы строки
			this.c = line.i - this.cm;
			if (this.c < top)
				top = this.c;
			if (this.c + this.cl > bottom)
				bottom = this.c + this.cl;
		}

		// Нарисовать объект
		internal void DrawSpacer(TabLayout layout, IntPtr dc, float dpiX, float dpiY,
			Rectangle clip, Point p1, Point p2, Point p3, Point p4)
		{
			// The object draws through a Graphics object on the same DC, with the pixel corners
			// converted to document units at the device DPI.
			using (Graphics graphics = Graphics.FromHdc(dc))
			{
				graphics.PageUnit = GraphicsUnit.Pixel;

				PointD d1 = Utils.ar((PointD)p1, UnitTypeEnum.Pixel,
					UnitTypeEnum.Document, dpiX, dpiY, 0f, 0f);
				PointD d2 = Utils.ar((PointD)p2, UnitTypeEnum.Pixel,
					UnitTypeEnum.Document, dpiX, dpiY, 0f, 0f);
				PointD d3 = Utils.ar((PointD)p3, UnitTypeEnum.Pixel,
					UnitTypeEnum.Document, dpiX, dpiY, 0f, 0f);
				PointD d4 = Utils.ar((PointD)p4, UnitTypeEnum.Pixel,
					UnitTypeEnum.Document, dpiX, dpiY, 0f, 0f);

				((TextLayoutBase.ObjectRun)Item).ContentObject.Draw(graphics, d1, d2, d3, d4);
			}
		}

		internal void MeasureSpacer(TabLayout layout, string text, out string result, out double[] widths)
		{
			// An object always takes one character; its width is dgl in hundredths of the style
			// font's size.
			result = text.Substring(base.Offset, 1);

			widths = new double[] { layout.ToFontUnits(this.Item.dgl,
				this.Item.RunStyle.au(layout.ScriptContext).c.SizeInPoints) };
		}

		/// <summary>
		/// dgl is the object width in pixels at CreationDpi, set in ObjectRun.Attach.
		/// </summary>
		public int ObjectWidth
		{
			get
			{
				return Item.dgl;
			}
		}
	}

	// <summary>
	//	 Атрибуты текстового фрагмента
	// </summary>
	public class StyledText : RenderItemBase<int>.StyledItem
	{
		// <summary>
		//	Битовые константы
		// </summary>
		internal const byte TrueTypeFlag = 0x0001;
		internal const byte ProportionalFlag = 0x0002;

		/// <summary>
		/// ownsFont records whether the style handed over a font that this run must dispose.
		/// </summary>
		private Font font;				// шрифт
		private bool ownsFont;			// признак необходимости освобождения шрифта
		private string fontName;		// имя шрифта
		private byte charSet;			// кодировка шрифта
		private byte flags;				// битовые флаги
		private int averageCharWidth;	// средняя ширина символа

		/// <summary>
		/// An explicit font name overrides the style font; a charSet of Int32.MinValue is replaced
		/// by 1.
		/// </summary>
		public StyledText(TabLayout layout, C1.FenleVel.Style style,
			int index, int count, string fontName, int charSet, C1Hyperlink link, C1LinkTarget target) : base(layout, style, index, count, link, target)
		{
			// Получить шрифт
			this.font = style.at(layout.ScriptContext, out this.ownsFont);

			// Определить имя и кодировку шрифта
			if (string.IsNullOrEmpty(fontName))
			{
				this.fontName = this.font.Name;
				this.charSet = this.font.GdiCharSet;
			}
			else
			{
				this.fontName = fontName;
				this.charSet = charSet == Int32.MinValue ? (byte)1 : (byte)charSet;
			}
		}

		// Определить метрики текста
		private void Measure(TabLayout layout)
		{
			// Определить дополнительный интервал
			LengthAbs spacing = ((TextLayoutBase.TextRun)this).RunStyle.p(64, layout.ScriptContext) as LengthAbs;
			// Extra letter spacing is stored in Hyperlink as base units, and MeasureCharWidths
			// adds it to every character; with no spacing the value is 0.
			if (spacing == null || spacing.IsEmpty)
				base.Hyperlink = 0;
			else
				base.Hyperlink = layout.ToBase(C1PrintDocument.ce(spacing,
					((TextLayoutBase.TextRun)this).RunStyle, layout.ScriptContext, layout.DefaultUnitType, layout.ResolvedUnitType, layout.DpiValue));

			// Получить фактические размеры шрифта
			using (FontHandle handle = layout.CreateFontHandle(layout.Hdc, this,
					(float)layout.RotationAngle, true, false, layout.CreationDpi, layout.CreationDpi, layout.IsStyleOverride))
			{
				// Measures the font as it will be drawn, including the position setting; tmAscent
				// gives the baseline and tmHeight the box height.
				IntPtr oldFont = Win32.SelectObject(layout.Hdc, handle.Handle);
				Win32.TEXTMETRIC metrics = new Win32.TEXTMETRIC();
				Win32.GetTextMetrics(layout.Hdc, ref metrics);

				this.averageCharWidth = metrics.tmAveCharWidth;
				base.RunStyle = metrics.tmAscent; // Baseline
				base.c = metrics.tmHeight;
				double correction;
				// Family corrections add a fraction of the height, e.g. 0.155 of 20 rounds to 3.
				if (TabLayout.lineSpacingCorrections.TryGetValue(this.FontFamilyName, out correction))
					base.c = base.c + Utils.Round(base.c * correction);
				// TMPF_TRUETYPE is bit 4. TMPF_FIXED_PITCH set to 1 means the font is
				// variable-pitch, which is why proportional is tested as not equal to zero.
				this.IsTrueType = (metrics.tmPitchAndFamily & 4) != 0;
				this.IsProportional = (metrics.tmPitchAndFamily & 1) != 0;

				Win32.SelectObject(layout.Hdc, oldFont);
			}

			// Определить реальную высоту верхних и нижних индексов
			if (((TextLayoutBase.StyledTextRun)this).Position == TextPositionEnum.Subscript ||
				((TextLayoutBase.StyledTextRun)this).Position == TextPositionEnum.Superscript)
			{
				// Sub- and superscripts are measured a second time with the position ignored, so
				// BaseFont and Advance hold metrics for the unscaled font.
				using (FontHandle handle = layout.CreateFontHandle(layout.Hdc, this,
					(float)layout.RotationAngle, false, false, layout.CreationDpi, layout.CreationDpi, layout.IsStyleOverride))
				{
					IntPtr oldFont = Win32.SelectObject(layout.Hdc, handle.Handle);
					Win32.TEXTMETRIC metrics = new Win32.TEXTMETRIC();
					Win32.GetTextMetrics(layout.Hdc, ref metrics);

					base.BaseFont = metrics.tmAscent;
					base.Advance = metrics.tmHeight;
					double correction;
					if (TabLayout.lineSpacingCorrections.TryGetValue(this.FontFamilyName, out correction))
						base.Advance = base.Advance + Utils.Round(base.Advance * correction);

					// Определить межстрочный промежуток
					if ((metrics.tmPitchAndFamily & 4) != 0)
					{
						// Only fonts with bit 4 of tmPitchAndFamily set are asked for outline
						// metrics, and otmLineGap is stored in Length.
						Win32.OUTLINETEXTMETRIC outline = new Win32.OUTLINETEXTMETRIC();
						Win32.GetOutlineTextMetrics(layout.Hdc, ref outline);
						base.Length = (int)outline.otmLineGap;
					}
					else
						base.Length = 0;

					Win32.SelectObject(layout.Hdc, oldFont);
				}
			}
			else
			{
				// For normal text the base values equal the measured ones and Length is 0.
				base.BaseFont = base.RunStyle;
				base.Advance = base.c;
				base.Length = 0;
			}
		}

		// Освободить ресурсы атрибута
		public override void Dispose()
		{
			// Only a font this run owns is disposed, and the field is cleared so a second call
			// does nothing.
			if (this.font != null && this.ownsFont)
			{
				this.font.Dispose();
				this.font = null;
			}
		}

		/// <summary>
		/// Measure needs layout.Hdc, so attaching must happen while the layout holds its device
		/// context, as in ApplyLayout.
		/// </summary>
		public override void Attach(TextLayoutBase layout)
		{
			base.Attach(layout);
			this.Measure((TabLayout)layout);
		}

		public override C1.FenleVel.Style.yu OpenStyleScope()
		{
			// Builds a new Font from the resolved name and charset with the style font's size,
			// style and unit.
			return new C1.FenleVel.Style.yu(new Font(this.fontName, this.font.Size,
				this.font.Style, this.font.Unit,
				this.charSet, this.font.GdiVerticalFont), true);
		}

		// Получить среднюю ширину символа
		public int ScaleAverageWidth(TabLayout layout, float dpi)
		{
			// Scales the average width measured at CreationDpi, e.g. 8 at 96 dpi becomes 25 at 300
			// dpi.
			return Utils.Round(this.averageCharWidth * dpi / layout.CreationDpi);
		}

		public bool IsTrueType
		{
			get
			{
				// Both flags share one byte, read and written through Utils helpers with the bit
				// constants above.
				return Utils.af(this.flags, TrueTypeFlag);
			}
			set
			{
				Utils.ag(ref this.flags, TrueTypeFlag, value);
			}
		}

		public bool IsProportional
		{
			get
			{
				return Utils.af(this.flags, ProportionalFlag);
			}
			set
			{
				Utils.ag(ref this.flags, ProportionalFlag, value);
			}
		}

		public Font Font
		{
			get
			{
				return this.font;
			}
		}

		public override string FontFamilyName
		{
			get
			{
				return this.fontName;
			}
		}

		public override System.Drawing.FontStyle EmphasisStyle
		{
			get
			{
				return this.font.Style;
			}
		}

		// Кодировка шрифта
		public byte GdiCharSet
		{
			get
			{
				return this.charSet;
			}
		}
	}

	// <summary>
	//	 Внедренный объект
	// </summary>
	protected class ObjectRun : RenderItemBase<int>.SecondaryItem
	{
		/// <summary>
		/// Embedded object run; its sizes in pixels at CreationDpi are computed when attached.
		/// </summary>
		public ObjectRun(TabLayout layout, C1.FenleVel.Style style, EmbeddedObject content, int index, C1Hyperlink link, C1LinkTarget target) : base(layout, style, content, index, link, target)
		{
		}

		/// <summary>
		/// Converts the object's document size to pixels: the width goes to dgl, used as its
		/// character width, and the height to ContentObject, which ApplyLayout reads as a height.
		/// </summary>
		public override void Attach(TextLayoutBase layout)
		{
			base.Attach(layout);

			// Определить размеры объекта
			SizeD size = ((TextLayoutBase.ObjectRun)this).ContentObject.ex();
			this.dgl = Utils.Round(Utils.ConvertUnits(size.Width,
				UnitTypeEnum.Document, UnitTypeEnum.Pixel, 0f, layout.CreationDpi));
			this.ContentObject = Utils.Round(Utils.ConvertUnits(size.Height,
				UnitTypeEnum.Document, UnitTypeEnum.Pixel, 0f, layout.CreationDpi));
		}
	}
}
