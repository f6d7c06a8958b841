/*
 * Defines row actions that run in stages (ResizeMode values) and an expression pipeline.
 * ViewCommit, AddNewEdit, DeleteEdit and CurrencyPosition do their work in particular stages, and
 * the view actions refresh rows or rowsets. Add-new and delete actions keep shared state on their
 * root action, so the actions created for each stage see one skip decision or one saved value set.
 * TableExpression parses an expression into terms, rewrites qualified or aggregate terms as
 * bracketed names, and computes the result through a one-row DataTable with a computed column.
 * RowExpression binds each term to a rowset field through ColumnValueBinding, which fills term
 * values before Compute runs; Compile must happen first, and Evaluate does it lazily.
 */
namespace C1.Data {
	using System;
	
	/// <summary>
	/// Row-level action that does work only when created in stage Option3; in that stage Apply
	/// raises the item's after-changes notification.
	/// </summary>
	internal class RowView : RowItemAction {
		// Methods
		internal RowView(RowColumns columns, ResizeMode stage) : base(columns.item, stage) {
			// An action created in any stage other than Option3 clears the isValid flag it
			// inherits.
			if (phase != ResizeMode.Option3) {
				isValid = false;
			}
			// The column proxy answers ColumnCount and GetColumn for this action.
			rowProxy = columns;
		}
		
		internal RowView(DataItem row, ResizeMode stage) : base(row, stage) {
			if (phase != ResizeMode.Option3) {
				isValid = false;
			}
			rowProxy = new RowColumns(row);
		}
		
		/// <summary>
		/// A rowset-wide request (no row) produces no RowView; any given row gets a new RowView in
		/// the requested stage.
		/// </summary>
		internal override RowAction CreateAction(RowsetBase target, DataItem row, int index, ResizeMode stage) {
			if (row == null) {
				return null;
			}
			return new RowView(row, stage);
		}
		
		internal override int ColumnCount {
			get {
				return rowProxy.ColumnCount;
			}
		}
		
		internal override RowsetField GetColumn(int index) {
			return rowProxy.GetColumn(index);
		}
		
		internal override void Apply() {
			if (phase != ResizeMode.Option3) {
				return;
			}
			// A detached item gets no notification.
			if (!item.Detached) {
				item.OnAfterChanges();
			}
		}
		
		// Fields
		protected RowColumns rowProxy;
	}
	
	/// <summary>
	/// Same stage rule as RowView, but this action can also target a whole rowset with no item;
	/// that form has no column proxy.
	/// </summary>
	internal class RowsetView : RowItemAction {
		// Methods
		internal RowsetView(RowColumns columns, ResizeMode stage) : base(columns.item, stage) {
			if (phase != ResizeMode.Option3) {
				isValid = false;
			}
			rowProxy = columns;
		}
		
		internal RowsetView(DataItem row, ResizeMode stage) : base(row, stage) {
			if (phase != ResizeMode.Option3) {
				isValid = false;
			}
			rowProxy = new RowColumns(row);
		}
		
		/// <summary>
		/// This constructor leaves rowProxy null, so ColumnCount reports 0 for a rowset-wide
		/// action.
		/// </summary>
		internal RowsetView(RowsetBase target, ResizeMode stage) : base(target, stage) {
			if (phase != ResizeMode.Option3) {
				isValid = false;
			}
		}
		
		/// <summary>
		/// With no row, the derived action covers the whole target rowset rather than returning
		/// null as RowView does.
		/// </summary>
		internal override RowAction CreateAction(RowsetBase target, DataItem row, int index, ResizeMode stage) {
			if (row == null) {
				return new RowsetView(target, stage);
			}
			return new RowsetView(row, stage);
		}
		
		internal override int ColumnCount {
			get {
				if (rowProxy != null) {
					return rowProxy.ColumnCount;
				}
				return 0;
			}
		}
		
		internal override RowsetField GetColumn(int index) {
			return rowProxy.GetColumn(index);
		}
		
		/// <summary>
		/// With an item, Apply recalculates that row and may queue ItemChanged. Without an item, it
		/// recalculates every row of the rowset and queues a single Reset.
		/// </summary>
		internal override void Apply() {
			if (phase != ResizeMode.Option3) {
				return;
			}
			if (item != null) {
				if (!item.Detached) {
					item.Rowset.GetFieldList().RecalculateRow(item.RowNo);
					// A change is queued unless the row has a Proposed version and the session's
					// notification mode includes SuppressInEditMode. For example, a row in the
					// middle of an edit with suppression on raises nothing here.
					if (!item.StorageRow.HasVersion(System.Data.DataRowVersion.Proposed) || (item.Rowset.GetSession().NotificationMode & ListChangedFlags.SuppressInEditMode) == 0) {
						QueueChange(item.Rowset, item, SortOrder.Option2, System.ComponentModel.ListChangedType.ItemChanged, item.Rowset, item, null, null);
						return;
					}
				}
			} else {
				foreach (DataItem row in rowset.GetItems()) {
					rowset.GetFieldList().RecalculateRow(row.RowNo);
				}
				QueueChange(rowset, null, SortOrder.Option2, System.ComponentModel.ListChangedType.Reset, null, null, null, null);
			}
		}
		
		// Fields
		protected RowColumns rowProxy;
	}
	
	/// <summary>
	/// Fetch operation that, in stage Option2, hands the root action's fetched row to the view
	/// after the base fetch has run.
	/// </summary>
	internal class ViewCommit : RowFetchOperation {
		// Methods
		internal ViewCommit(InternalView view, DataItem row, RowsetBase target, ResizeMode stage) : base(target, stage) {
			this.view = view;
			fetchedItem = row;
		}
		
		internal override RowAction CreateAction(RowsetBase target, DataItem row, int index, ResizeMode stage) {
			// Derived actions reuse this action's view and fetched item; the row and index
			// arguments are ignored.
			return new ViewCommit(view, fetchedItem, target, stage);
		}
		
		internal override void Apply() {
			if (phase == ResizeMode.Option2) {
				// The root is cast before base.Apply runs; the cast throws if the root is not a
				// RowFetchOperation.
				RowFetchOperation root = (RowFetchOperation)RootAction;
				base.Apply();
				view.AddNewRow(root.FetchedItem);
				return;
			}
			base.Apply();
		}
		
		// Fields
		private InternalView view;
	}
	
	/// <summary>
	/// Commits a newly added row: Option1 runs the pre-end-add-new hook, Option2 ends add-new in
	/// the rowset and commits, Option3 runs the post hook, and Option4 ends the edit after child
	/// actions.
	/// </summary>
	internal class AddNewEdit : RowItemAction {
		// Methods
		internal AddNewEdit(DataItem row, ResizeMode stage, bool cascading) : base(row, stage) {
			isCascading = cascading;
		}
		
		internal override RowAction CreateAction(RowsetBase target, DataItem row, int index, ResizeMode stage) {
			if (row == null) {
				return null;
			}
			return new AddNewEdit(row, stage, isCascading);
		}
		
		internal override bool MatchesRelation(RowLink link) {
			// The link must permit add-new and accept this action as its source.
			return link.CanAddNew() && link.AllowsSource(this);
		}
		
		internal override void AfterChildren() {
			// Only an attached item in stage Option4 gets an EndEditCommand run here.
			if (!item.Detached && phase == ResizeMode.Option4) {
				EndEditCommand command = new EndEditCommand(item, ResizeMode.Option4);
				command.Run(false, CellState.State3);
			}
		}
		
		internal override void Apply() {
			// The skipped flag is read from and written to the root action, so one decision in
			// Option1 stops every later stage of the same operation.
			AddNewEdit root = (AddNewEdit)RootAction;
			if (root.skipped) {
				return;
			}
			switch (phase) {
			case ResizeMode.Option1:
				// A cascading add-new is skipped when any proxy row belongs to a rowset whose
				// parent row is itself still newly added.
				if (isCascading && item.ProxyRows != null) {
					foreach (PendingRowChange proxy in item.ProxyRows) {
						DataItem parent = proxy.GetRowset().ParentRow;
						if (parent != null && parent.NewlyAdded) {
							root.skipped = true;
							break;
						}
					}
				}
				if (root.skipped) {
					return;
				}
				try {
					item.OnPreEndAddNew();
				} catch (Exception ex) {
					// Any failure in the pre hook is rethrown as DataActionCanceledException for
					// the client table, with the original exception passed along.
					throw DataActionCanceledException.Create(rowset.GetClientTable(), null, ex);
				}
				break;
			case ResizeMode.Option2:
				try {
					rowset.EndAddNew(item.RowNo);
					item.CommitNewlyAdded();
				} catch (Exception ex) {
					// A direct add-new rethrows. A cascading one passes the error to the DataSet's
					// HandleError with Continue, and when there is no DataSet nothing further is
					// done with it.
					if (!isCascading) {
						throw;
					}
					C1DataSet dataSet = rowset.GetClientTable().DataSet;
					if (dataSet != null) {
						dataSet.HandleError(DataSetEventStatusEnum.Continue, ex);
					}
				}
				break;
			case ResizeMode.Option3:
				item.OnPostEndAddNew();
				break;
			}
		}
		
		// Fields
		private bool isCascading;
		
		private bool skipped;
	}
	
	/// <summary>
	/// Deletes a row in stages: Option1 runs the pre-delete hook and saves the row's values,
	/// Option2 deletes recursively, and Option3 passes the saved values to the post-delete hook.
	/// </summary>
	internal class DeleteEdit : RowItemAction {
		// Methods
		internal DeleteEdit(DataItem row, ResizeMode stage) : base(row, stage) {
		}
		
		internal override RowAction CreateAction(RowsetBase target, DataItem row, int index, ResizeMode stage) {
			if (row == null) {
				return null;
			}
			return new DeleteEdit(row, stage);
		}
		
		internal override bool MatchesRelation(RowLink link) {
			// The link must permit delete and accept this action as its source.
			return link.CanDelete() && link.AllowsSource(this);
		}
		
		internal override void Apply() {
			DeleteEdit root = (DeleteEdit)RootAction;
			switch (phase) {
			case ResizeMode.Option1:
				try {
					item.OnPreDelete();
					// Values are saved into the root action's store, keyed by rowset. The Option3
					// action, a separate object under the same root, can then return them after
					// the row is gone.
					root.deletedValues.Save(rowset, item.UserRowObj.ItemArray);
				} catch (Exception ex) {
					throw DataActionCanceledException.Create(rowset.GetClientTable(), null, ex);
				}
				break;
			case ResizeMode.Option2:
				item.DeleteRowRecursive();
				return;
			case ResizeMode.Option3:
				item.OnPostDelete(root.deletedValues.Load(rowset));
				break;
			}
		}
		
		/// <summary>
		/// Reports true in every stage except Option3.
		/// </summary>
		internal override bool ShouldSkip {
			get {
				return phase != ResizeMode.Option3;
			}
		}
		
		// Fields
		private DeleteEdit.RowValueStore deletedValues = new DeleteEdit.RowValueStore();
		
		// Nested Types
		internal class RowValueStore {
			// Methods
			internal void Save(RowsetBase target, object[] itemArray) {
				rowsets.Add(target);
				values.Add(itemArray);
			}
			
			internal object[] Load(RowsetBase target) {
				int index = rowsets.IndexOf(target);
				if (index == -1) {
					return null;
				}
				return (object[])values[index];
			}
			
			// Fields
			private System.Collections.ArrayList rowsets = new System.Collections.ArrayList();
			
			private System.Collections.ArrayList values = new System.Collections.ArrayList();
		}
	}
	
	/// <summary>
	/// Action bound to the component's table's internal rowset and session. In stage Option4 it
	/// calls SafeUpdate with the stored currency manager, position and two flags; other stages use
	/// the base behaviour.
	/// </summary>
	internal class CurrencyPosition : RowAction {
		// Methods
		internal CurrencyPosition(BaseDataSourceComponent component, bool firstOption, bool secondOption, System.Windows.Forms.CurrencyManager currencyManager, int position, ResizeMode stage) : base(component.DataTable.InternalRowset.GetSession(), component.DataTable.InternalRowset, stage) {
			this.component = component;
			this.firstOption = firstOption;
			this.secondOption = secondOption;
			this.currencyManager = currencyManager;
			this.position = position;
		}
		
		internal override RowAction CreateAction(RowsetBase target, DataItem row, int index, ResizeMode stage) {
			// Returns null, so no derived actions are created from this one.
			return null;
		}
		
		internal override void Apply() {
			if (phase == ResizeMode.Option4) {
				component.SafeUpdate(firstOption, secondOption, currencyManager, position);
				return;
			}
			base.Apply();
		}
		
		// Fields
		private BaseDataSourceComponent component;
		
		private bool firstOption;
		
		private bool secondOption;
		
		private System.Windows.Forms.CurrencyManager currencyManager;
		
		private int position;
	}
	
	/// <summary>
	/// Shared state for expression evaluators: result type, culture, case sensitivity, term list
	/// and a force-evaluation flag. Subclasses parse in Reset, prepare in Evaluate and produce the
	/// value in Compute.
	/// </summary>
	internal abstract class EvaluatorBase {
		// Methods
		internal EvaluatorBase(System.Type valueType) {
			this.valueType = valueType;
		}
		
		internal ConstraintCollection2 Terms {
			get {
				return terms;
			}
		}
		
		internal System.Globalization.CultureInfo Culture {
			get {
				return culture;
			}
			set {
				// A null culture becomes InvariantCulture, so culture is never null.
				if (value == null) {
					culture = System.Globalization.CultureInfo.InvariantCulture;
					return;
				}
				culture = value;
			}
		}
		
		internal bool CaseSensitive {
			set {
				caseSensitive = value;
			}
		}
		
		internal bool ForceEvaluation {
			get {
				return forceEvaluation;
			}
			set {
				forceEvaluation = value;
			}
		}
		
		internal abstract void Reset();
		
		internal abstract void Evaluate();
		
		internal abstract object Compute();
		
		internal abstract string Expression { get; }
		
		// Fields
		protected System.Type valueType;
		
		protected System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;
		
		protected bool caseSensitive;
		
		protected ConstraintCollection2 terms = new ConstraintCollection2();
		
		protected bool forceEvaluation;
	}
	
	/// <summary>
	/// Evaluates a DataColumn-style expression by copying term values into a one-row DataTable
	/// whose last column carries the expression.
	/// </summary>
	internal class TableExpression : EvaluatorBase {
		// Methods
		internal TableExpression(string expression, System.Type valueType) : base(valueType) {
			// The stored expression is trimmed, and ParseTerms later rewrites it in place.
			this.expression = expression.Trim();
		}
		
		internal override void Reset() {
			ParseTerms();
		}
		
		/// <summary>
		/// Evaluate builds the table: one column per distinct term name, then the result column,
		/// then one empty row. Terms with the same name share a column ordinal.
		/// </summary>
		internal override void Evaluate() {
			if (table == null) {
				table = new System.Data.DataTable();
				table.Locale = culture;
				table.CaseSensitive = caseSensitive;
			}
			table.Rows.Clear();
			table.Columns.Clear();
			foreach (ColumnTerm term in terms) {
				string name = term.Text;
				// Surrounding brackets are stripped only when something lies between them, so
				// "[Price]" gives column "Price" and "[]" is left as is.
				if (name.Length > 2 && name[0] == '[' && name[name.Length - 1] == ']') {
					name = name.Substring(1, name.Length - 2);
				}
				term.Ordinal = table.Columns.IndexOf(name);
				if (term.Ordinal == -1) {
					term.Ordinal = table.Columns.Add(name, term.DataType).Ordinal;
				}
			}
			table.Columns.Add(ResultColumnName, valueType);
			table.Columns[table.Columns.Count - 1].Expression = expression;
			table.Rows.Add(table.NewRow());
			// The empty-expression check comes after the table is built, so an empty expression
			// leaves isPrepared false.
			if (expression.Length == 0) {
				throw new ExpressionException(ResourceStrings.EmptyExpressionMessage);
			}
			isPrepared = true;
		}
		
		/// <summary>
		/// Compute writes every term's current Value into row 0 inside BeginEdit/EndEdit, then
		/// reads the last column, which DataTable computes from the expression.
		/// </summary>
		internal override object Compute() {
			if (!isPrepared) {
				Reset();
				Evaluate();
			}
			table.Rows[0].BeginEdit();
			foreach (ColumnTerm term in terms) {
				table.Rows[0][term.Ordinal] = term.Value;
			}
			table.Rows[0].EndEdit();
			return table.Rows[0][table.Columns.Count - 1];
		}
		
		/// <summary>
		/// Maps aggregate and version kinds to the function names recognised in expressions; any
		/// other kind maps to an empty string.
		/// </summary>
		internal static string OperatorName(ValueKind kind) {
			if (kind == ValueKind.Option2) {
				return "Sum";
			}
			if (kind == ValueKind.Option3) {
				return "Avg";
			}
			if (kind == ValueKind.Option4) {
				return "Min";
			}
			if (kind == ValueKind.Option5) {
				return "Max";
			}
			if (kind == ValueKind.Option6) {
				return "Count";
			}
			if (kind == ValueKind.Option7) {
				return "StDev";
			}
			if (kind == ValueKind.Option8) {
				return "Var";
			}
			if (kind == ValueKind.Option9) {
				return "Current";
			}
			if (kind == ValueKind.Option10) {
				return "BeforeChange";
			}
			if (kind == ValueKind.Option11) {
				return "Original";
			}
			return "";
		}
		
		/// <summary>
		/// Scans the expression for column references, skipping string and #date# literals. At each
		/// identifier start or '[' it tries a function name with '(', then a Child or Parent chain,
		/// then the column name. Each term is added to terms, and qualified or function terms are
		/// replaced by "[text]" so DataTable sees a plain column name. For example,
		/// "Sum(Child(Orders).Amount) &gt; 10" yields one term with function Sum, child depth 1,
		/// relations ["Orders"], column Amount, and becomes "[Sum(Child(Orders).Amount)] &gt; 10".
		/// </summary>
		private void ParseTerms() {
			string upper = expression.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			string childKeyword = "CHILD";
			string parentKeyword = "PARENT";
			bool inString = false;
			bool inDate = false;
			for (int pos = 0; pos < expression.Length; pos++) {
				char current = expression[pos];
				char next = pos == expression.Length - 1 ? '\0' : expression[pos + 1];
				// A doubled quote is skipped as a pair without toggling. This covers both an
				// escaped quote inside a literal and an empty literal. Quotes inside a date
				// literal are ignored.
				if (current == '\'') {
					if (!inDate) {
						if (next == '\'') {
							pos++;
						} else {
							inString = !inString;
						}
					}
					continue;
				}
				// '#' toggles date mode only outside a string literal.
				if (current == '#' && !inString) {
					inDate = !inDate;
				}
				if (inString || inDate) {
					continue;
				}
				if (!IdentifierHelper.IsIdentifierStart(current) && current != '[') {
					continue;
				}
				int start = pos;
				ValueKind function = ReadFunction(ref pos);
				// After a recognised function, whitespace before the argument is skipped.
				if (function != ValueKind.Option1) {
					pos = IdentifierHelper.SkipWhitespace(expression, pos);
				}
				int afterFunction = pos;
				int childDepth = 0;
				int parentDepth = 0;
				string[] relations = null;
				// Pass 0 tries CHILD and pass 1 tries PARENT. The first pass that yields a chain
				// wins, so a term never mixes the two; a failed pass rewinds to just after the
				// function.
				for (int pass = 0; pass <= 1; pass++) {
					string keyword = pass == 0 ? childKeyword : parentKeyword;
					int depth = 0;
					// Each iteration consumes one "KEYWORD[(relation)]." step; the increment moves
					// past the '.' and any whitespace. A keyword without parentheses records an
					// empty relation name, as in "Parent.Name".
					for (; pos < expression.Length && (pos + keyword.Length <= upper.Length && upper.Substring(pos, keyword.Length) == keyword); pos++, pos = IdentifierHelper.SkipWhitespace(expression, pos)) {
						int keywordStart = pos;
						pos += keyword.Length;
						pos = IdentifierHelper.SkipWhitespace(expression, pos);
						string relation = "";
						if (pos < expression.Length && expression[pos] == '(') {
							pos++;
							pos = IdentifierHelper.SkipWhitespace(expression, pos);
							relation = IdentifierHelper.ReadArgumentList(expression, ref pos);
							pos = IdentifierHelper.SkipWhitespace(expression, pos);
							// A missing ')' or an empty relation list abandons the whole chain,
							// rewinding to this keyword with depth 0.
							if (pos >= expression.Length || expression[pos] != ')' || relation.Length == 0) {
								pos = keywordStart;
								depth = 0;
								break;
							}
							pos++;
							pos = IdentifierHelper.SkipWhitespace(expression, pos);
						}
						depth++;
						// The relation array grows by one per level, copying earlier names, so
						// index n holds the relation for level n.
						string[] grown = new string[depth];
						if (relations != null && depth > 1) {
							Array.Copy(relations, grown, depth - 1);
						}
						grown[depth - 1] = relation;
						relations = grown;
						// Every qualifier must be followed by '.'; otherwise the chain is
						// abandoned and the keyword is read as an ordinary identifier.
						if (pos >= expression.Length || expression[pos] != '.') {
							pos = keywordStart;
							depth = 0;
							break;
						}
					}
					if (depth != 0) {
						if (pass == 0) {
							childDepth = depth;
						} else {
							parentDepth = depth;
						}
						break;
					}
					pos = afterFunction;
				}
				string columnName = IdentifierHelper.ReadIdentifier(expression, ref pos);
				int end = pos;
				// A function term counts only when ')' follows the column name; otherwise scanning
				// continues and no term is recorded.
				if (function != ValueKind.Option1) {
					pos = IdentifierHelper.SkipWhitespace(expression, pos);
					if (expression[pos] != ')') {
						continue;
					}
					end = pos + 1;
				}
				if (columnName.Length != 0) {
					// Reserved words such as AND or LIKE are not treated as columns unless they
					// are Child/Parent qualified.
					if (!IsKeyword(columnName) || childDepth != 0 || parentDepth != 0) {
						string text = expression.Substring(start, end - start);
						ExpressionTerm term = new ColumnTerm(this, text, columnName, null, childDepth, parentDepth, relations, function);
						terms.AddConstraint(term);
						// Plain column terms keep their text. After a rewrite, scanning resumes
						// just past the inserted bracketed name, and the uppercase copy is rebuilt
						// to match.
						if (childDepth != 0 || parentDepth != 0 || function != ValueKind.Option1) {
							string replacement = "[" + term.Text + "]";
							expression = expression.Substring(0, start) + replacement + expression.Substring(end, expression.Length - end);
							upper = expression.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
							pos = start + replacement.Length;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Compares the text at position, case-insensitively, with the names OperatorName gives for
		/// values 1 through 10, ignoring empty names. A match counts only when '(' follows after
		/// optional whitespace. On success position moves past '(' and its whitespace; for example,
		/// "Avg( Price)" returns the Avg kind with position at 'P'. On failure position is
		/// unchanged and Option1 is returned.
		/// </summary>
		private ValueKind ReadFunction(ref int position) {
			ValueKind kind = ValueKind.Option1;
			int length = 0;
			for (int n = 1; n < 11; n++) {
				string name = OperatorName((ValueKind)n).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
				if (position + name.Length <= expression.Length) {
					string text = expression.Substring(position, name.Length).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
					if (text == name && name.Length != 0) {
						kind = (ValueKind)n;
						length = name.Length;
						break;
					}
				}
			}
			if (kind == ValueKind.Option1) {
				return ValueKind.Option1;
			}
			int next = position + length;
			if (next >= expression.Length) {
				return ValueKind.Option1;
			}
			next = IdentifierHelper.SkipWhitespace(expression, next);
			if (expression[next] == '(') {
				next++;
				position = IdentifierHelper.SkipWhitespace(expression, next);
				return kind;
			}
			return ValueKind.Option1;
		}
		
		/// <summary>
		/// Case-insensitive check against the fixed list of expression keywords.
		/// </summary>
		private bool IsKeyword(string name) {
			string upperName = name.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
			for (int n = 0; n < keywords.Length; n++) {
				if (upperName == keywords[n]) {
					return true;
				}
			}
			return false;
		}
		
		internal override string Expression {
			get {
				return expression;
			}
		}
		
		// Fields
		internal const string ResultColumnName = "_C1Data_Result";
		
		private System.Data.DataTable table;
		
		private bool isPrepared;
		
		private string expression = "";
		
		private static string[] keywords = new string[] { "IN", "LIKE", "AND", "OR", "NOT", "CONVERT", "LEN", "ISNULL", "IIF", "SUBSTRING", "IS", "NULL", "TRUE", "FALSE" };
	}
	
	/// <summary>
	/// One reference found in an expression: its source text, column name, qualifier depths,
	/// relation names and function kind. Value is written by a binding and read by Compute.
	/// </summary>
	internal class ExpressionTerm {
		// Methods
		internal ExpressionTerm(EvaluatorBase owner, string text, string columnName, System.Type dataType, int childDepth, int parentDepth, string[] parameters, ValueKind function) {
			this.owner = owner;
			this.text = text;
			this.columnName = columnName;
			this.dataType = dataType;
			this.childDepth = childDepth;
			this.parentDepth = parentDepth;
			// Relation names are copied, so the term does not share the parser's array.
			if (parameters != null) {
				this.parameters = new string[parameters.Length];
				Array.Copy(parameters, this.parameters, parameters.Length);
			}
			this.function = function;
		}
		
		internal EvaluatorBase Owner {
			get {
				return owner;
			}
		}
		
		internal string Text {
			get {
				return text;
			}
		}
		
		internal string ColumnName {
			get {
				return columnName;
			}
		}
		
		internal System.Type DataType {
			get {
				return dataType;
			}
			set {
				dataType = value;
			}
		}
		
		internal int ChildDepth {
			get {
				return childDepth;
			}
		}
		
		internal int ParentDepth {
			get {
				return parentDepth;
			}
		}
		
		internal string[] Parameters {
			get {
				return parameters;
			}
		}
		
		internal ValueKind Function {
			get {
				return function;
			}
		}
		
		// Properties
		internal object Value {
			get {
				return currentValue;
			}
			set {
				currentValue = value;
			}
		}
		
		// Fields
		protected EvaluatorBase owner;
		
		protected string text = "";
		
		protected string columnName = "";
		
		protected System.Type dataType;
		
		protected int childDepth;
		
		protected int parentDepth;
		
		protected string[] parameters;
		
		protected ValueKind function;
		
		protected object currentValue;
	}
	
	/// <summary>
	/// Adds the DataTable column ordinal that TableExpression.Evaluate assigns and Compute writes
	/// through.
	/// </summary>
	internal class ColumnTerm : ExpressionTerm {
		// Methods
		internal ColumnTerm(TableExpression owner, string text, string columnName, System.Type dataType, int childDepth, int parentDepth, string[] parameters, ValueKind function) : base(owner, text, columnName, dataType, childDepth, parentDepth, parameters, function) {
		}
		
		internal int Ordinal {
			get {
				return ordinal;
			}
			set {
				ordinal = value;
			}
		}
		
		// Fields
		protected int ordinal;
	}
	
	/// <summary>
	/// Ties an evaluator to a rowset. The rowset's culture and case sensitivity are copied to the
	/// evaluator at construction, before any table is built.
	/// </summary>
	internal class RowExpression {
		// Methods
		internal RowExpression(EvaluatorBase calculator, RowsetBase context) {
			this.calculator = calculator;
			this.calculator.Culture = context.GetCulture();
			this.calculator.CaseSensitive = context.IsCaseSensitive();
			this.context = context;
		}
		
		/// <summary>
		/// Compile parses terms (Reset), binds each term to a field, then prepares the evaluator.
		/// The first term that cannot be resolved throws with its text.
		/// </summary>
		internal void Compile() {
			calculator.Reset();
			foreach (ExpressionTerm term in calculator.Terms) {
				ColumnValueBinding binding = new ColumnValueBinding(term, context);
				if (!binding.IsResolved) {
					throw new ExpressionException(ResourceStrings.InvalidVariableMessage + binding.ColumnName, context.GetClientTable());
				}
				bindings.Add(binding);
			}
			calculator.Evaluate();
			isCompiled = true;
		}
		
		/// <summary>
		/// Fills every term for the given row through its binding, then computes the result.
		/// </summary>
		internal object Evaluate(int row) {
			if (!isCompiled) {
				Compile();
			}
			foreach (ColumnBinding binding in bindings) {
				binding.Apply(row);
			}
			return calculator.Compute();
		}
		
		internal bool EvaluateBool(int row) {
			object result = Evaluate(row);
			// A DBNull result counts as false; any other non-boolean result makes the cast throw.
			if (result == Convert.DBNull) {
				return false;
			}
			return (bool)result;
		}
		
		/// <summary>
		/// Every binding aggregates over all rows of its rowset, keeping only rows the filter
		/// accepts, before computing.
		/// </summary>
		internal object EvaluateWith(RowExpression filter) {
			if (!isCompiled) {
				Compile();
			}
			foreach (ColumnBinding binding in bindings) {
				binding.Apply(filter);
			}
			return calculator.Compute();
		}
		
		internal ColumnBindingCollection Bindings {
			get {
				return bindings;
			}
		}
		
		internal RowsetBase Context {
			get {
				return context;
			}
		}
		
		internal string Expression {
			get {
				return calculator.Expression;
			}
		}
		
		// Fields
		protected EvaluatorBase calculator;
		
		protected RowsetBase context;
		
		private bool isCompiled;
		
		protected ColumnBindingCollection bindings = new ColumnBindingCollection();
	}
	
	internal class ColumnBindingCollection : System.Collections.CollectionBase {
		// Methods
		internal void Add(ColumnBinding binding) {
			List.Add(binding);
		}
	}
	
	/// <summary>
	/// Links a term to the rowset that holds its column; currentRow starts at the root and is moved
	/// by subclasses.
	/// </summary>
	internal abstract class ColumnBinding {
		// Methods
		internal ColumnBinding(ExpressionTerm term, RowsetBase rootRow) {
			this.term = term;
			this.rootRow = rootRow;
			currentRow = rootRow;
		}
		
		internal bool IsResolved {
			get {
				return isResolved;
			}
		}
		
		internal string ColumnName {
			get {
				return term.Text;
			}
		}
		
		internal abstract void Apply(int row);
		
		internal abstract void Apply(RowExpression filter);
		
		// Fields
		protected ExpressionTerm term;
		
		protected RowsetBase rootRow;
		
		protected RowsetBase currentRow;
		
		protected bool isResolved;
	}
	
	/// <summary>
	/// Resolves a term by walking parent relations, then child relations, from the root rowset. The
	/// term is resolved only if the final rowset has the named field; the term's DataType then
	/// becomes the function's result type. For example, Child(Orders).Amount moves to the Orders
	/// child rowset and finds Amount.
	/// </summary>
	internal class ColumnValueBinding : ColumnBinding {
		// Methods
		internal ColumnValueBinding(ExpressionTerm expressionTerm, RowsetBase root) : base(expressionTerm, root) {
			isResolved = false;
			int parentDepth = term.ParentDepth;
			int childDepth = term.ChildDepth;
			for (int n = 0; currentRow != null && n < parentDepth; n++) {
				currentRow = currentRow.FindRowset(GetParameter(n));
			}
			for (int n = 0; currentRow != null && n < childDepth; n++) {
				currentRow = currentRow.FindChildRowset(GetParameter(n));
			}
			if (currentRow != null && currentRow.GetFieldList().IndexOf(term.ColumnName) != -1) {
				column = currentRow.GetFieldList().GetField(term.ColumnName);
				term.DataType = ExpressionValue.ResultType(term.Function, column.FieldType, term.Owner);
				isResolved = true;
			}
		}
		
		/// <summary>
		/// A parent term maps the row index level by level through related rows and reads the
		/// column at the final index; a missing parent row throws. A child term aggregates over
		/// related rows. Other terms read by function kind.
		/// </summary>
		internal override void Apply(int row) {
			if (term.ParentDepth != 0) {
				RowsetBase source = rootRow;
				int index = row;
				for (int n = 0; source != null && n < term.ParentDepth; n++) {
					string relation = GetParameter(n);
					index = source.FindRelatedRow(relation, index);
					source = source.FindRowset(relation);
				}
				if (index == -1) {
					throw new ExpressionException(ResourceStrings.InvalidParentRowMessage + ": " + column.FieldName, currentRow.GetClientTable());
				}
				term.Value = column.GetCurrentValue(index);
				return;
			}
			if (term.ChildDepth != 0) {
				ExpressionValue total = new ExpressionValue(null, term.DataType, term.Owner);
				Aggregate(row, total, null);
				term.Value = total.Value;
				return;
			}
			switch (term.Function) {
			// Option9 and Option11 (Current and Original in OperatorName) read that row version
			// and give DBNull when the version is absent.
			case ValueKind.Option9:
				if (!column.HasValue(row, DataRowVersionEnum.Current)) {
					term.Value = Convert.DBNull;
					return;
				}
				term.Value = column.GetValueAt(row, true, DataRowVersionEnum.Current, true, true);
				return;
			case ValueKind.Option11:
				if (!column.HasValue(row, DataRowVersionEnum.Original)) {
					term.Value = Convert.DBNull;
					return;
				}
				term.Value = column.GetValueAt(row, true, DataRowVersionEnum.Original, false, true);
				return;
			default:
				bool found = false;
				term.Value = Convert.DBNull;
				// For BeforeChange, or when ForceEvaluation is set, the binding walks from the
				// current change queue out through its parents. Each root FieldChangeAction on
				// this column overwrites the value, so the outermost match wins. Without a match,
				// the current value is used.
				if (term.Function == ValueKind.Option10 || term.Owner.ForceEvaluation) {
					ChangeContext context = currentRow.GetSession().GetChangeContext();
					if (context != null) {
						for (ChangeQueue queue = context.CurrentQueue; queue != null; queue = queue.Parent) {
							FieldChangeAction change = queue.CurrentAction.RootAction as FieldChangeAction;
							if (change != null && change.Column.Self == column.Self) {
								if (term.Function == ValueKind.Option10) {
									term.Value = change.OriginalValue;
								} else {
									term.Value = change.CurrentValue;
								}
								found = true;
							}
						}
					}
				}
				if (!found) {
					term.Value = column.GetCurrentValue(row);
				}
				return;
			}
		}
		
		/// <summary>
		/// Aggregates over every row of the root rowset, with row -1 standing for all rows,
		/// restricted by the filter.
		/// </summary>
		internal override void Apply(RowExpression filter) {
			ExpressionValue total = new ExpressionValue(null, term.DataType, term.Owner);
			Aggregate(-1, total, filter);
			term.Value = total.Value;
		}
		
		/// <summary>
		/// Returns the relation name recorded for the given qualifier level.
		/// </summary>
		private string GetParameter(int index) {
			if (index <= term.Parameters.Length) {
				return term.Parameters[index];
			}
			return "";
		}
		
		/// <summary>
		/// Avg needs a count; StDev and Var need both a count and a sum, gathered in extra passes.
		/// The main pass then uses the term's own function. For example, Avg over children 2 and 4
		/// sums to 6 and divides by a count of 2, giving 3. Sum and Count with no values become 0,
		/// while Min and Max stay DBNull.
		/// </summary>
		private void Aggregate(int row, ExpressionValue result, RowExpression filter) {
			ExpressionValue count = null;
			ExpressionValue sum = null;
			if (term.Function == ValueKind.Option3 || term.Function == ValueKind.Option7 || term.Function == ValueKind.Option8) {
				count = new ExpressionValue(null, typeof(long), term.Owner);
				AggregateChildren(0, rootRow, row, count, ValueKind.Option6, filter);
			}
			if (term.Function == ValueKind.Option7 || term.Function == ValueKind.Option8) {
				sum = new ExpressionValue(null, term.DataType, term.Owner);
				AggregateChildren(0, rootRow, row, sum, ValueKind.Option2, filter);
			}
			AggregateChildren(0, rootRow, row, result, filter);
			if (term.Function == ValueKind.Option3 && result.Value != Convert.DBNull) {
				result.Divide(count);
			}
			if (term.Function == ValueKind.Option6 || term.Function == ValueKind.Option2) {
				if (result.Value == Convert.DBNull) {
					result.AssignFrom(new ExpressionValue(0, term.Owner));
				}
			}
			if (term.Function == ValueKind.Option7 || term.Function == ValueKind.Option8) {
				result.Accumulate(count, sum);
			}
			if (term.Function == ValueKind.Option7) {
				result.SquareRoot();
			}
		}
		
		private void AggregateChildren(int level, RowsetBase source, int row, ExpressionValue result, RowExpression filter) {
			AggregateChildren(level, source, row, result, term.Function, filter);
		}
		
		/// <summary>
		/// Row -1 means every row of the root rowset, which is rejected for child-qualified terms.
		/// Otherwise the method descends one relation level per recursion into related child rows
		/// until level equals ChildDepth, then folds the leaf value into result.
		/// </summary>
		private void AggregateChildren(int level, RowsetBase source, int row, ExpressionValue result, ValueKind kind, RowExpression filter) {
			if (row == -1) {
				if (term.ChildDepth != 0) {
					throw new ExpressionException(string.Concat(ResourceStrings.ChildQualifierAggregateMessage, term.Text), rootRow.GetClientTable());
				}
				int count = rootRow.GetItems().Count;
				if (count == 0) {
					return;
				}
				for (int n = 0; n < count; n++) {
					AggregateChildren(0, rootRow, n, result, kind, filter);
				}
				return;
			}
			if (level != term.ChildDepth) {
				string relation = GetParameter(level);
				RowsetBase children = source.FindChildRowset(relation);
				int[] rows = source.FindRelatedRows(relation, row);
				for (int n = 0; rows != null && n < rows.Length; n++) {
					AggregateChildren(level + 1, children, rows[n], result, kind, filter);
				}
			} else {
				// The filter applies only when it was built for the rowset that holds this column.
				if (filter != null && filter.Context == column.Rowset && !filter.EvaluateBool(row)) {
					return;
				}
				object value = column.GetCurrentValue(row);
				// Null and DBNull values are ignored by every aggregate; only the plain kind
				// (Option1) assigns them.
				if (value == null || value == Convert.DBNull) {
					if (kind != ValueKind.Option1) {
						return;
					}
				}
				ExpressionValue item = new ExpressionValue(value, term.Owner);
				switch (kind) {
				case ValueKind.Option1:
					result.AssignFrom(item);
					return;
				case ValueKind.Option2:
				case ValueKind.Option3:
					result.Add2(item);
					return;
				case ValueKind.Option4:
				case ValueKind.Option5:
					// The first non-null value seeds Min or Max. Later values replace it when
					// smaller for Min or larger for Max.
					if (result.Value == Convert.DBNull) {
						result.AssignFrom(item);
						return;
					}
					int comparison = result.CompareTo2(item);
					if (comparison > 0 && kind == ValueKind.Option4 || comparison < 0 && kind == ValueKind.Option5) {
						result.AssignFrom(item);
						return;
					}
					break;
				case ValueKind.Option6:
					result.Increment();
					return;
				case ValueKind.Option7:
				case ValueKind.Option8:
					result.AddSquare(item);
					break;
				}
			}
		}
		
		/// <summary>
		/// The field the term resolved to, or null when resolution failed.
		/// </summary>
		internal RowsetField Column {
			get {
				return column;
			}
		}
		
		// Fields
		protected RowsetField column;
	}
}
