using System;
using System.Collections;
using System.Drawing;
using C1.FenleVelClient.Util;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient {
	[C1ClassSerialization(true)]
	internal partial class TableVectorGroupCollection : FastList {
		internal TableVectorGroupCollection() {
		}
		
		/// <summary>
		/// Constructor used internally.
		/// </summary>
		internal TableVectorGroupCollection(TableVectorCollection owner) {
			_owner = owner;
		}

		/// <summary>
		/// Increment numbers in collection
		/// </summary>
		/// <param name="position">position of increment (numbers greater then position will be incremented, numbers that lower position and +count great that position will increment Count</param>
		/// <param name="count">increment value</param>
		internal void Increment(int position, int count) {
			// This uses the same straddle-or-shift rule as cell insertion. A group that ends
			// before the position is left unchanged.
			foreach (TableVectorGroup rowGrouping in InnerList) {
				if (rowGrouping.LastPosition >= position) {
					if (rowGrouping.Position < position) rowGrouping.CountInt += count;
					else rowGrouping.StartNumberInt += count;
				}
			}
		}

		/// <summary>
		/// Number of OutlineLevels in collection.
		/// </summary>
		internal int Count { get { return InnerList.Count; } }

		/// <summary>
		/// Direct access by index.
		/// </summary>
		internal TableVectorGroup this[int index] { get { return (TableVectorGroup)InnerList[index]; } }

		/// <summary>
		/// Copies the source collection into current.
		/// </summary>
		/// <param name="source">Source collection</param>
		public void Assign(TableVectorGroupCollection source) {
			Clear();
			TableVectorGroup group;
			foreach(TableVectorGroup srcGroup in source) {
				// Each copy is owned by this collection and keeps the source's position and count.
				group = new TableVectorGroup(this, srcGroup.Position, srcGroup.Count);
				group.Assign(srcGroup);
				InnerList.Add(group);
			}
		}

		public TableVectorGroup GetPageHeaderGroup() {
			foreach (TableVectorGroup group in InnerList) if (group.PageHeader) return group;
			return null;
		}

		public TableVectorGroup GetPageFooterGroup() {
			foreach (TableVectorGroup group in InnerList) if (group.PageFooter) return group;
			return null;
		}

		public TableVectorGroup GetColumnHeaderGroup() {
			foreach (TableVectorGroup group in InnerList) if (group.ColumnHeader) return group;
			return null;
		}

		public TableVectorGroup GetColumnFooterGroup() {
			foreach (TableVectorGroup group in InnerList) if (group.ColumnFooter) return group;
			return null;
		}

		/// <summary>
		/// Наибольшее уровень группировки по любой линии
		/// </summary>
		public int GetLevelsCount() {
			// The result is one more than the highest LastPosition, and 0 when the collection is
			// empty. Example: groups ending at 4 and 7 give 8.
			int res = -1;
			foreach (TableVectorGroup level in InnerList) res = Math.Max(res, level.LastPosition);
			res++;
			return res;
		}

		/// <summary>
		/// Returns GroupingLevel at specified point (based on GroupingLevel number and counts) 
		/// </summary>
		public TableVectorGroup FindGroup(int position, int count) {
			System.Drawing.Point p = new Point(position, count);
			int index;
			if (FindObjectIndex(p, out index)) return (TableVectorGroup)InnerList[index];
			return null;
		}

		#region default property

		/// <summary>
		/// Returns GroupingLevel at specified point (based on GroupingLevel number and counts) 
		/// </summary>
		public TableVectorGroup this [int position, int count] { 
			get { 
				int index;
				System.Drawing.Point p = new Point(position, count);
				if (FindObjectIndex(p, out index)) return (TableVectorGroup)InnerList[index];
				return null;
			} 
		}

		#endregion

		/// <summary>
		/// The method that returns all vectors with position that contains in the cell.
		/// </summary>
		/// <param name="pos">Cell column or row.</param>
		/// <returns>Collection of vector with corresponding positions.</returns>
		public ArrayList GetGroupsForPos(int pos) {
			// Callers must handle a null result for an empty collection. A non-empty collection
			// with no matching group returns an empty list instead.
			if (InnerList.Count == 0) return null;
			ArrayList res = new ArrayList();
			foreach (TableVectorGroup g in InnerList) {
				if (g.Position <= pos && g.LastPosition >= pos) res.Add(g);
			}
			return res;
		}

		public RenderTable Table { get { return _owner.Owner; } }

		#region Private members
		[C1ParentReference]
		private TableVectorCollection		_owner;
		#endregion
	}
}
