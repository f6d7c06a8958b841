/*
 * Wraps either one column or a composite MultiColumn as a join operand, and runs inner or outer
 * joins against another term of the same kind, returning the two result columns as a two-column
 * table. Generate and GenerateMulti write small fixed data sets into new tables and build their
 * indexes. Join and MultiJoin replace this term's operand with the first generated table's data
 * before joining it to the second.
 */
using System;

namespace C1.DataEngine
{
	class Term
	{
		public Column Column
		{
			get;
			private set;
		}

		public MultiColumn MultiColumn
		{
			get;
			private set;
		}

		/// <summary>
		/// Only one of Column and MultiColumn is set; InnerJoin and OuterJoin check Column first
		/// and otherwise use MultiColumn.
		/// </summary>
		public Term(Column column)
		{
			this.Column = column;
		}

		public Term(MultiColumn column)
		{
			this.MultiColumn = column;
		}

		public Term()
		{
		}


		public static Column[] Generate()
		{
			const string tableName = "1";
			Table src = new Table(tableName);
			var ca = Column.Get("a", typeof(long), src.Name, 6 * 8);
			ca.BeginWrite();
			// Column a holds 1, 1, 4, 3, 2, 0 and column c holds 1, 2, 1, 3, 2, so the values 1, 2
			// and 3 occur in both, while 4 and 0 occur only in a.
			ca.WriteArray(0, new long[] { 1, 1, 4, 3, 2, 0 }, 6);
			ca.EndWrite();
			// The index is built after EndWrite, once all values are in place.
			ca.Index.Exec();
			src.AddColumn(ca);

			const string tableName2 = "2";
			Table src2 = new Table(tableName2);
			var cc = Column.Get("c", typeof(long), src2.Name, 5 * 8);
			cc.BeginWrite();
			cc.WriteArray(0, new long[] { 1, 2, 1, 3, 2 }, 5);
			cc.EndWrite();
			cc.Index.Exec();
			src2.AddColumn(cc);

			return new[] { ca, cc };
		}

		public static Table[] GenerateMulti()
		{
			const string tableName = "3";
			Table src = new Table(tableName);
			var ca = Column.Get("a", typeof(long), src.Name, 6 * 8);
			var cb = Column.Get("b", typeof(long), src.Name, 6 * 8);
			ca.BeginWrite();
			cb.BeginWrite();
			ca.WriteArray(0, new long[] { 1, 1, 4, 3, 2, 0 }, 6);
			cb.WriteArray(0, new long[] { 1, 1, 4, 4, 2, 0 }, 6);
			ca.EndWrite();
			cb.EndWrite();
			// As (a, b) pairs the rows are (1,1), (1,1), (4,4), (3,4), (2,2), (0,0), and as (c, d)
			// pairs they are (1,1), (2,2), (1,1), (3,3), (2,2); only the keys (1,1) and (2,2)
			// appear in both, since (3,4) and (3,3) differ in the second part.
			var multiAB = new MultiColumn(new[] { ca, cb });
			multiAB.Index.Exec();
			src.AddColumn(ca);
			src.AddColumn(cb);

			const string tableName2 = "4";
			Table src2 = new Table(tableName2);
			var cc = Column.Get("c", typeof(long), src2.Name, 5 * 8);
			var cd = Column.Get("d", typeof(long), src2.Name, 5 * 8);
			cc.BeginWrite();
			cd.BeginWrite();
			cc.WriteArray(0, new long[] { 1, 2, 1, 3, 2 }, 5);
			cd.WriteArray(0, new long[] { 1, 2, 1, 3, 2 }, 5);
			cc.EndWrite();
			cd.EndWrite();
			var multiCD = new MultiColumn(new[] { cc, cd });
			multiCD.Index.Exec();
			src2.AddColumn(cc);
			src2.AddColumn(cd);

			return new[] { src, src2 };
		}

		public Table Join(bool outer = false)
		{
			var cols = Generate();
			this.Column = cols[0];
			Term term2 = new Term(cols[1]);
			if (!outer)
			{
				return InnerJoin(term2);
			}
			return OuterJoin(term2);
		}

		public Table MultiJoin(bool outer = false)
		{
			var tables = GenerateMulti();
			this.MultiColumn = new MultiColumn(new[] { tables[0].GetColumn(0), tables[0].GetColumn(1) });
			Term term2 = new Term(new MultiColumn(new[] { tables[1].GetColumn(0), tables[1].GetColumn(1) }));
			if (!outer)
			{
				return InnerJoin(term2);
			}
			return OuterJoin(term2);
		}

		public Table InnerJoin(Term term)
		{
			Column[] result;
			if (this.Column != null)
			{
				var indexed = this.Column.Index.Oids;
				result = C1.DataEngine.Join.InnerJoin(this.Column, term.Column);
			}
			else
			{
				var indexed = this.MultiColumn.Index.Oids;
				result = C1.DataEngine.Join.InnerJoin(this.MultiColumn, term.MultiColumn);
			}

			var col1 = result[0];
			var col2 = result[1];

			col1.BeginRead();
			col2.BeginRead();

			var resultTable = new Table("dest");
			resultTable.AddColumn(col1);
			resultTable.AddColumn(col2);

			col1.EndRead();
			col2.EndRead();

			return resultTable;
		}

		public Table OuterJoin(Term term)
		{
			Column indexed, other;
			if (this.Column != null)
			{
				// The result table pairs this term's index oids with the column that
				// Join.OuterJoin returns.
				indexed = this.Column.Index.Oids;
				other = C1.DataEngine.Join.OuterJoin(this.Column, term.Column);
			}
			else
			{
				indexed = this.MultiColumn.Index.Oids;
				other = C1.DataEngine.Join.OuterJoin(this.MultiColumn, term.MultiColumn);
			}

			indexed.BeginRead();
			other.BeginRead();

			var resultTable = new Table("dest");
			resultTable.AddColumn(indexed);
			resultTable.AddColumn(other);

			indexed.EndRead();
			other.EndRead();

			return resultTable;
		}
	}
}
