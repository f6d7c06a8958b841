/*
 * Holds a Frame's splits as a row-major grid of View objects, with RowCount and ColCount giving
 * its shape. A split can be found by position, by grid cell or by name. TypeToString and
 * StringToType map the three view types to and from stored type names through one shared helper.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using C1.Win.C1List.ListBase;
using C1.Win.C1List.Util;
using C1.Util.Localization;
using C1.Win.C1List.Util.Xml.Serialization;

namespace C1.Win.C1List
{
	[Editor("C1.Win.C1List.Design.SplitCollectionEditor, C1.Win.C1List.4.Design", typeof(System.Drawing.Design.UITypeEditor)) ]
	public class SplitCollection: System.Collections.CollectionBase, IMemberTypeEncoder
	{
		internal Frame m_owner;
		internal int m_rowCount;
		internal int m_colCount;

        static MemberTypeEncoderHelper _mteHelper = new MemberTypeEncoderHelper(
            new object[,] {            
                {typeof(Split), "C1.Win.C1List.MergeView"},
                {typeof(MultipleLinesView), "C1.Win.C1List.MultipleLinesView"},
                {typeof(ListBoxView), "C1.Win.C1List.ListBoxView"},
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string TypeToString(object o)
        {
            return _mteHelper.TypeToString(o);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Type StringToType(string str)
        {
            return _mteHelper.StringToType(str);
        }


		internal SplitCollection(){}

		internal SplitCollection(Frame owner)
		{
			m_owner = owner;
		}

		public Split this[int index]
		{
			get { return (Split)InnerList[index]; }
			set { InnerList[index] = value; }
		}
 
		public Split this[string name]
		{
			get 
			{ 
				// Linear search by name. A match that is not a Split fails the cast, and no match
				// throws a localized ArgumentException.
				foreach (View v in InnerList)
				{
					if (v.m_name == name)
						return (Split)(object)v;
				}
				throw new ArgumentException(C1Localizer.GetString("Invalid Split Name"));
			}
		}		

		public Split this[int row, int col]
		{
			// The index is row-major: with 3 columns, cell (1, 2) is item 3*1+2 = 5.
			get { return (Split)InnerList[m_colCount*row+col]; }
			set	{ InnerList[m_colCount*row+col] = value; }
		}



		[Obsolete("This method is not allowed to call from user's code.")]
		public new void RemoveAt(int index)
		{
			base.RemoveAt(index);
		}

		internal View GetBaseView(int row, int col)
		{
			return (View)InnerList[m_colCount*row+col];
		}

		internal int Add(View v) 
		{
			v.m_owner = m_owner;
			// The first view added makes the grid 1 by 1; later adds leave both counts as they
			// are.
			if (m_colCount == 0 || m_rowCount == 0)
				m_colCount = m_rowCount = 1;
			return InnerList.Add(v);
		}

		internal void Insert(int index, View v) 
		{
			// Insert sets the owner but leaves the row and column counts unchanged.
			v.m_owner = m_owner;
			InnerList.Insert(index, v);
		}

		public int IndexOf(View v)
		{
			return InnerList.IndexOf(v);
		}

		public int RowCount { get { return m_rowCount; } }
		public int ColCount { get { return m_colCount; } }
	}
}
