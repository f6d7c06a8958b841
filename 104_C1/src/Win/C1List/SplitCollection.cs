using System;
using System.Collections;
using System.ComponentModel;
using C1.Win.C1List.Design;
using System.Drawing.Design;

using C1.Win.C1List.Util.Xml.Serialization;

using C1.Win.C1List.Localization;

namespace C1.Win.C1List
{
	/// <summary>
	/// Represents a collection of splits.
	/// </summary>
	[Editor(typeof(SplitCollectionEditor), typeof(UITypeEditor))]
	public class SplitCollection : System.Collections.CollectionBase, IMemberTypeEncoder
	{
		internal ListBase.Frame m_owner;
		internal int m_rowCount;
		internal int m_colCount;

		/// <summary>
		/// Fixed type-to-name table used when layouts are saved and loaded. Split is written under
		/// the name "C1.Win.C1List.MergeView".
		/// </summary>
		static private MemberTypeEncoderHelper th = new MemberTypeEncoderHelper
			(
			new object[,] 
			{ 
				{ typeof(Split), "C1.Win.C1List.MergeView" },
				{ typeof(MultipleLinesView), "C1.Win.C1List.MultipleLinesView" },
				{ typeof(ListBoxView), "C1.Win.C1List.ListBoxView" }
			}
			);

		/// <summary>
		/// Converts member's type to its string representation.
		/// </summary>
		/// <param name="o">The member, whose type should be converted.</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string TypeToString(object o)
		{
			return th.TypeToString(o);
		}

		/// <summary>
		/// Converts string representation of a member's type into the type object.
		/// </summary>
		/// <param name="str">The member's type string representation</param>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Type StringToType(string str)
		{
			return th.StringToType(str);
		}

		internal SplitCollection()
		{}

		internal SplitCollection(ListBase.Frame owner)
		{
			this.m_owner = owner;
		}

		/// <summary>
		/// Gets or sets split object at the given index.
		/// </summary>
		/// <param name="index">Index, from which to get split object.</param>
		/// <returns></returns>
		public Split this[int index]
		{
			get
			{
				return (Split)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Gets split object by its name.
		/// </summary>
		/// <param name="name">Name of split to find.</param>
		/// <returns></returns>
		public Split this[string name]
		{
			get
			{
				// Returns the first view whose name matches. If no view matches, an
				// ArgumentException is thrown.
				foreach(ListBase.View v in InnerList)
					if(v.m_name == name)
						return (Split)(object) v;

				throw new ArgumentException(Strings.InvalidSplitName);
			}
		}

		/// <summary>
		/// Gets split object at the given row and column.
		/// </summary>
		/// <param name="row">the split's row</param>
		/// <param name="col">the split's column</param>
		/// <returns></returns>
		public Split this[int row, int col]
		{
			get
			{
				// Splits are stored row by row. For example, with m_colCount 3, row 1 and col 2
				// map to index 5. A col value of m_colCount or more is not rejected and lands in
				// the next row.
				return (Split)InnerList[this.m_colCount * row + col];
			}
			set
			{
				InnerList[this.m_colCount * row + col] = value;
			}
		}

		[Obsolete("This method is not allowed to call from user's code.")]
		public void RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		internal ListBase.View GetBaseView(int row, int col)
		{
			return (ListBase.View)InnerList[this.m_colCount * row + col];
		}

		internal int Add(ListBase.View v)
		{
			v.m_owner = this.m_owner;

			// The first view added to an empty grid makes it 1x1. Later calls to Add do not change
			// the counts.
			if(this.m_colCount == 0 || this.m_rowCount == 0)
				this.m_colCount = this.m_rowCount = 1;

			return InnerList.Add(v);
		}

		internal void Insert(int index, ListBase.View v)
		{
			// Unlike Add, this leaves m_rowCount and m_colCount unchanged.
			v.m_owner = this.m_owner;
			InnerList.Insert(index, v);
		}

		/// <summary>
		/// Determines the index of a specific view object in the collection.
		/// </summary>
		/// <param name="v">View</param>
		/// <returns></returns>
		public int IndexOf(ListBase.View v)
		{
			return InnerList.IndexOf(v);
		}

		/// <summary>
		/// Gets a number of rows in splits.
		/// </summary>
		public int RowCount
		{
			get
			{
				return this.m_rowCount;
			}
		}

		/// <summary>
		/// Gets a number of columns in splits.
		/// </summary>
		public int ColCount
		{
			get
			{
				return this.m_colCount;
			}
		}
	}
}
