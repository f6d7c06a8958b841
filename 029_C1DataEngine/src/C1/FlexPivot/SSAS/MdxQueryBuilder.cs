/*
 * Turns the pivot engine's row, column, value and filter fields into one MDX SELECT string made of
 * an axis list, a cube or subcube source, an optional WHERE slicer and a fixed CELL PROPERTIES
 * clause. BuildQuery drives the work: BuildAxes builds the visible axes, BuildCubeName wraps the
 * cube in a subcube when any filter yields a set, and BuildWhereSection slices by the first filter
 * field and a lone measure. Every piece is a TextBuilder whose Wrap does nothing on empty text, so
 * sections with no fields vanish without extra checks. The builder reads the engine's shelves at
 * each call and keeps only the last flag set between calls.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using C1.FlexPivot.Internal;
using Microsoft.AnalysisServices.AdomdClient;

namespace C1.FlexPivot.SSAS {
	/// <summary>
	/// Generates a string that represents a MDX query based on the fields of the specified pivot engine.
	/// </summary>

	sealed class MdxQueryBuilder {
		/// <summary>
		/// Engine whose shelves and cube name are read again on every build.
		/// </summary>
		private C1FlexPivotEngine _fp;
		/// <summary>
		/// Replaced at the start of each build by the flags passed in.
		/// </summary>
		private MdxFlags _mdxFlags;

		public MdxQueryBuilder(C1FlexPivotEngine pivotEngine) {
			// Rejecting null here lets every later build read the engine's shelves without checks.
			if (pivotEngine == null) { throw new ArgumentNullException("viewDefinition"); }
			_fp = pivotEngine;
		}

		public string BuildQuery() {
			// Builds with the default flag set.
			return BuildQuery(MdxFlags.DefaultFlagsSet);
		}

		private string BuildQuery(MdxFlags mdxFlags) {
			_mdxFlags = mdxFlags;

			var query = new TextBuilder();

			// Yields either an empty string or text starting with " WHERE ", so it can be appended
			// straight after the FROM source; for example one measure [M] and no filters gives "
			// WHERE ({[M]})".
			var subquery = BuildWhereSection(_fp.ValueFields, _fp.FilterFields);

			// Append adds no delimiters, so each literal carries its own spaces.
			query.Append
				("SELECT ", BuildAxes(),
				 " FROM ", BuildCubeName(),
				 subquery);
			// Asks the server to return each cell's value and its format string.
			query.Append(" CELL PROPERTIES VALUE, FORMAT_STRING");

			return query;
		}

		/// <summary>
		/// Returns empty when the value shelf holds zero or several measures and there are no
		/// filters; otherwise the WHERE tuple holds the first filter field's set, then the measure
		/// set of a single measure (several stand on the column axis).
		/// </summary>
		private string BuildWhereSection(C1FlexPivotFieldList measureShelf, C1FlexPivotFieldList filterShelf) {
			//if not exactly one measure in values and also no filters then return
			if (measureShelf.Count != 1 && filterShelf.Count == 0)
				return String.Empty;

			TextBuilder retVal = new TextBuilder();

			// add the first filter field to the where clause
			string _slicerCollectionText = string.Empty;
			if (filterShelf.Count > 0) {
			    C1CubeField cubeField = filterShelf[0] as C1CubeField;
			    // Gives, for example, "{[R].&[1],[R].&[2]}," where the trailing comma separates
			    // this set from a measure set that may follow. If the field has no hierarchy, or
			    // its active filter matches no member, the set is empty and no braces or comma are
			    // added.
			    _slicerCollectionText += TextBuilder.Wrap("{", BuildFilterSetForAxis(cubeField), "},");
			}

			if (measureShelf.Count != 1) {
				// No measure follows in this branch, so the trailing comma would leave a dangling
				// element in the tuple. If the text is empty, the Wrap calls do nothing and the
				// method returns an empty string.
				_slicerCollectionText = _slicerCollectionText.TrimEnd(',');
				retVal.Append(_slicerCollectionText);
				retVal.Wrap("(", ")");
			}
			else {
				//add(Measures)
				retVal.Append(BuildSetForMeasuresShelf(measureShelf));
				// The measure set is appended first, and the "(" plus slicer prefix is then
				// inserted in front of it, so the filter set comes first: "({[R].&[1]},{[M]})".
				retVal.Wrap("(" + _slicerCollectionText, ")");
			}

			//wrap it all with WHERE
			return retVal.Wrap(" WHERE ", "");
		}

		private string GetMeasureMemberUniqueName(C1CubeField field) {
			return field.UniqueName;
		}

		private string BuildCubeName() {
			var subcube = new TextBuilder();
			subcube.Append(BuildSubcubeExpression());

			// The flag must be taken before the cube name is appended, because after that the
			// length is never zero. Without a subcube the result is "[Cube]"; with expression E it
			// is "(SELECT E FROM [Cube])".
			bool haveSubcubeExpression = subcube.Length > 0;
			if (haveSubcubeExpression) {
				subcube.Wrap("SELECT ", " FROM ");
			}

			subcube.AppendFormat("[{0}]", _fp._cubeName);

			if (haveSubcubeExpression) {
				subcube.Wrap("(", ")");
			}

			return subcube.ToString();
		}

		private string BuildSubcubeExpression() {
			TextBuilder retVal = new TextBuilder();
			// Axis numbers are given out in this order: extra filters, measures, columns, rows.
			// Each post-increment puts the current number in the text and then advances it. A
			// measure set and a row set give "(M) ON 0 ,(R) ON 1 ".
			int axisIndex = 0;
			string axisRow = BuildFilterAttributeSet(_fp.RowFields);
			string axisCol = BuildFilterAttributeSet(_fp.ColumnFields);
			string axisMeasure = BuildFilterMeasureSet(_fp.ValueFields);

			// Only filter fields after the first are used, and only those with an active filter;
			// the first filter field goes into the WHERE tuple instead.
			if (_fp.FilterFields.Count > 1) {
				C1FlexPivotFieldList selectedFields = new C1FlexPivotFieldList(_fp);
				for (int i = 0; i < _fp.FilterFields.Count; i++)
				{
					if (i > 0 && _fp.FilterFields[i].Filter.IsActive)
						selectedFields.Add(_fp.FilterFields[i]);
				}
				string axisFilter = BuildFilterAttributeSet(selectedFields);
				if (axisFilter != string.Empty) {
					axisFilter = TextBuilder.Wrap("(", axisFilter, ")");
					axisFilter = TextBuilder.Wrap("", axisFilter, " ON " + axisIndex++ + " ");
					retVal.Append(axisFilter);
				}
			}
			if (axisMeasure != string.Empty) {
				axisMeasure = TextBuilder.Wrap("(", axisMeasure, ")");
				axisMeasure = TextBuilder.Wrap(axisIndex > 0 ? "," : "", axisMeasure, " ON " + axisIndex++ + " ");
				retVal.Append(axisMeasure);
			}
			if (axisCol != string.Empty) {
				axisCol = TextBuilder.Wrap("(", axisCol, ")");
				axisCol = TextBuilder.Wrap(axisIndex > 0 ? "," : "", axisCol, " ON " + axisIndex++ + " ");
				retVal.Append(axisCol);
			}
			if (axisRow != string.Empty) {
				axisRow = TextBuilder.Wrap("(", axisRow, ")");
				// Rows take the next axis when an earlier set precedes them; otherwise the row set
				// becomes the single ON COLUMNS axis.
				if (axisIndex > 0) {
					axisRow = TextBuilder.Wrap(",", axisRow, " ON " + axisIndex++ + " ");
				}
				else{
					axisRow = TextBuilder.Wrap("", axisRow, " ON COLUMNS ");
				}
				retVal.Append(axisRow);
			}
			return retVal;
		}

		/// <summary>
		/// For each field that has a hierarchy, its first real level is used: the second level when
		/// the first is the All level and more levels exist. JoinToList skips empty strings, so
		/// fields with inactive filters add neither text nor a comma.
		/// </summary>
		private string BuildFilterAttributeSet(C1FlexPivotFieldList shelf) {
			TextBuilder returnString = new TextBuilder();
			for (int i = 0; i < shelf.Count; i++) {
				TextBuilder tmp = new TextBuilder();
				C1CubeField cubeField = shelf[i] as C1CubeField;
				if (cubeField.Hierarchy != null) {
					LevelCollection levelList = cubeField.Hierarchy.Levels;
					Microsoft.AnalysisServices.AdomdClient.Level _level = levelList.Count > 1 && levelList[0].LevelType == LevelTypeEnum.All ? levelList[1] : levelList[0];

					tmp = BuildFilterString(cubeField, _level);
					returnString.JoinToList(tmp);
				}

			}
			return returnString;

		}

		private string BuildFilterMeasureSet(C1FlexPivotFieldList shelf) {
			TextBuilder returnString = new TextBuilder();
			for (int i = 0; i < shelf.Count; i++) {
				TextBuilder tmp = new TextBuilder();
				C1CubeField cubeField = shelf[i] as C1CubeField;
				// A value field's filter is tested over the level of the first row field, or of
				// the first column field when there are no rows. When both shelves are empty,
				// value filters add nothing.
				C1CubeField rFilterField = 
						_fp.RowFields.Count > 0 ? _fp.RowFields[0] as C1CubeField :
						_fp.ColumnFields.Count > 0 ? _fp.ColumnFields[0] as C1CubeField :
						null;
				if (rFilterField != null && rFilterField.Hierarchy != null) {
					LevelCollection levelList = rFilterField.Hierarchy.Levels;
					Microsoft.AnalysisServices.AdomdClient.Level _level = levelList.Count > 1 && levelList[0].LevelType == LevelTypeEnum.All ? levelList[1] : levelList[0];
					tmp = BuildFilterString(cubeField, _level);
					returnString.JoinToList(tmp);
				}

			}
			return returnString;
		}

		/// <summary>
		/// Doubles embedded quotes, so a"b becomes a""b inside an MDX string literal.
		/// </summary>
		private static string EscapeMdxString(string value) {
			return value.Replace("\"", "\"\"");
		}

		private static string FormatMdxValue(object value) {
			// Numeric values are written in the invariant culture, so the decimal separator is
			// always a dot.
			if (Types.IsNumeric(value.GetType())) {
				return Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			string text = value.ToString();
			double number;
			// Text that parses as a double, in the invariant culture or else the current one, is
			// written as a round-trip invariant number. Anything else becomes a quoted, escaped
			// literal.
			if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ||
				double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)) {
				return number.ToString("R", CultureInfo.InvariantCulture);
			}
			return "\"" + EscapeMdxString(text) + "\"";
		}

		private TextBuilder BuildFilterString(C1CubeField field, Microsoft.AnalysisServices.AdomdClient.Level level) {
			TextBuilder returnString = new TextBuilder();
			// Measures have no hierarchy. They are compared by their own value, while attributes
			// are compared by the caption of the current member.
			bool isMeasure = field.Hierarchy == null;
			string axis = level.UniqueName + ".ALLMEMBERS";
			string fieldCaptionUniqName = isMeasure ? field.UniqueName : field.UniqueName + ".CurrentMember.member_caption";
			// An inactive filter, or an operator not handled below, leaves the result empty, and
			// callers then leave that field out.
			if (field.Filter.IsActive) {
				if (field.Filter.IsCustomFilterActive) {
					switch (field.Filter.Condition1.Operator) {
						case ConditionOperator.BeginsWith:
							// The length is taken from the unescaped parameter, so it matches the
							// characters being compared. For example, "Ab" gives
							// Filter(L.ALLMEMBERS,(Left(X,2)="Ab")).
							returnString.Append("Filter(", axis, ",(Left(", fieldCaptionUniqName, ",", field.Filter.Condition1.Parameter.ToString().Length.ToString(), ")=\"", EscapeMdxString(field.Filter.Condition1.Parameter.ToString()), "\"))");
							break;
						case ConditionOperator.EndsWith:
							returnString.Append("Filter(", axis, ",(Right(", fieldCaptionUniqName, ",", field.Filter.Condition1.Parameter.ToString().Length.ToString(), ")=\"", EscapeMdxString(field.Filter.Condition1.Parameter.ToString()), "\"))");
							break;
						case ConditionOperator.Equals:
							// Measure equality is checked against an unquoted number when the
							// parameter parses as one, and attribute equality always against a
							// quoted caption.
							if (isMeasure)
								returnString.Append("Filter(", axis, ",(", fieldCaptionUniqName, ")=", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							else
								returnString.Append("Filter(", axis, ",(", fieldCaptionUniqName, ")=\"", EscapeMdxString(field.Filter.Condition1.Parameter.ToString()), "\")");
							break;
						case ConditionOperator.NotEquals:
							if (isMeasure)
								returnString.Append("Filter(", axis, ",(", fieldCaptionUniqName, ")<>", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							else
								returnString.Append("Filter(", axis, ",(", fieldCaptionUniqName, ")<>\"", EscapeMdxString(field.Filter.Condition1.Parameter.ToString()), "\")");
							break;
						case ConditionOperator.Contains:
							// InStr returns a 1-based position, or 0 when the text is not found,
							// so ">0" means contains and "=0" below means does not contain.
							returnString.Append("Filter(", axis, ",(InStr(1,", fieldCaptionUniqName, ",\"", EscapeMdxString(field.Filter.Condition1.Parameter.ToString()), "\")>0))");
							break;
						case ConditionOperator.DoesNotContain:
							returnString.Append("Filter(", axis, ",(InStr(1,", fieldCaptionUniqName, ",\"", EscapeMdxString(field.Filter.Condition1.Parameter.ToString()), "\")=0))");
							break;
						case ConditionOperator.GreaterThan:
							// Range comparisons use FormatMdxValue for measures and attributes
							// alike, so a numeric-looking caption parameter is compared as a
							// number.
							returnString.Append("Filter(", axis, ",(", fieldCaptionUniqName, ")>", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							break;
						case ConditionOperator.LessThan:
							returnString.Append("Filter(", axis, ",(", fieldCaptionUniqName, ")<", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							break;
						case ConditionOperator.GreaterThanOrEqualTo:
							returnString.Append("Filter(", axis, ",(", fieldCaptionUniqName, ")>=", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							break;
						case ConditionOperator.LessThanOrEqualTo:
							returnString.Append("Filter(", axis, ",(", fieldCaptionUniqName, ")<=", FormatMdxValue(field.Filter.Condition1.Parameter), ")");
							break;
						default:

							break;
					}
				}
				else {
					// A list-box filter selects members whose caption is mapped to true. The
					// braces are added only when at least one member matched.
					var items = field.Filter.GetListBoxValues();
					if (items.Count > 0) {
						foreach (var member in level.GetMembers()) {
							if (items.ContainsKey(member.Caption) && items[member.Caption]) {
								returnString.JoinToList(member.UniqueName);
							}
						}

					}

					returnString.Wrap("{", "}");
				}
			}
			return returnString;
		}
		/// <summary>
		/// Uses the same level and member selection as the list-box path, but with no braces. An
		/// inactive filter returns the field's unique name, so the whole hierarchy slices the
		/// query; a field with no hierarchy gives an empty string.
		/// </summary>
		private string BuildFilterSetForAxis(C1CubeField field) {
			TextBuilder returnString = new TextBuilder();
			if (field.Hierarchy != null) {
				LevelCollection levelList = field.Hierarchy.Levels;
				Microsoft.AnalysisServices.AdomdClient.Level _level = levelList.Count > 1 && levelList[0].LevelType == LevelTypeEnum.All ? levelList[1] : levelList[0];

				var items = field.Filter.GetListBoxValues();
				if (items.Count > 0) {
					foreach (var member in _level.GetMembers()) {
						if (items.ContainsKey(member.Caption) && items[member.Caption]) {
							returnString.JoinToList(member.UniqueName);
						}
					}

				}
				if (!field.Filter.IsActive) {
					return field.UniqueName;
				}
				return returnString;

			}
			return returnString;
		}

		/// <summary>
		/// Calls to this method are compiled only when DEBUG is defined.
		/// </summary>
		[Conditional("DEBUG")]
		private static void DebugQueryString(string message, string query) {
		}

		private string BuildAxes() {
			var axes = new TextBuilder();
			string setAttributes = BuildSetForAttributesShelf(_fp.RowFields);
			axes.JoinToList(setAttributes);
			if (_fp.RowFields.Count > 0) {
				// Rows stay on their own axis when a column axis will follow, either from column
				// fields or from several measures. Otherwise the row set becomes the only axis, ON
				// COLUMNS.
				if (_fp.ColumnFields.Count > 0 || _fp.ValueFields.Count > 1) {
					axes.Append(" ON ROWS");
				}
				else {
					axes.Append(" ON COLUMNS");
				}
			}

			string setAttributesColumn = BuildSetForAttributesColumnShelf(_fp.ColumnFields);
			axes.JoinToList(setAttributesColumn);
			if (_fp.ColumnFields.Count > 0) {
				axes.Append(" ON COLUMNS");
			}
			// For example, rows [A], no columns and measures M1,M2 give "NON EMPTY
			// HIERARCHIZE({[A].ALLMEMBERS}) ON ROWS,{[M1],[M2]} ON COLUMNS".
			if (_fp.ValueFields.Count > 1 && _fp.ColumnFields.Count == 0) {
				setAttributesColumn = BuildSetForMeasuresShelf(_fp.ValueFields);
				axes.JoinToList(setAttributesColumn);
				axes.Append(" ON COLUMNS");
			}
			return axes;
		}

		private string BuildVisibleAxisSet(C1FlexPivotFieldList shelf) {
			var set = new TextBuilder();
			set.Append(BuildSetForAttributesShelf(shelf));
			set.Append(BuildSetForMeasuresShelf(shelf));
			return set;
		}

		private string BuildSetForAttributesShelf(C1FlexPivotFieldList shelf) {
			var attributeSet = new TextBuilder();
			for (int i = 0; i < shelf.Count; i++) {
				C1CubeField field = shelf[i] as C1CubeField;
				if (field.DimensionType == DimensionType.Attribute || field.DimensionType == DimensionType.Hierarchy) {
					attributeSet.JoinToList(BuildAttributeSetForAxis(field));
				}
				// Each field after the first wraps everything built so far, so A,B,C nest as
				// CrossJoin(CrossJoin(A,B),C).
				if (i > 0) {
					attributeSet.Wrap("CrossJoin(", ")");
				}
			}
			attributeSet.Wrap("NON EMPTY ", string.Empty);
			return attributeSet;
		}

		private string BuildSetForAttributesColumnShelf(C1FlexPivotFieldList shelf) {
			var attributeSet = new TextBuilder();
			for (int i = 0; i < shelf.Count; i++) {
				C1CubeField field = shelf[i] as C1CubeField;
				if (field.DimensionType == DimensionType.Attribute || field.DimensionType == DimensionType.Hierarchy) {
					attributeSet.JoinToList(BuildAttributeSetForAxis(field));
				}
			}

			// With several measures and at least one column field, the measure set is joined last,
			// so one CrossJoin pairs columns with measures, for example "NON EMPTY
			// CrossJoin(HIERARCHIZE({[C].ALLMEMBERS}),{[M1],[M2]})".
			if (_fp.ValueFields.Count > 1 && shelf.Count > 0 ) {
				attributeSet.JoinToList(BuildSetForMeasuresShelf(_fp.ValueFields));
			}
			if (_fp.ValueFields.Count > 1 && shelf.Count > 0 || shelf.Count > 1) {
				attributeSet.Wrap("CrossJoin(", ")");
			}
			attributeSet.Wrap("NON EMPTY ", string.Empty);
			return attributeSet;
		}

		/// <summary>
		/// Comma-joins the axis filter sets of all attribute and hierarchy fields inside braces.
		/// </summary>
		private string BuildSetForFiltersShelf(C1FlexPivotFieldList shelf) {
			var filterSet = new TextBuilder();
			foreach (C1CubeField field in shelf) {
				if (field.DimensionType == DimensionType.Hierarchy || field.DimensionType == DimensionType.Attribute) {
					filterSet.JoinToList(",", BuildFilterSetForAxis(field));
				}
			}
			filterSet.Wrap("{", "}");
			return filterSet;
		}

		/// <summary>
		/// Measures and KPIs only. An empty result stays empty because Wrap skips empty text.
		/// </summary>
		private string BuildSetForMeasuresShelf(C1FlexPivotFieldList shelf) {
			var measureSet = new TextBuilder();
			foreach(C1CubeField field in shelf){
				if(field.DimensionType == DimensionType.Measure || field.DimensionType==DimensionType.Kpi){
					measureSet.JoinToList(",", new string[] { BuildMeasureSetForAxis(field) });
				}
			}
			measureSet.Wrap("{", "}");
			return measureSet;
		}

		/// <summary>
		/// Hierarchy and attribute fields give HIERARCHIZE({name.ALLMEMBERS}); any other field type
		/// gives an empty string.
		/// </summary>
		private string BuildAttributeSetForAxis(C1CubeField field) {
			TextBuilder retVal = new TextBuilder();
			string fieldName = field.UniqueName;
			if (field.DimensionType == DimensionType.Hierarchy || field.DimensionType == DimensionType.Attribute) {
				retVal.Append(fieldName);
				retVal.Append(".ALLMEMBERS");
                retVal.Wrap("{", "}");
				retVal.Wrap("HIERARCHIZE(", ")");
			}
			return retVal;
		}

		private string BuildMeasureSetForAxis(C1CubeField field) {
			TextBuilder retVal = new TextBuilder();
			string fieldName = field.UniqueName;
			if (field.DimensionType == DimensionType.Measure || field.DimensionType == DimensionType.Kpi) {
				retVal.Append(fieldName);
			}
			return retVal;
		}

	}
}
