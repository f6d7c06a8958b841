/*
 * Reads the workbook part of an OpenXML package into _book, making one pass over the XmlReader
 * nodes and dispatching on element names with any "x:" prefix removed. Each sheet element is
 * resolved through the "workbook" relationship map, which must already be filled, and becomes a
 * sheet whose code comes from its worksheet file name. Defined names, the VBA code GUID and name,
 * the 1904 date flag and the calculation mode are set as their elements arrive. The first and
 * active sheet from the view are applied only after the loop. Unhandled elements, attributes and
 * node types are passed to XmlFormat.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace C1.Xaml.Excel
{
	#region internal class OpenXmlReader

	partial class OpenXmlReader
	{
		#region private functions

		//-------------------------------------
		private void LoadBook(XmlReader reader)
		{
			// These hold workbookView attributes until the whole part has been read; both start at
			// 0.
			int firstSheet = 0;
			int sheetIndex = 0;
			while (reader.Read())
			{
				string name = reader.Name;
				if (name.StartsWith("x:"))
				{
					name = name.Substring(2);
				}

				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						switch (name)
						{
							case "bookViews":
								XlsxAssert(reader.Depth == 1);
								break;

							case "workbookView":
								XlsxAssert(reader.Depth == 2);
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "firstSheet":
											firstSheet = ToInteger(reader.Value);
											break;

										case "activeTab":
											sheetIndex = ToInteger(reader.Value);
											break;
									}
								}
								break;

							case "sheets":
								XlsxAssert(reader.Depth == 1);
								// Existing sheets are dropped so that the sheet elements that
								// follow rebuild the collection in file order.
								_book.Sheets.Clear();
								break;

							case "sheet":
								XlsxAssert(reader.Depth == 2);
								// -1 marks a missing or non-"rId" relationship. For example,
								// "rId3" becomes 3, which is the key into the workbook
								// relationship map.
								int relationship = -1;
								bool sheetVisible = true;
								string sheetName = string.Empty;
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "name":
											sheetName = reader.Value;
											break;

										case "sheetId":
											ToInteger(reader.Value);
											break;

										case "state":
											if (reader.Value.Equals("hidden"))
											{
												sheetVisible = false;
											}
											break;

										case "r:id":
											if (reader.Value.StartsWith("rId"))
											{
												relationship = ToInteger(reader.Value.Substring(3));
											}
											break;

										default:
											XmlFormat(reader);
											break;
									}
								}

								if (relationship == -1)
									break;

								Dictionary<int, string> dictionary = _relationships["workbook"];
								if (dictionary.ContainsKey(relationship))
								{
									string path = dictionary[relationship];
									// Only targets containing "worksheets" create a sheet; other
									// relationship targets are skipped.
									int index = path.IndexOf("worksheets");
									if (index >= 0)
									{
										XLSheet xLSheet = _book.Sheets.Add();
										// An empty name keeps whatever name Add assigned.
										if (sheetName != string.Empty)
										{
											xLSheet.Name = sheetName;
										}
										xLSheet.Visible = sheetVisible;
										// The offset 11 skips "worksheets" plus the following
										// separator. For example, "worksheets/sheet2.xml" gives
										// "sheet2.xml", and splitting on '.' leaves "sheet2".
										xLSheet.Code = path.Substring(index + 11).Split('.')[0];
									}
								}

								break;

							case "definedNames":
								XlsxAssert(reader.Depth == 1);
								_book.NamedRanges.Clear();
								break;

							case "definedName":
								XlsxAssert(reader.Depth == 2);
								
								string definition = string.Empty;
								int localSheetId = 0;
								bool hidden = false;
								string comment = string.Empty;
								
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "name":
											definition = reader.Value;
											break;

										case "comment":
											comment = reader.Value;
											break;

										case "hidden":
											hidden = ToBoolean(reader.Value);
											break;

										case "localSheetId":
											// The value is stored shifted by one, so 0 means no
											// local sheet. For example, localSheetId="0" becomes
											// TabSheet 1.
											localSheetId = 1 + ToInteger(reader.Value);
											break;

										default:
											XmlFormat(reader);
											break;
									}
								}

								if (definition.Length <= 0)
									break;

								// Moves to the element's text node, so reader.Value below is the
								// formula text of the name.
								XlsxAssert(reader.Read());
								
								int builtInCode = XLNamedRange.GetBuiltInCode(definition);
								
								// Only names for which GetBuiltInCode returns a non-zero code go
								// on to be parsed and added.
								if (builtInCode == 0)
									break;
								
								XLCellRange[] ranges = null;
								
								// A formula that fails to parse drops this name instead of
								// stopping the load.
								try
								{
									ranges = XLNamedRange.ParseDefinition(BiffFormula.ToStack(_book, reader.Value, FormulaType.NamedRange));
								}
								catch (Exception)
								{
									ranges = null;
								}

								if (ranges == null || ranges.Length <= 0)
									break;
								
								XLNamedRange cRange = _book.NamedRanges.Add(definition, ranges);
								if (cRange == null)
									break;

								cRange.TabSheet = localSheetId;
								
								if (hidden)
								{
									cRange.Options |= NamedRangeFlags.Hidden;
								}

								if (comment.Length <= 0)
									break;

								cRange.Comment = comment;
								
								break;

							case "fileVersion":
								// The GUID is reset for every workbook and only parsed for
								// macro-enabled files. Spaces and braces are trimmed first, and a
								// value that is not a valid GUID leaves it empty.
								_book.vbaCodeGuid = Guid.Empty;
								string codeName = reader.GetAttribute("codeName");
								if (!string.IsNullOrEmpty(codeName) && 
									this._book.FileFormat == FileFormat.OpenXmlMacro)
								{
									try
									{
										_book.vbaCodeGuid = new Guid ( codeName.Trim(' ', '{', '}') );
									}
									catch
									{
										_book.vbaCodeGuid = Guid.Empty;
									}
								}
								break;

							case "workbookPr":
								{
									XlsxAssert(reader.Depth == 1);
									string codeNameValue = reader.GetAttribute("codeName");
									// The code name depends on vbaCodeGuid, so it is kept only if
									// a fileVersion element with a valid GUID was read before this
									// element.
									_book.vbaCodeName = !string.IsNullOrEmpty(codeNameValue) && _book.vbaCodeGuid != Guid.Empty ? codeNameValue.Trim() : string.Empty;
									// Only the exact string "1" turns on the 1904 date system.
									_book._use1904DateSystem = ( reader.GetAttribute("date1904") == "1" );
								}
								break;

							case "calcPr":
								while (reader.MoveToNextAttribute())
								{
									switch (reader.Name)
									{
										case "calcId":
											break;

										// Both fullCalcOnLoad and calcMode write CalculationMode,
										// so whichever attribute comes later on the element wins.
										// Unlisted values of fullCalcOnLoad are cast from their
										// integer form.
										case "fullCalcOnLoad":
											switch (reader.Value)
											{
												case "false":
												case "manual":
													_book.CalculationMode = CalculationMode.Manual;
													break;

												case "true":
												case "auto":
													_book.CalculationMode = CalculationMode.Auto;
													break;

												case "autoNoTable":
													_book.CalculationMode = CalculationMode.AutoNoTable;
													break;

												default:
													_book.CalculationMode = (CalculationMode)ToInteger(reader.Value);
													break;
											}
											break;

										case "calcMode":
											switch (reader.Value)
											{
												case "manual":
													_book.CalculationMode = CalculationMode.Manual;
													break;

												case "auto":
													_book.CalculationMode = CalculationMode.Auto;
													break;

												case "autoNoTable":
													_book.CalculationMode = CalculationMode.AutoNoTable;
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
							default:
								XmlFormat(reader);
								while (reader.MoveToNextAttribute())
								{
									XmlFormat(reader);
								}
								break;
						}
						break;

					default:
						XmlFormat(reader);
						break;
				}
			}

			// When activeTab is absent or 0, neither index is set, so a firstSheet value on its
			// own is not applied.
			if (sheetIndex > 0)
			{
				_book.Sheets.FirstIndex = firstSheet;
				_book.Sheets.SelectedIndex = sheetIndex;
			}
		}
		#endregion
	}
	#endregion
}
