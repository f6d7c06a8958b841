/*
 * Reads parts of an Office Open XML spreadsheet into the workbook model with forward-only
 * XmlReader loops. Most methods follow the same pattern: they note the starting depth, read node
 * by node, strip the "x:" prefix, dispatch on the element name, read attributes with
 * MoveToNextAttribute, and return on the end tag at the starting depth, leaving the reader there
 * for the caller. ReadData fills rows and cells, carrying state across the c, f and v elements of
 * one cell so that styles, shared strings, dates and formulas land on the right cell. LoadComments
 * builds an author list and the comments, the conditional-formatting helpers fill one rule (type
 * before operator), and the font table, _strings and the sheet's formula lists are shared with the
 * rest of the reader.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using Windows.UI;

using ZenraFen = C1.Xaml.Excel;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Open Office XML file reader.
	/// </summary>
	internal partial class OpenXmlReader
	{
		#region Read Conditional Formatting

		/// <summary>
		/// Maps the current attribute value to a rule type by trying each byte value 0–254 as an
		/// XLConditionalFormattingType and comparing its name without regard to case; "cellIs" and
		/// "CellIs" both lowercase to "cellis". The type is set to Unknown first, so a value
		/// matching no name leaves Unknown. Only reader.Value is used, so the reader must sit on
		/// the attribute.
		/// </summary>
		private void LoadCfType(XmlReader reader, XLConditionalFormattingRule cfr)
		{
			XlsxAssert(cfr != null);
			cfr.Type = XLConditionalFormattingType.Unknown;
			for (int i = 0; i < 255; i++)
			{
				XLConditionalFormattingType value = (XLConditionalFormattingType)(byte)i;
				if (value.ToString().ToLower().Equals(reader.Value.ToLower()))
				{
					cfr.Type = value;
					return;
				}
			}
		}

		/// <summary>
		/// Operators are matched only for CellIs rules, so the type attribute must already be
		/// loaded into cfr. For any other type, or for a name matching none of the enum values 0–8,
		/// the operator stays NoComparision.
		/// </summary>
		private void LoadCfOperator(XmlReader reader, XLConditionalFormattingRule cfr)
		{
			XlsxAssert(cfr != null);
			cfr.Operator = XLConditionalFormattingOperator.NoComparision;
			if (cfr.Type == XLConditionalFormattingType.CellIs)
			{
				for (int i = 0; i <= 8; i++)
				{
					XLConditionalFormattingOperator value = (XLConditionalFormattingOperator)(byte)i;
					if (value.ToString().ToLower().Equals(reader.Value.ToLower()))
					{
						cfr.Operator = value;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Reads the children of a dxf element into the rule's font, fill and border formatting.
		/// Each sub-reader consumes its own element and leaves the reader on that element's end
		/// tag. This loop then goes on and returns at the first node no deeper than the starting
		/// element, which is the dxf end tag.
		/// </summary>
		private void LoadDxf(XmlReader reader, XLConditionalFormattingRule cfr)
		{
			int depth = reader.Depth;
			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2); // remove namespace prefix

				XmlNodeType nodeType = reader.NodeType;
				switch (nodeType)
				{

					case XmlNodeType.Element:
						switch (name)
						{
							case "font":
								cfr.Font = ReadFontFormatting(reader);
								break;
							case "fill":
								cfr.Pattern = ReadPatternFormatting(reader);
								break;
							case "border":
								cfr.Border = ReadBorderFormatting(reader);
								break;
						}
						break;
				}
				if (depth >= reader.Depth)
					return;
			}
			XlsxAssert(false);
		}

		#endregion

		#region Read Comments

		/// <summary>
		/// Replaces sheet.Comments with the comments of a comments part in one pass driven by
		/// flags. level counts open comments elements, and authorId either marks the author name
		/// being collected or holds the current comment's author index. isText and preserve track
		/// content inside t elements. Text from all t elements is gathered in sb and handed to the
		/// comment only when its text element closes. rPr elements add font runs keyed to offsets
		/// in sb, which turns the result into rich text.
		/// </summary>
		private void LoadComments(XmlReader reader, ZenraFen.XLSheet sheet)
		{
			int authorId = -1;
			int level = -1;
			ZenraFen.XLComment comment = null;
			List<string> authors = new List<string>();
			sheet.Comments.Clear();

			XLRichText text = null;
			bool preserve = false;
			bool isText = false;
			StringBuilder sb = new StringBuilder();

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2); // remove namespace prefix

				XmlNodeType nodeType = reader.NodeType;
				switch (nodeType)
				{
					case XmlNodeType.Element:
						switch (name)
						{
							case "comments":
								// level starts at -1, so it is 0 inside the root comments element;
								// author names are collected only at that level.
								level++;
								break;
							case "authors":
								XlsxAssert(reader.Depth == 1 && level == 0);
								break;
							case "author":
								// Setting authorId to the next free index marks the next Text node
								// as this author's name. The Text case appends it, so list
								// positions match the order in the file, and the end tag resets
								// authorId to -1.
								authorId = authors.Count;
								break;
							case "comment":
								{
									authorId = -1;
									CellReference reference = null;
									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "ref":
												reference = new CellReference(reader.Value);
												break;
											case "authorId":
												authorId = ToInteger(reader.Value);
												break;
										}
									}
									// authorId is reset before the attributes are read, so a value
									// from an earlier comment cannot carry over. A comment missing
									// either ref or authorId adds no XLComment.
									if (authorId < 0 || reference == null)
										break;

									// An authorId beyond the collected list gives an empty author
									// name instead of an index exception.
									string author = authorId < authors.Count ? authors[authorId] : string.Empty;
									comment = new ZenraFen.XLComment(reference.Row, reference.Column, author, string.Empty);
									sheet.Comments.Add(comment);
								}
								break;
							case "t":
								{
									// An xml:space attribute with any value sets preserve. The
									// flag is consumed by the first Text node or, failing that, by
									// the t end tag.
									while (reader.MoveToNextAttribute())
									{
										switch (reader.Name)
										{
											case "xml:space":
												preserve = true;
												break;
										}
									}
									isText = true;
								}
								break;
							case "r": // Block of rich text
								// One XLRichText holds all the runs of a comment; it is dropped
								// when the text element closes.
								if (text == null)
								{
									text = new XLRichText(_book);
								}
								break;
							case "rPr": // run properties: formatting
								{
									XlsxAssert(text != null);

									// Read font
									int attribute = -1;

									// The run's font is looked up in the workbook font table by
									// comparing nine properties. An equal font reuses its index;
									// otherwise the new font is appended, so repeated formatting
									// does not grow _book._fonts.
									XLFont font = ReadFont(reader);
									for (int j = 0; j < _book._fonts.Count; j++)
									{
										XLFont repFont = _book._fonts[j];
										if (repFont.FontName.Equals(font.FontName))
											if (repFont.FontSize == font.FontSize)
												if (repFont.Bold == font.Bold)
													if (repFont.Italic == font.Italic)
														if (repFont.Script == font.Script)
															if (repFont.Strikeout == font.Strikeout)
																if (repFont.Underline == font.Underline)
																	if (repFont.Color == font.Color)
																		if (repFont.CharSet == font.CharSet)
																		{ // found it
																			attribute = j; // use the existing font
																			break;
																		}
									}
									if (attribute < 0)
									{
										attribute = _book._fonts.Count;
										_book._fonts.Add(font);
									}
									// The run starts at the current length of sb, which is the
									// first character read after this rPr. With "Note: " (6
									// characters) already gathered, the run starts at offset 6
									// with the chosen font index.
									text.Runs.Add(sb.Length, attribute);
								}
								break;
						}
						break;
					case XmlNodeType.Text:
						if (isText)
						{
							if (preserve)
							{
								preserve = false;
								// With preserve set, text that has no space at either end and no
								// leading newline gets one space in front.
								if (!reader.Value.StartsWith(" ") && !reader.Value.EndsWith(" ")
									&& !reader.Value.StartsWith(Environment.NewLine))
									sb.Append(' '); // keep the preserved leading space
							}
							// Newlines are replaced before the text is appended, so run offsets
							// taken from sb.Length stay in step with the stored text.
							sb.Append(reader.Value.Replace(Environment.NewLine, "\n"));
						}
						// This check runs for every Text node, not only inside t. It holds only
						// between an author start tag and end tag at level 0.
						if (level == 0 && authorId == authors.Count)
							authors.Add(reader.Value);
						break;
					case XmlNodeType.EndElement:
						switch (name)
						{
							case "comments":
								level--;
								break;
							case "author":
								authorId = -1;
								break;
							// Rich content is stored in the text box as RTF, and plain content as
							// the gathered string. Both paths clear sb for the next comment, and
							// both need a comment to have been created earlier.
							case "text":
								if (text != null)
								{
									text.Text = sb.ToString();
									comment.TextBox.Text = text.Rtf;
									sb.Remove(0, sb.Length);
									text = null;
								}
								else if (sb.Length > 0)
								{
									comment.TextBox.Text = sb.ToString();
									sb.Remove(0, sb.Length);
								}
								break;

							case "t":
								// If preserve is still set here, no Text node consumed it; for
								// example, whitespace-only content is not reported as
								// XmlNodeType.Text. One space is then appended.
								if (preserve)
								{
									preserve = false;
									sb.Append(' '); // keep the preserved trailing space
								}
								isText = false;
								break;
						}
						break;
					default:
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Converts a VML length (pt, tw, in or plain points) to twips.
		/// </summary>
		private static int GetVmlValue(string vmlValue)
		{
			// Results are rounded to whole twips. For example, "12pt" gives 20 × 12 = 240, "300tw"
			// gives 300, and "1.5in" gives 1440 × 1.5 = 2160.
			if (vmlValue.EndsWith("pt"))
				return (int)Math.Round(20 * ToDouble(vmlValue.Substring(0, vmlValue.Length - "pt".Length)));
			if (vmlValue.EndsWith("tw"))
				return (int)Math.Round(ToDouble(vmlValue.Substring(0, vmlValue.Length - "tw".Length)));
			if (vmlValue.EndsWith("in"))
				return (int)Math.Round(1440 * ToDouble(vmlValue.Substring(0, vmlValue.Length - "in".Length)));

			// A value with no known suffix is taken as points, so "7" gives 140.
			return (int)Math.Round(20 * ToDouble(vmlValue));
		}

		/// <summary>
		/// Reads a sheetData element into sheet rows and cells. Rows sit one level below the
		/// starting element, cells two, and cell children (is, f, v) three, as the assertions
		/// check. State kept across iterations ties one cell together: rowNumber and columnPosition
		/// locate it, cellType from c is used by v, and a formula built by f is attached when v
		/// arrives. A self-closing element returns at once.
		/// </summary>
		private void ReadData(XmlReader reader, ZenraFen.XLSheet sheet, List<ZenraFen.XLStyle> xfs)
		{
			if (reader.IsEmptyElement)
				return;

			int depth = reader.Depth;

			string cellType = string.Empty;
			ZenraFen.BiffFormula formula = null;

			ZenraFen.XLStyle style = null;
			ZenraFen.XLCell cell = null;
			ZenraFen.XLRow row = null;

			int rowHeight = -1;
			int rowNumber = -1;
			int columnPosition = -1;

			int value = 0;

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2); // remove namespace prefix

				XmlNodeType nodeType = reader.NodeType;
				switch (nodeType)
				{
					case XmlNodeType.Element:
						switch (name)
						{
							case "row":
								bool hidden = false;
								bool collapsed = false;
								bool customHeight = false;
								int level = -1;
								int xfIndex = -1;
								// Resetting columnPosition to -1 lets cells without an r attribute
								// be numbered 0, 1, 2… within this row.
								rowHeight = rowNumber = columnPosition = -1;
								XlsxAssert(reader.Depth == depth + 1);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "r":
											// r is 1-based in the file, so r="5" gives row index
											// 4. A row without r is skipped and row keeps its
											// previous value.
											rowNumber = ToInteger(reader.Value) - 1;
											break;
										case "spans":
											break;
										case "thickTop":
											break;
										case "thickBot":
											break;
										case "hidden":
											hidden = ToBoolean(reader.Value);
											break;
										case "s":
											xfIndex = ToInteger(reader.Value);
											break;
										case "customFormat":
											value = ToInteger(reader.Value);
											break;
										case "ht":
											// Heights arrive in points and are stored in twips, so
											// ht="15" becomes 300. If ht is absent, -1 is written
											// to row.Height as is.
											rowHeight = (int)Math.Round(20 * ToDouble(reader.Value));
											break;
										case "customHeight":
											customHeight = ToBoolean(reader.Value);
											break;
										case "outlineLevel":
											level = ToInteger(reader.Value);
											break;
										case "collapsed":
											collapsed = ToBoolean(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}

								if (rowNumber == -1)
									break;

								row = sheet.Rows[rowNumber];

								if (hidden)
									row.Visible = false;
								// s indexes the cell-format list passed in as xfs; an index
								// outside that list throws.
								if (xfIndex != -1)
									row._style = xfs[xfIndex];
								if (level != -1)
									row.OutlineLevel = level;
								row.Collapsed = collapsed;
								row.IsCustomHeight = customHeight;
								row.Height = rowHeight;
								break;

							case "c":
								cell = null;
								style = null;
								XlsxAssert(reader.Depth == depth + 2);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "r":
											// FromA1Format sets both rowNumber and columnPosition,
											// so a later cell without r continues from this
											// column.
											FromA1Format(reader.Value, out rowNumber, out columnPosition);
											cell = sheet[rowNumber, columnPosition];
											break;
										case "s":
											style = xfs[ToInteger(reader.Value)];
											break;
										case "t":
											cellType = reader.Value;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								if (cell == null)
								{
									// A cell without r takes the column after the previous cell in
									// the same row.
									columnPosition++;
									cell = sheet[rowNumber, columnPosition];
								}
								if (style != null)
								{
									cell.Style = style;
								}
								break;

							case "is":
								// ReadValue returns the text of the first t child, and a different
								// first child element gives an empty value. cellType is cleared so
								// a following v is not read as a shared-string index.
								XlsxAssert(reader.Depth == depth + 3 && cell != null);
								cell._value = ReadValue(reader, "t");
								cellType = string.Empty;
								break;

							case "f": // formula
								// With KeepFormulas off, the f element is ignored, and its text
								// arrives as a Text node that the outer loop skips.
								if (!_book.KeepFormulas)
								{
									break;
								}
								XlsxAssert(reader.Depth == depth + 3 && cell != null);
								ZenraFen.AreaReference reference = null;
								ZenraFen.FormulaType formulaType = ZenraFen.FormulaType.Cell;
								bool addFormula = false;
								bool calculateAfter = false;
								bool a2d = false;
								bool tableRow = false;
								int input1Row = -1,
									input2Col = -1,
									input2Row = -1,
									input1Col = -1,
									sharedIndex = -1;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "ref":
											reference = new ZenraFen.AreaReference(reader.Value);
											break;
										case "si":
											sharedIndex = ToInteger(reader.Value);
											break;
										case "t":
											// Shared and array should be the only types we need not fear
											if (reader.Value.Equals("shared"))
												formulaType = ZenraFen.FormulaType.Shared;
											else if (reader.Value.Equals("array"))
												formulaType = ZenraFen.FormulaType.Array;
											else if (reader.Value.Equals("dataTable"))
												formulaType = ZenraFen.FormulaType.Table;
											break;
										case "aca":
											if (ToBoolean(reader.Value))
												formulaType = ZenraFen.FormulaType.ReArray;
											break;
										case "ca":
											calculateAfter = ToBoolean(reader.Value);
											break;
										case "dt2D":
											a2d = ToBoolean(reader.Value);
											break;
										case "dtr":
											tableRow = ToBoolean(reader.Value);
											break;
										case "r1":
											try
											{
												ZenraFen.CellReference tb1 = new ZenraFen.CellReference(reader.Value);
												input1Col = tb1.Column;
												input1Row = tb1.Row;
											}
											catch (Exception) { }
											break;
										case "r2":
											try
											{
												ZenraFen.CellReference tb2 = new ZenraFen.CellReference(reader.Value);
												input2Col = tb2.Column;
												input2Row = tb2.Row;
											}
											catch (Exception) { }
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								// The reader must return from the attributes to the element
								// itself, because ReadValue checks IsEmptyElement and reads the
								// element's content.
								reader.MoveToElement();

								// A dependent cell of a shared formula carries only si. It gets a
								// formula whose Parent is the master stored at that si, with its
								// own position in SharedRow and SharedColumn. An si that is out of
								// range falls through to the other branches.
								if (reference == null && sharedIndex >= 0 && sharedIndex < sheet._sharedFormulas.Count)
								{ // Array type formula: refers to primary formula cell
									formula = new BiffFormula(_book);
									formula.SharedRow = rowNumber;
									formula.SharedColumn = columnPosition;
									formula.Parent = sheet._sharedFormulas[sharedIndex];
									addFormula = true;
								}
								else if (formulaType == FormulaType.Table)
								{
									// Data-table formulas are built only when ref is present. r1
									// supplies the input cell, and r2, when both of its parts
									// parsed, supplies the second input cell of a two-variable
									// table.
									formula = new BiffFormula(_book);
									if (reference != null)
									{
										// Write table formula
										formula.InputRow = input1Row;
										formula.InputColumn = input1Col;

										if (input2Col != -1 && input2Row != -1)
										{
											formula.SharedRow = input2Row;
											formula.SharedColumn = input2Col;
										}

										if (a2d)
										{
											formula.Options |= FormulaFlags.DT2D;
										}
										if (tableRow)
										{
											formula.Options |= FormulaFlags.DTR;
										}
										formula.SharedArea = reference;
										formula.Sheet = sheet;
										addFormula = true;
									}
								}
								else
								{
									// With a ref and a shared or array type, the cell becomes a
									// master whose Parent is itself, with its text parsed for the
									// whole area. A master's position in sheet._sharedFormulas is
									// what later si values index, so masters must be read before
									// their dependents.
									string formulaText = ReadValue(reader, reader.Name);
									if (reference != null && (sharedIndex >= 0 || formulaType == FormulaType.Shared ||
										formulaType == FormulaType.Array || formulaType == FormulaType.ReArray))
									{
										formula = new BiffFormula(_book);
										try
										{
											formula.SharedRow = rowNumber;
											formula.SharedColumn = columnPosition;
											formula.Parent = formula; // Primary formula.
											formula.SharedArea = reference;
											formula.Sheet = sheet;
											formula.SetSharedText(formulaText, formulaType);
											// Only shared formulas are numbered by si; an array formula is not listed.
											if (sharedIndex >= 0 || formulaType == FormulaType.Shared)
												sheet._sharedFormulas.Add(formula);
											addFormula = true;
										}
										catch (Exception) { formula = null; }
									}
									else if (formulaText.Length > 0)
									{
										// A plain formula is parsed through the Value setter, and
										// a parse error drops it. addFormula stays false, so the
										// formula is attached later by the v element rather than
										// here.
										formula = new BiffFormula(_book);
										formula.Sheet = sheet;
										try
										{
											formula.Value = formulaText;
										}
										catch (Exception) { formula = null; }
									}
								}

								// Only dependent, master and table formulas reach this block;
								// plain formulas wait for v.
								if (formula != null && addFormula)
								{
									if (calculateAfter)
									{
										formula.Options |= FormulaFlags.RecalcAlways;
									}

									// Shared and array formulas get a single ExpressionToken
									// pointing at the master cell, which for a master is its own
									// cell. ArrayConstant marks array formulas and OptColumn marks
									// shared ones.
									if (sharedIndex >= 0 || formulaType == FormulaType.Array || formulaType == FormulaType.ReArray)
									{
										ZenraFen.Tokens.ExpressionToken token = new ZenraFen.Tokens.ExpressionToken(_book);
										token.Column = formula.Parent.SharedColumn;
										token.Row = formula.Parent.SharedRow;
										formula.Tokens = new ZenraFen.Tokens.Token[] { token };
										formula.Options |= (FormulaFlags)((formulaType == FormulaType.Array || formulaType == FormulaType.ReArray) ? FormulaFlags.ArrayConstant : FormulaFlags.OptColumn);
									}
									else if (formulaType == FormulaType.Table)
									{
										ZenraFen.Tokens.TableToken TBToken = new ZenraFen.Tokens.TableToken(_book);
										// The TableToken points at the first corner of ref.
										TBToken.Column = reference.CellReferences[0].Column;
										TBToken.Row = reference.CellReferences[0].Row;
										formula.Tokens = new ZenraFen.Tokens.Token[] { TBToken };
										sheet._tableFormulas.Add(formula);

										// For table formulas, we also need formulae across the range. Or Excel will crash on copy-paste. With these formulas, it will require an ExpressionToken
										// to be a TableToken on LoadFormula.
										if (_book.KeepFormulas)
										{
											// Every other cell of the ref range gets a formula
											// holding its own copy of the table token. A
											// two-by-two range, for example, gives three such
											// cells besides the first corner.
											for (int tr = reference.CellReferences[0].Row; tr <= reference.CellReferences[1].Row; tr++)
											{
												for (int tc = reference.CellReferences[0].Column; tc <= reference.CellReferences[1].Column; tc++)
												{
													if (TBToken.Row != tr || TBToken.Column != tc)
													{
														BiffFormula dummyFormula = new BiffFormula(sheet);
														dummyFormula.Tokens = new ZenraFen.Tokens.Token[] { TBToken.Clone(_book) };
														sheet[tr, tc]._formula = dummyFormula;
													}
												}
											}
										}
									}
									formula.Sheet = sheet;
									if (!_book.KeepFormulas)
									{
										break;
									}
									cell._formula = formula;
								}
								break;
							case "v":
								XlsxAssert(reader.Depth == depth + 3 && cell != null);
								// ReadValue returns null for an element with tags but no text and
								// empty for a self-closing one; the default branch treats both as
								// no value.
								string valueString = ReadValue(reader, reader.Name);
								switch (cellType)
								{
									case "s":
										// With t="s", the value is an index into the shared string
										// table _strings, so 3 selects the fourth string.
										int valueIndex = ToInteger(valueString);
										XlsxAssert(valueIndex >= 0 && valueIndex < _strings.Count);
										cell._value = _strings[valueIndex];
										break;
									case "str":
										cell._value = valueString;
										break;
									case "b":
										// Booleans are stored as 0 or 1 in the file.
										value = ToInteger(valueString);
										XlsxAssert(value == 0 || value == 1);
										cell._value = (value == 1);
										break;
									case "e":
										// Error values are kept as an Exception whose message is
										// the error text.
										cell._value = new Exception(valueString);
										break;
									default:
										if (string.IsNullOrEmpty(valueString))
											break; // no value

										double number = ToDouble(valueString);
										style = cell.Style;
										// A number becomes a DateTime only when the cell's style
										// is flagged as a date format. The 1904 flag chooses the
										// workbook's date system.
										if (style != null && style.Format != null && style._isDateFormat)
										{
											DateTime dateTime = XLCell.FromExcelDate(number, _book._use1904DateSystem);
											cell._value = dateTime;
										}
										else
										{
											cell._value = number;
										}
										break;
								}

								// should always have a style now, but just in case...
								if (cell.Style == null && _defaultStyle != null)
									cell.Style = _defaultStyle.Clone();

								// only keep formula if necessary
								if (_book.KeepFormulas && formula != null)
									cell._formula = formula;

								// new formula for next cell
								formula = null;
								// The type is cleared after each value, so the next cell is
								// untyped unless its own c sets t.
								cellType = string.Empty;
								break;
							default:
								XmlFormat(reader);
								while (reader.MoveToNextAttribute())
								{
									XmlFormat(reader);
								}
								break;
						}
						break;

					case XmlNodeType.EndElement:
						// End tags of rows, cells and their children are passed over. Only the end
						// tag at the starting depth, the sheetData itself, ends the method.
						if (reader.Depth != depth)
						{
							break;
						}
						return;

					case XmlNodeType.Text:
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}

		}

		#region Protected Style Elements: alignment, protection

		/// <summary>
		/// Reads the alignment and protection children of a cell-format element into style. It
		/// returns whether any alignment attribute was applied, so locked alone gives false. It
		/// stops at the first end tag no deeper than its starting point, and unknown elements and
		/// attributes go to XmlFormat.
		/// </summary>
		private static bool ReadStyleAttributes(XmlReader reader, ZenraFen.XLStyle style)
		{
			int depth = reader.Depth;
			bool result = false;
			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2); // remove namespace prefix

				XmlNodeType nodeType = reader.NodeType;
				switch (nodeType)
				{
					case XmlNodeType.Element:
						switch (name)
						{
							case "alignment":
								XlsxAssert(reader.Depth == depth);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "horizontal":
											style.AlignHorz = GetHorizontalAlignment(reader.Value);
											result = true;
											break;
										case "vertical":
											style.AlignVert = GetVerticalAlignment(reader.Value);
											result = true;
											break;
										case "textRotation":
											style.Rotation = ToInteger(reader.Value);
											result = true;
											break;
										case "shrinkToFit":
											// Only the literal "1" counts as true, here and for
											// wrapText; any other value, "true" included, sets
											// false.
											style.ShrinkToFit = reader.Value == "1";
											result = true;
											break;
										case "readingOrder":
											// readingOrder is cast through byte to
											// XLReadingDirection without a check that the number
											// names a member.
											style.Direction = (XLReadingDirection)(byte)ToInteger(reader.Value);
											result = true;
											break;
										case "wrapText":
											style.WordWrap = reader.Value == "1";
											result = true;
											break;
										case "indent":
											style.Indent = ToInteger(reader.Value);
											result = true;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "protection":
								XlsxAssert(reader.Depth == depth);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "locked":
											style.Locked = reader.Value == "1";
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							default:
								XmlFormat(reader);
								while (reader.MoveToNextAttribute())
								{
									XmlFormat(reader);
								}
								break;
						}
						break;

					case XmlNodeType.EndElement:
						if (reader.Depth > depth)
							break;
						return result;

					default:
						XmlFormat(reader);
						break;
				}
			}

			return result;
		}
		#endregion

		#region Read Value

		/// <summary>
		/// Returns the text of the current element and leaves the reader on its end tag, or on a
		/// child's end tag when that child has the given name. At
		/// &lt;is&gt;&lt;t&gt;Hi&lt;/t&gt;&lt;/is&gt; with name "t", the result is "Hi". A
		/// self-closing element gives empty, a child element with another name (for non-empty name)
		/// gives empty, and an element without text gives null. With several Text nodes, the last
		/// one wins.
		/// </summary>
		private static string ReadValue(XmlReader reader, string name)
		{
			string result = null;
			if (reader.IsEmptyElement)
				return string.Empty;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						if (name != string.Empty && !name.Equals(reader.Name))
							return string.Empty;
						break;

					case XmlNodeType.Text:
						result = reader.Value;
						break;

					case XmlNodeType.EndElement:
						return result;

					default:
						XmlFormat(reader);
						break;
				}
			}

			XlsxAssert(false);
			return string.Empty;
		}
		#endregion

		/// <summary>
		/// Builds the font part of a differential format from the children of a font element. b, i,
		/// strike and u count as on when present, with a val attribute overriding; u without val
		/// means single underline. Colors go through ReadColor with opaque black as the default.
		/// The method returns at the font end tag and gives null if the stream ends first.
		/// </summary>
		private XLFontFormatting ReadFontFormatting(XmlReader reader)
		{
			XLFontFormatting _font = new XLFontFormatting();
			int depth = reader.Depth;
			Color color = Color.FromArgb(255, 0, 0, 0);

			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
					name = name.Substring(2); // remove namespace prefix

				XmlNodeType nodeType = reader.NodeType;
				switch (nodeType)
				{

					case XmlNodeType.Element:
						switch (name)
						{
							case "b":
								_font.Bold = true;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											_font.Bold = ToBoolean(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "i":
								_font.Italic = true;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											_font.Italic = ToBoolean(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "strike":
								_font.Strikeout = true;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											_font.Strikeout = ToBoolean(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "color":
								_font.FontColor = ReadColor(reader, color);
								break;

							case "sz":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											double fontSize = ToDouble(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "u":
								_font.Underline = XLUnderlineStyle.Single;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											_font.Underline = GetUnderlineStyle(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "vertAlign":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											// Only superscript and subscript set Escapement; any
											// other value leaves it unchanged.
											switch (reader.Value)
											{
												case "superscript":
													_font.Escapement = XLFontScript.Superscript;
													break;
												case "subscript":
													_font.Escapement = XLFontScript.Subscript;
													break;
												default:
													XmlFormat(reader);
													break;
											}
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "charset":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											int charSet = ToInteger(reader.Value);
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "name":
							case "rFont":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											_font.FontName = reader.Value;
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;

							case "condense":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							case "extend":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "val":
											break;
										default:
											XmlFormat(reader);
											break;
									}
								}
								break;
							default:
								XmlFormat(reader);
								break;
						}
						break;

					case XmlNodeType.EndElement:
						if (reader.Depth > depth)
							break;
						return _font;

					default:
						XmlFormat(reader);
						break;
				}
			}
			return null;
		}
	}
}
