using C1.C1DataExtender;
using C1.C1DataExtender.SchemaExtender;
using System.Collections.Generic;
using System.Data          ;
using System.Data.Common   ;
using System.Globalization ;
using System.ComponentModel;

namespace C1.C1DataExtender
{
	// IRowAccessor moved to ExtenderInterfaces.cs, which the expression evaluators compile without the rest of this file.
}


/// <summary>
/// Follows the usual event pattern of a sender plus an args object.
/// </summary>
internal delegate void ItemChangedHandler(object sender, ChangeEventArgs e);

/// <summary>
/// Exposes the extended state of a single data table.
/// </summary>
internal interface ITableExtender
{
	/// <summary>
	/// RemoveRowListener is the counterpart, so pass it the same instance that was added.
	/// </summary>
	void AddRowListener(IRowChangeListener listener);
	void RemoveRowListener(IRowChangeListener listener);
	DataTable Table { get; }
	bool HasChanges { get; }
	/// <summary>
	/// Auto-fetch, enabled and serializable can only be set here; this interface has no getters for
	/// them.
	/// </summary>
	void SetAutoFetch(bool value);
	void SetEnabled(bool value);
	void SetSerializable(bool value);
	DbDataAdapter Adapter { get; }
	DataTableExtender Extender { get; }
	/// <summary>
	/// Read-only here, unlike the data set's Locale, which can be set.
	/// </summary>
	CultureInfo Culture { get; }
	bool IsReadOnly { get; }
	bool IsTemplate { get; }
	bool ContainsRow(DataRow row);
	IList<DataColumn> GetColumns();
}

/// <summary>
/// Exposes the extended state of a data set.
/// </summary>
internal interface IDataSetExtender
{
	void AddListener(ICollectionChangeListener listener);
	void RemoveListener(ICollectionChangeListener listener);
	DataSet DataSet { get; }
	/// <summary>
	/// Extender can be replaced, while DefaultExtender is read-only, so the default stays available
	/// after a swap.
	/// </summary>
	DataSetExtender Extender { get; set; }
	DataSetExtender DefaultExtender { get; }
	ITableExtender GetTable(string name);
	CultureInfo Locale { get; set; }
	bool IsCaseSensitive { get; }
	/// <summary>
	/// IsCaseSensitive is read-only, so a change has to go through this method.
	/// </summary>
	void SetCaseSensitive(bool value);
	void Initialize();
	/// <summary>
	/// DataTable does not override Equals or GetHashCode, so keys match by reference. A different
	/// table with the same name is a separate entry.
	/// </summary>
	Dictionary<DataTable, int> RowCounts { get; }
	void Close();
	void Reload();
	void ApplyMapping(ViewModelBinding binding);
	bool HasRow(DataRow row);
	void SetKeyColumns(IList<DataColumn> columns);
}

/// <summary>
/// Receives notifications about changes of the table collection.
/// </summary>
internal interface ICollectionChangeListener
{
	/// <summary>
	/// Both methods take System.ComponentModel.CollectionChangeEventArgs, whose Action and Element
	/// give the kind of change and the affected object.
	/// </summary>
	void OnTablesChanged(CollectionChangeEventArgs e);
	void OnTablesChanging(CollectionChangeEventArgs e);
	void SetConnection(DbConnection connection);
	AutoFetchParentsModeEnum AutoFetchMode { get; }
	void ApplyColumnMapping(ViewModelBinding binding);
	IList<DataColumn> KeyColumns();
	/// <summary>
	/// Commit and Rollback are given together on the listener, so an implementer has to provide
	/// both.
	/// </summary>
	void Commit();
	void Rollback();
}

namespace antlr.debug
{
	/// <summary>Since grammars are dynamically specified, so too must be the debugger interface</summary>
	public interface DebuggingParser
	{
		/// <summary>
		/// Rules and predicates are identified by number, so the debugger gets readable names
		/// through these methods.
		/// </summary>
		string getRuleName(int n);
		string getSemPredName(int n);
	}
	/// <summary> A listener for anything that has to do with changing values in our parsers.
	/// Note that "Event" in this case refers to a parsing Event type, not an OS event.
	/// </summary>
	public interface Listener
	{
		void doneParsing(object source, TraceEventArgs e);
		void refresh();
	}
	/// <summary>A listener for when we cross rule boundaries while parsing.</summary>
	public interface TraceListener : Listener
	{
		void enterRule(object source, TraceEventArgs e);
		void exitRule(object source, TraceEventArgs e);
	}
	/// <summary>A listener for backtracking information.</summary>
	public interface SemanticPredicateListener : Listener
	{
		void semanticPredicateEvaluated(object source, SemanticPredicateEventArgs e);
	}
	/// <summary>A listener for tokens being recognized</summary>
	public interface ParserTokenListener : Listener
	{
		void parserConsume(object source, TokenEventArgs e);
		void parserLA(object source, TokenEventArgs e);
	}
	/// <summary>A listener for parser errors or warnings</summary>
	public interface MessageListener : Listener
	{
		void reportError(object source, MessageEventArgs e);
		void reportWarning(object source, MessageEventArgs e);
	}

	/// <summary>A listener for individual character matches.</summary>
	public delegate void MatchEventHandler(object sender, MatchEventArgs e);

	/// <summary>A listener for parser errors and warnings.</summary>
	public delegate void MessageEventHandler(object sender, MessageEventArgs e);

	/// <summary>A listener to indicate when a newline is entered or matched.</summary>
	public interface NewLineListener : Listener
	{
		void hitNewLine(object source, NewLineEventArgs e);
	}

	/// <summary>A listener for newline events.</summary>
	public delegate void NewLineEventHandler(object sender, NewLineEventArgs e);

	/// <summary>A listener for semantic predicate evaluations.</summary>
	public delegate void SemanticPredicateEventHandler(object sender, SemanticPredicateEventArgs e);

	/// <summary>A listener for backtracking.</summary>
	public delegate void SyntacticPredicateEventHandler(object sender, SyntacticPredicateEventArgs e);

	/// <summary>A listener for parser tokens.</summary>
	public delegate void TokenEventHandler(object sender, TokenEventArgs e);

	/// <summary>Any trace event.</summary>
	public delegate void TraceEventHandler(object sender, TraceEventArgs e);
}
