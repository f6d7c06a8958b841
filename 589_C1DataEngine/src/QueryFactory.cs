/*
 * Turns a query description, given as JSON text or as a RuntimeQuery object, into a named
 * workspace query by building dictionaries of dynamic column and condition objects and handing
 * them to the workspace. The data flows through stages: table aliases are resolved to workspace
 * tables, then an optional join query is built and executed, then an optional "_parent" query
 * holds operator columns, and finally either a "_range" query or a "_filter" entry is added before
 * the final query is created. The engine's Op, Column, JoinColumns and ColumnCondition types are
 * looked up by name in the workspace's assembly, cached in static fields, and their operators are
 * called through reflection. Delete clears the named query together with the suffixed companion
 * queries that creation may leave behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Linq.Expressions;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Json;

using C1.DataEngine;

namespace C1.DataEngine
{
    /// <summary>
    /// Builds workspace queries from runtime query descriptions.
    /// </summary>
    public static class QueryFactory
    {
        /// <summary>
        /// Built lazily on the first JSON parse and reused by every later call.
        /// </summary>
        private static DataContractJsonSerializer _serializer = null;
        /// <summary>
        /// Holds the extra types the serializer may meet; RuntimeColumn is added only when the
        /// serializer is created, so the list does not grow on later calls.
        /// </summary>
        private static List<Type> _knownTypes = new List<Type>();

        /// <summary>
        /// Static methods on this type are looked up by the operator text in the query description,
        /// such as an item's op.
        /// </summary>
        private static Type _operationType = null;

        /// <summary>
        /// Used for the equality operator in joins and as the type that owns the first expression
        /// of each range condition.
        /// </summary>
        private static Type _columnType = null;

        private static Type _joinColumnsType = null;

        /// <summary>
        /// Owns every range expression after the first, and the op_Addition that combines
        /// conditions from several range items.
        /// </summary>
        private static Type _conditionType = null;

        private static RuntimeQuery CreateRuntimeQueryFromJsonString(string json)
        {
            // The serializer and its known-type list are set up together once; later calls go
            // straight to deserialization.
            if (_serializer == null)
            {
                _knownTypes.Add(typeof(RuntimeColumn));
                _serializer = new 
                    DataContractJsonSerializer(typeof(RuntimeQuery), _knownTypes);
            }

            RuntimeQuery query = null;
            // The string is turned into UTF-16 bytes because the serializer reads from a stream;
            // the stream is disposed as soon as the object is read.
            using (Stream stream = new MemoryStream(Encoding.Unicode.GetBytes(json)))
            {
                query = (RuntimeQuery)_serializer.ReadObject(stream);
            }

            return query;
        }

        /// <summary>
        /// Create Query instance from json string
        /// </summary>
        public static object CreateQueryFromJsonString(Workspace workspace, string json)
        {
            RuntimeQuery query = CreateRuntimeQueryFromJsonString(json);
            return CreateQueryFromRuntimeQuery(workspace, query);
        }

        /// <summary>
        /// Create Query instance from RuntimeQuery instance
        /// </summary>
        public static object CreateQueryFromRuntimeQuery(Workspace workspace, RuntimeQuery query)
        {
            // Each stage below replaces result with a new column or condition dictionary, and the
            // dictionary from the last stage becomes the final query.
            dynamic result = null;
            Dictionary<string, dynamic> tables = new Dictionary<string, dynamic>();

            // Only _operationType is tested because all four engine types are set together;
            // Type.GetType yields null for any name the workspace assembly lacks.
            if (_operationType == null)
            {
                string engineAssemblyName = workspace.GetType().Assembly.FullName;
                
                _operationType = Type.GetType("C1.DataEngine.Op, " + engineAssemblyName);
                _columnType = Type.GetType("C1.DataEngine.Column, " + engineAssemblyName);
                _joinColumnsType = Type.GetType("C1.DataEngine.JoinColumns, " + engineAssemblyName);
                _conditionType = Type.GetType("C1.DataEngine.ColumnCondition, " + engineAssemblyName);
            }

            // An entry "alias=table" stores workspace.table("table") under "alias", while a plain
            // entry uses its own name as the key. For a repeated key the first entry wins and the
            // later one is ignored.
            foreach (string name in query.tables)
            {
                string[] names = name.Split('=');
                if (names.Length > 1)
                {
                    if (!tables.ContainsKey(names[0]))
                    {
                        tables.Add(names[0], workspace.table(names[1]));
                    }
                }
                else
                {
                    if (!tables.ContainsKey(name))
                    {
                        tables.Add(name, workspace.table(name));
                    }
                }
            }

            // Returns null when the query has no joins, and then parent stays null for the later
            // stages.
            dynamic joinQuery = CreateJoinQueryFromRuntimeQuery(workspace, query, tables);
            dynamic parent = joinQuery;

            if (joinQuery != null)
            {
                // The join query is executed here, before any columns are picked from it.
                joinQuery.Query.Execute();

                result = CreateColumnsFromRuntimeQuery(query, tables, joinQuery);
            }

            // Operator columns that need a parent are computed in a separate "<name>_parent"
            // query, and parent then points at that query so the later stages read their inputs
            // from it.
            if (query.requiresParent())
            {
                result = CreateParentColumnsFromRuntimeQuery(query, tables, joinQuery);
                parent = workspace.query(query.name + "_parent", result);
            }
            
            // A range query wraps parent in "<name>_range", whose "_range" condition is built over
            // parent, and the final columns are then picked from that range query.
            if (query.isRange())
            {
                result = CreateRangeConditionFromRuntimeQuery(query, tables, parent);
                dynamic rangeQuery = workspace.query(query.name + "_range", result);
                
                result = CreateColumnsFromRuntimeQuery(query, tables, rangeQuery);
            }
            else
            {
                result = CreateColumnsFromRuntimeQuery(query, tables, parent);

                // The filter condition is built over the final column dictionary, so column names
                // resolve to the output aliases, and only its "_filter" entry is copied in.
                if (query.isFilter())
                {   
                    var condition = CreateRangeConditionFromRuntimeQuery(query, tables, result);
                    result["_filter"] = condition["_filter"];
                }
            }


            // The final query takes the plain name; the suffixed queries above stay in the
            // workspace until Delete removes them.
            return workspace.query(query.name, result);
        }

        /// <summary>
        /// Builds the join from the primary table, which is the table on the "from" side of the
        /// first join. Query columns from every other table are grouped per table and summed into
        /// one column set; each join's from == to condition is then or'ed into the set of its "to"
        /// table.
        /// </summary>
        private static object CreateJoinQueryFromRuntimeQuery(
            Workspace workspace,
            RuntimeQuery query, 
            Dictionary<string, dynamic> tables)
        {
            if (query.joins == null || query.joins.Length == 0)
            {
                return null;
            }

            Dictionary<string, dynamic> columns = new Dictionary<string, dynamic>();
            Dictionary<string, dynamic> result = new Dictionary<string, dynamic>();

            //Find the primary table
            RuntimeJoinCondition join = query.joins.First();
            // names[0] is the alias of the primary table; its columns are skipped below because
            // the join takes that table whole.
            string[] names = join.from.Split('.');
            tables.TryGetValue(names[0], out dynamic table);

            //Find the JoinColumns and construct the implicit result List
            foreach (RuntimeColumn item in query.columns)
            {
                string name = item.names[0];
                string[] columnNames = name.Split('.');
                if (columnNames.Length > 1)
                {
                    string tableName = columnNames[0];
                    if (tableName != names[0])
                    {
                        // Table objects are read as dictionaries from column name to column.
                        tables.TryGetValue(columnNames[0], out dynamic t);
                        ((IDictionary<string, dynamic>)t).TryGetValue(columnNames[1], out dynamic c);

                        // The alias is applied here only to plain columns; operator columns get
                        // their alias later, in CreateColumnsFromRuntimeQuery.
                        if (!string.IsNullOrEmpty(item.alias) && string.IsNullOrEmpty(item.op))
                        {
                            Type[] types = new Type[] { typeof(string) };
                            MethodInfo of = c.GetType().GetMethod("As", types);
                            object[] parameters = new object[] { item.alias };
                            c = of.Invoke(c, parameters);
                        }

                        if (result.TryGetValue(tableName, out dynamic r))
                        {
                            List<dynamic> rr = r as List<dynamic>;
                            // A column that several query items select is added only once per
                            // table.
                            if (!rr.Contains(c))
                            {
                                rr.Add(c);
                            }
                        }
                        else
                        {
                            List<dynamic> l = new List<dynamic>();
                            l.Add(c);
                            result[tableName] = l;
                        }
                    }
                }
            }

            // For example, a table "c" whose items select Name and City yields Name + City through
            // op_Addition, while a table with one selected column keeps that column as it is.
            foreach (string key in result.Keys)
            {
                List<dynamic> list = result[key] as List<dynamic>;
                object r = list.First();
                if (list.Count > 1)
                {
                    for (int i = 1; i < list.Count; i++)
                    {
                        // typeof(Column) is the type this code compiles against, whereas
                        // _columnType is the one resolved from the workspace assembly.
                        Type[] types = new Type[] { r.GetType(), typeof(Column) };
                        MethodInfo of = r.GetType().GetMethod("op_Addition", types);
                        object[] parameters = new object[] { r, list[i] };
                        r = of.Invoke(null, parameters);
                    }
                }

                columns[key] = r;
            }

            // Each join needs columns to hold an entry for its "to" table; otherwise the lookup
            // below throws KeyNotFoundException.
            foreach (RuntimeJoinCondition jn in query.joins)
            {
                dynamic fromTable;
                dynamic toTable;
                dynamic c;

                string[] fromName = jn.from.Split('.');
                string[] toName = jn.to.Split('.');

                tables.TryGetValue(fromName[0], out fromTable);
                IDictionary<string, dynamic> fromColumns = fromTable;
                // fromTable first holds the table and is then reused for the column named by
                // fromName[1]; toTable below is reused the same way.
                fromColumns.TryGetValue(fromName[1], out fromTable);

                tables.TryGetValue(toName[0], out toTable);
                IDictionary<string, dynamic> toColumns = toTable;
                toColumns.TryGetValue(toName[1], out toTable);


                Type[] types = new Type[] { typeof(Column), typeof(Column) };
                MethodInfo fOf = _columnType.GetMethod("op_Equality", types);
                object[] args = new object[] { fromTable, toTable };
                c = fOf.Invoke(null, args);

                types = new Type[] { columns[toName[0]].GetType(), _joinColumnsType };
                MethodInfo of = columns[toName[0]].GetType().GetMethod("op_BitwiseOr", types);
                object[] parameters = new object[] { columns[toName[0]], c };
                columns[toName[0]] = of.Invoke(null, parameters);
            }

            // The join query is named "<name>_join", and Delete relies on that suffix.
            return workspace.join(query.name + "_join", table, columns);
        }

        private static object CreateParentColumnsFromRuntimeQuery(
            RuntimeQuery query, 
            Dictionary<string, dynamic> tables, 
            object parent = null)
        {
            // Default aliases "Expr1", "Expr2" and so on count only parent-requiring items without
            // an alias, in query order. CreateColumnsFromRuntimeQuery counts the same items the
            // same way, so it finds these columns under the same names.
            int index = 1;

            Dictionary<string, dynamic> parentColumns = 
                new Dictionary<string, dynamic>();
            // The "_base" entry set to "*" goes into the parent query together with the operator
            // columns added below.
            parentColumns.Add("_base", "*");
            foreach (RuntimeColumn item in query.columns)
            {
                if (!item.requiresParent())
                {
                    continue;
                }

                dynamic c;
                dynamic t;
                dynamic column;

                List<dynamic> columns = new List<dynamic>();
                string alias;

                foreach (string name in item.names)
                {
                    string[] names = name.Split('.');

                    t = null;
                    if (names.Length > 1)
                    {
                        // A qualified input is looked up in parent by column name, then by the
                        // item's alias, and last in its table; an unqualified input becomes an
                        // implicit column.
                        if (parent != null)
                        {
                            ((IDictionary<string, dynamic>)parent).TryGetValue(names[1], out t);
                            if (Equals(t, null) && !string.IsNullOrEmpty(item.alias))
                            {
                                ((IDictionary<string, dynamic>)parent).TryGetValue(item.alias, out t);
                            }
                        }

                        if (Equals(t, null))
                        {
                            tables.TryGetValue(names[0], out c);
                            ((IDictionary<string, dynamic>)c).TryGetValue(names[1], out t);
                        }

                        columns.Add(t);
                    }
                    else
                    {
                        columns.Add(CreateImplicitColumn(name));
                    }
                }

                alias = item.alias ?? string.Format("Expr{0}", index++);

                // Items without an op add no entry here, though they still use up a default alias
                // number when they have no alias.
                if (!string.IsNullOrEmpty(item.op))
                {
                    DateTimeParts dp;
                    string op = item.op;
                    
                    // When the op text parses as a DateTimeParts value, Enum.TryParse also
                    // accepting numeric text, Op.DtPart is called with the parsed part appended as
                    // its last argument.
                    if (Enum.TryParse<DateTimeParts>(op, out dp))
                    {
                        op = "DtPart";
                        columns.Add(dp);
                    }

                    MethodInfo of = _operationType.GetMethod(op);
                    column = of.Invoke(null, columns.ToArray());
                    parentColumns.Add(alias, column);
                }
            }

            return parentColumns;
        }

        /// <summary>
        /// Builds the final alias-to-column dictionary. Parent-requiring items are copied from
        /// parent by their alias; other items resolve each input name and then apply their op, if
        /// any.
        /// </summary>
        private static object CreateColumnsFromRuntimeQuery(
            RuntimeQuery query, 
            Dictionary<string, dynamic> tables, 
            object parent = null)
        {
            int index = 1;

            Dictionary<string, dynamic> columns = new Dictionary<string, dynamic>();
            foreach (RuntimeColumn item in query.columns)
            {
                dynamic c, t;   
                dynamic column;

                List<dynamic> columns2;
                string alias;

                if (item.requiresParent())
                {
                    alias = item.alias ?? string.Format("Expr{0}", index++);

                    ((IDictionary<string, dynamic>)parent).TryGetValue(alias, out t);
                    columns.Add(alias, t);

                    continue;
                }

                columns2 = new List<dynamic>();

                foreach (string name in item.names)
                {
                    string[] names = name.Split('.');

                    t = null;
                    if (names.Length > 1)
                    {
                        if (parent != null)
                        {
                            ((IDictionary<string, dynamic>)parent).TryGetValue(names[1], out t);
                            if (Equals(t, null) && !string.IsNullOrEmpty(item.alias))
                            {
                                ((IDictionary<string, dynamic>)parent).TryGetValue(item.alias, out t);
                            }
                        }

                        if (Equals(t, null))
                        {
                            tables.TryGetValue(names[0], out c);
                            ((IDictionary<string, dynamic>)c).TryGetValue(names[1], out t);
                        }

                        columns2.Add(t);
                    }
                    else
                    {
                        // An unqualified name is looked up in parent, or in the only table when
                        // there is no parent; with zero or several tables and no parent it throws.
                        if (parent != null)
                        {
                            ((IDictionary<string, dynamic>)parent).TryGetValue(names[0], out t);
                        }
                        else if (tables.Count == 1)
                        {
                            c = tables.First().Value;
                            ((IDictionary<string, dynamic>)c).TryGetValue(names[0], out t);
                        }
                        else
                        {
                            throw new InvalidOperationException();
                        }

                        // A name found nowhere becomes an implicit column built from the name
                        // itself.
                        if (Equals(t, null))
                        {
                            t = QueryFactory.CreateImplicitColumn(name);
                        }

                        columns2.Add(t);
                    }
                }

                // Without an alias, the item is keyed by the Name of its first input column.
                alias = item.alias ?? columns2.First().Name;

                if (string.IsNullOrEmpty(item.op))
                {
                    column = columns2.First();
                }
                else
                {
                    // Inputs are passed to the Op method in the order they were listed in
                    // item.names.
                    MethodInfo of = _operationType.GetMethod(item.op);
                    column = of.Invoke(null, columns2.ToArray());
                }

                // A later item with the same alias replaces the earlier column.
                if (columns.ContainsKey(alias))
                {
                    columns[alias] = column;
                }
                else
                {
                    columns.Add(alias, column);
                }
            }

            return columns;
        }

        /// <summary>
        /// Builds the condition for a range or filter. Each range item's expressions are chained
        /// into one condition, and the conditions of all items are then summed. For a range query
        /// the dictionary also gets "_base" = "*", and the condition goes under "_range" instead of
        /// "_filter".
        /// </summary>
        private static object CreateRangeConditionFromRuntimeQuery(
            RuntimeQuery query, 
            Dictionary<string, dynamic> tables, 
            object parent = null)
        {
            Dictionary<string, dynamic> columns = new Dictionary<string, dynamic>();

            string name = "_filter";
            dynamic condition = null;

            if (query.isRange())
            {
                columns.Add("_base", "*");
                name = "_range";
            }

            foreach (RuntimeRangeCondition item in query.range)
            {
                object value;
                dynamic column = null;
                dynamic result = null;

                string[] columnNames = item.name.Split('.');

                // An item with no expressions leaves result null and adds nothing to the
                // condition.
                if (item.expr.Length > 0)
                {
                    // Column lookup follows the same path as in CreateColumnsFromRuntimeQuery, but
                    // with no alias fallback and no implicit column.
                    if (columnNames.Length > 1)
                    {
                        if (parent != null)
                        {
                            ((IDictionary<string, dynamic>)parent).TryGetValue(columnNames[1], out column);
                        }

                        if (Equals(column, null))
                        {
                            tables.TryGetValue(columnNames[0], out var c);
                            IDictionary<string, dynamic> cc = (IDictionary<string, dynamic>)c;
                            cc.TryGetValue(columnNames[1], out column);
                        }
                    }
                    else
                    {
                        if (parent != null)
                        {
                            ((IDictionary<string, dynamic>)parent).TryGetValue(columnNames[0], out column);
                        }
                        else if (tables.Count == 1)
                        {
                            IDictionary<string, dynamic> cc = (IDictionary<string, dynamic>)tables.First().Value;
                            cc.TryGetValue(columnNames[0], out column);
                        }
                        else
                        {
                            throw new InvalidOperationException();
                        }
                    }

                    foreach (RuntimeRangeExpression i in item.expr)
                    {
                        // The first expression is invoked on the column, using a Column method,
                        // and every later one on the previous result, using a ColumnCondition
                        // method. For expressions X, "And", Y, X is called on the column with its
                        // value, And on X's result with no arguments, and Y on ColumnCondition.
                        value = (result != null) ? result : column;
                        Type type = (result != null) ? _conditionType : _columnType;

                        MethodInfo of = type.GetMethod(i.op);
                        // An op name with no public method of that name on the chosen type is
                        // skipped without error.
                        if (of != null)
                        {
                            if (i.op == "And" || i.op == "Or")
                            {
                                result = of.Invoke(value, null);
                            }
                            else
                            {
                                // The value is converted to the column's Type before the call, so
                                // a failed conversion throws here.
                                result = of.Invoke(value, new object[] {
                                    Convert.ChangeType(i.value, column.Type)});
                            }
                        }
                    }
                }

                // Conditions from several range items are summed with ColumnCondition's
                // op_Addition, in item order.
                if (result != null)
                {
                    if (condition != null)
                    {
                        Type[] types = new Type[] { condition.GetType(), _conditionType };
                        MethodInfo of = _conditionType.GetMethod("op_Addition", types);
                        object[] parameters = new object[] { condition, result };
                        condition = of.Invoke(null, parameters);
                    }
                    else
                    {
                        condition = result;
                    }
                }
            }

            // With no condition, the dictionary has no "_filter" or "_range" key.
            if (condition != null)
            {
                columns.Add(name, condition);
            }

            return columns;
        }        

        private static object CreateImplicitColumn(string name)
        {
            // Column's implicit conversion from string is called through reflection, which turns a
            // bare name into a column.
            MethodInfo m01 = typeof(Column).GetMethod("op_Implicit");
            string[] arg = new string[] { name };
            return m01.Invoke(null, arg);
        }

        /// <summary>
        /// Remove all parts of a query
        /// </summary>
        public static void Delete(Workspace workspace, string name)
        {
            // Each of the four query names is checked before it is cleared, so any of them that
            // was never created is skipped. They are the plain name and the "_range", "_parent"
            // and "_join" queries that CreateQueryFromRuntimeQuery may create.
            if (workspace.QueryExists(name))
            {
                workspace.Clear(name);
            }

            if (workspace.QueryExists(name + "_range"))
            {
                workspace.Clear(name + "_range");
            }

            if (workspace.QueryExists(name + "_parent"))
            {
                workspace.Clear(name + "_parent");
            }

            if (workspace.QueryExists(name + "_join"))
            {
                workspace.Clear(name + "_join");
            }
        }
    }
}
