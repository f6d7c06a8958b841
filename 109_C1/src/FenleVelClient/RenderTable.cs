 namespace C1.FenleVelClient
{
using System;
using System.Drawing;
using System.Collections;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design ;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.VisualBasic;

    using CollectionBase = System.Collections.CollectionBase;
	using C1.FenleVelClient;
	using C1.FenleVelClient.Serialization;

		/// <summary>
		/// Keeps a table's user-defined cell groups. Each group holds rectangles of cells in which
		/// X and Width run along the index passed as row and Y and Height along the index passed as
		/// column.
		/// </summary>
		[
			C1ClassSerialization(true)
		]
		internal partial class UserCellGroupCollection : CollectionBase
		{
			//**********************************************************
			//*				UserCellGroupCollection
			//**********************************************************
			[C1.FenleVelClient.Serialization.C1ParentReference]
				private RenderTable _Owner;
		//*******************************************************
		//					UserCellGroupCollection.UserCellGroupCollection
		//*******************************************************
		internal UserCellGroupCollection()
		{
		}
		//*******************************************************
		//					UserCellGroupCollection.UserCellGroupCollection
		//*******************************************************
		internal UserCellGroupCollection(RenderTable owner)
		{
			// The owner is set once here and has no setter; the parameterless constructor leaves
			// it null.
			_Owner = owner;
		}
		//*******************************************************
		//					UserCellGroupCollection.OnRemoveComplete
		//*******************************************************
		protected override void OnRemoveComplete(int index, object value)
		{
			((UserCellGroup)value).OwnerInt = null;
			// The group is detached before the base hook runs, so handlers see it already unowned.
			base.OnRemoveComplete(index, value);
		}
		//*******************************************************
		//					UserCellGroupCollection.OnSetComplete
		//*******************************************************
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// The slot's old group loses its owner and the new one takes it, so each group points
			// to this collection only while it is in it.
			base.OnSetComplete(index, oldValue, newValue);
			((UserCellGroup)oldValue).OwnerInt = null;
			((UserCellGroup)newValue).OwnerInt = this;
		}
		//*******************************************************
		//					UserCellGroupCollection.OnInsertComplete
		//*******************************************************
		protected override void OnInsertComplete(int index, object value)
		{
			((UserCellGroup)value).OwnerInt = this;
			// The group is owned before the base insert hook runs.
			base.OnInsert(index, value);
		}
		//*******************************************************
		//					UserCellGroupCollection.Delete
		//*******************************************************
		internal void Delete(int index, int count, int colIndex, int colCount)
		{
			// One past the last deleted index, e.g. index 2 and count 3 give 5.
			int IndexMax = index + count;
			int ColumnIndexMax = colIndex + colCount;
			int i = 0;

			// The counter moves on only when a group is kept, because RemoveAt shifts the next
			// group into slot i.
			while (i < this.Count)
			{
				UserCellGroup UserCellGroup_Renamed = this[i];
				int DelCount = 0;
				int j;

				for (j = 0; j < UserCellGroup_Renamed.Ranges.Length; j++)
				{
					// A range is counted as surviving only when it reaches outside the deleted
					// span on both axes.
					if (UserCellGroup_Renamed.Ranges[j].Left < index || UserCellGroup_Renamed.Ranges[j].Right > IndexMax)
					{
						if (UserCellGroup_Renamed.Ranges[j].Top < colIndex || UserCellGroup_Renamed.Ranges[j].Bottom > ColumnIndexMax)
						{
							DelCount++;
						}
					}
				}

				// A group with no surviving range is dropped straight from InnerList, so
				// OnRemoveComplete does not run and the group keeps its owner reference.
				if (DelCount == 0)
				{
					InnerList.RemoveAt(i);
				}
				else
				{
					// Sized to the count of surviving ranges; ranges that RectangleDelete reports
					// as gone are overwritten by the next one.
					Rectangle[] NewRanges = new Rectangle[DelCount];
					int k = 0;

					for (j = 0; j < UserCellGroup_Renamed.Ranges.Length; j++)
					{
						// Stops filling once the array is full, so later ranges are skipped even
						// if they would survive.
						if (k < NewRanges.Length)
						{
							NewRanges[k] = UserCellGroup_Renamed.Ranges[j];
							if (MInt.RectangleDelete(ref NewRanges[k], index, count, colIndex, colCount))
							{
								k++;
							}
						}
					}

					// The trimmed ranges replace the old array through the internal setter.
					UserCellGroup_Renamed.RangesInt = NewRanges;

					i++;
				}
			}
		}
		//*******************************************************
		//					UserCellGroupCollection.Insert
		//*******************************************************
		internal void Insert(int index, int count, int colIndex, int colCount)
		{
			// Shifts ranges to make room for inserted rows and columns. A range that straddles the
			// insert point grows; one that starts at or after it moves.
			foreach (UserCellGroup UserCellGroup_Renamed in InnerList)
			{
				for (int i = 0; i < UserCellGroup_Renamed.Ranges.Length; i++)
				{
					// Right is X + Width, so a range ending exactly at index is left alone, e.g.
					// X=0, Width=2 and index 2.
					if (UserCellGroup_Renamed.Ranges[i].Right > index)
					{
						if (UserCellGroup_Renamed.Ranges[i].Left < index)
						{
							// The insert point lies inside the range, so the range widens by count
							// instead of moving.
							UserCellGroup_Renamed.Ranges[i].Width += count;
						}
						else
						{
							UserCellGroup_Renamed.Ranges[i].X += count;
						}
					}
					// The same rule applies on the second axis, using colIndex and colCount.
					if (UserCellGroup_Renamed.Ranges[i].Bottom > colIndex)
					{
						if (UserCellGroup_Renamed.Ranges[i].Top < colIndex)
						{
							UserCellGroup_Renamed.Ranges[i].Height += colCount;
						}
						else
						{
							UserCellGroup_Renamed.Ranges[i].Y += colCount;
						}
					}
				}
			}
		}
		//*******************************************************
		//					UserCellGroupCollection.CopyRanges
		//*******************************************************
		public void CopyRanges(UserCellGroupCollection SourceCollection)
		{
			// Existing groups are cleared first, so the result mirrors the source exactly.
			Clear();

			foreach (UserCellGroup SourceUserCellGroup in SourceCollection)
			{
                // Each source group is rebuilt from its ranges and then copied, so the two tables
                // never share group instances.
                UserCellGroup DestUserCellGroup = new UserCellGroup(SourceUserCellGroup.Ranges); ;

				DestUserCellGroup.Assign(SourceUserCellGroup);
				// Adding through Add makes this collection the new group's owner.
				Add(DestUserCellGroup);
			}
		}
		//*******************************************************
		//					UserCellGroupCollection.Add
		//*******************************************************
		public int Add(UserCellGroup value)
		{
			int index = Count;

			// Add calls the insert hooks itself because it writes to InnerList directly; OnInsert
			// can reject the value before it is stored.
			OnInsert(index, value);
			InnerList.Add ( value );
			OnInsertComplete(index, value);
			return index;
		}
		//*******************************************************
		//					UserCellGroupCollection.Intersection
		//*******************************************************
		public ArrayList Intersection(int row, int col)
		{
			// Returns null rather than an empty list, both when there are no groups and when none
			// matches, so callers must check for null.
			if (InnerList.Count == 0)
			{
				return null ;
			}

			ArrayList IntersectedUserCellGroups = new ArrayList();

			// Matches come back in collection order, and callers take the first group that
			// supplies a value.
			foreach (UserCellGroup UserCellGroup_Renamed in InnerList)
			{
				if (UserCellGroup_Renamed.Include(row, col))
				{
					IntersectedUserCellGroups.Add(UserCellGroup_Renamed);
				}
			}

			if (IntersectedUserCellGroups.Count > 0)
			{
				return IntersectedUserCellGroups;
			}

			return null;
		}
		//*******************************************************
		//					UserCellGroupCollection.GetCountAsSize
		//*******************************************************
		public Size GetCountAsSize()
		{
			// The smallest size that covers every range, e.g. ranges ending at Right 4 and Bottom
			// 7 give (4, 7); it is (0, 0) when there are no groups.
			Size Size = new Size(0, 0);

			foreach (UserCellGroup UserCellGroup_Renamed in InnerList)
			{
				for (int i = 0; i < UserCellGroup_Renamed.Ranges.Length; i++)
				{
					Size.Width = Math.Max(Size.Width, UserCellGroup_Renamed.Ranges[i].Right);
					Size.Height = Math.Max(Size.Height, UserCellGroup_Renamed.Ranges[i].Bottom);
				}
			}

			return Size;
		}
		//*******************************************************
		//					UserCellGroupCollection.Owner
		//*******************************************************
		public RenderTable Owner
		{
			get
			{
				return _Owner;
			}
		}
		//*******************************************************
		//					UserCellGroupCollection.Item
		//*******************************************************
		public UserCellGroup this[int index]
		{
			get
			{
				return (UserCellGroup)InnerList[index];
			}
		}
	}
		/// <summary>
		/// A table render object. Cell style values are resolved in this order: cell, user cell
		/// group, column, column group, row, row group, then the table itself.
		/// </summary>
		internal partial class RenderTable : RenderObject
		{
			/// <summary>
			/// Bit masks passed to IsBitFlagSet and PutBitFlag.
			/// </summary>
			internal const int HEADER_NONREPEATING = 16;
			internal const int HEADER_HORZ_REPEATING = 32;
			internal const int FOOTER_NONREPEATING = 64;
			internal const int FOOTER_HORZ_REPEATING = 128;
			internal const int HEADER_VERT_REPEATING = 256;
			internal const int FOOTER_VERT_REPEATING = 512;
			internal const int CACHED_DATA = 1024;
			internal const StretchTableEnum DEFAULT_STRETCHCOLUMNS = StretchTableEnum.None;
			internal const StretchTableEnum DEFAULT_STRETCHROWS = StretchTableEnum.None;
			internal const TableSizingModeEnum DEFAULT_ROWSIZINGMODE = TableSizingModeEnum.Default;
			internal const TableSizingModeEnum DEFAULT_COLSIZINGMODE = TableSizingModeEnum.Default;

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			[
				XmlElement("SellaRex"),
				C1ReferenceDest()
			]
			private Style _SellaRex;

            /// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
            [
			XmlElement("Rows"),
				C1CollectionSerialization(false, true),
				C1SerializeContent
			]
			private TableRowCollection _Rows;

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			[
				XmlElement("Cols"),
				C1CollectionSerialization(false, true),
				C1SerializeContent
			]
			private TableColCollection _Cols;

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			[
				C1SerializeContent,
				XmlElement("Cells"),
				C1CollectionSerialization(false, true)
			]
			private TableCellCollection _Cells;

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			[
				C1SerializeContent,
				XmlElement("RowGroups"),
				C1CollectionSerialization(false, true)
			]
			private TableVectorGroupCollection _RowGroups;
			
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			[
				C1SerializeContent,
				C1CollectionSerialization(false, true),
				XmlElement("ColGroups")
			]
			private TableVectorGroupCollection _ColGroups;

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			[
				C1SerializeContent,
				C1CollectionSerialization(false, true),
				XmlElement("UserGroups")
			]
			private UserCellGroupCollection _UserCellGroups;

			/// <summary>
			/// Stored under the XML name "Stretch", which is shared by the Stretch and
			/// StretchColumns properties.
			/// </summary>
			[
			   XmlAttribute("Stretch"),
			   DefaultValue( StretchTableEnum.None )
			]
			private StretchTableEnum _StretchColumns;

			/// <summary>
			/// The Stretch property reads and writes the same field as StretchColumns.
			/// </summary>
			[
				Obsolete("Use StretchColumns instead")
			]
			public StretchTableEnum Stretch
			{
				get
				{
					return(_StretchColumns);
				}
				set
				{
					_StretchColumns = value;
				}
			}
			/// <summary>
			///	<note type="caution">
			///		<para>Use this property instead of the 
			///		<see cref="C1.FenleVelClient.RenderTable.Stretch">Stretch</see> property.</para>
			///	</note>
			/// </summary>
			public StretchTableEnum StretchColumns
			{
				get
				{
					return(_StretchColumns);
				}
				set
				{
					_StretchColumns = value;
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public StretchTableEnum StretchRows
			{
				get
				{
					return(_StretchRows);
				}
				set
				{
					_StretchRows = value;
				}
			}
			[
				XmlAttribute("StretchRows"),
				DefaultValue( StretchTableEnum.None )
			]
			private StretchTableEnum _StretchRows;
			[
				XmlAttribute("RowSizingMode"),
				DefaultValue( TableSizingModeEnum.Default )
			]
			private TableSizingModeEnum _RowSizingMode;

			[
				XmlAttribute("ColumnSizingMode"),
				DefaultValue( TableSizingModeEnum.Default )
			]
			private TableSizingModeEnum _ColSizingMode;

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public RenderTable() : this(null)
			{
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public RenderTable(int rowCount, int colCount) : this(null, rowCount, colCount)
			{
			}

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderTable(C1PrintDocument document)
				: base(document)
			{
			}

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			[EditorBrowsable(EditorBrowsableState.Never)]
			public RenderTable(C1PrintDocument document, int rowCount, int colCount)
				: this(document)
			{
				// Rows are sized before columns.
				Rows.Count = rowCount;
				Cols.Count = colCount;
			}


			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			protected bool ShouldSerializeSellaRex()
			{
				// A style that was created lazily but never filled in is not serialized.
				return (_SellaRex != null && (!_SellaRex.IsEmpty || _SellaRex.ChildCount > 0));
			}

			/// <summary>
			///	<note type="caution">
			///		<para>For serialization.</para>
			///	</note>
			/// </summary>
			[
				XmlAttribute("ColCount"),
				DefaultValue( -1 )
			]
			protected int SerializeColCount
			{
				get
				{
					return(_Cols.CountInt);
				}
				set
				{
					_Cols.CountInt = value;
				}
			}
			/// <summary>
			///	<note type="caution">
			///		<para>For serialization.</para>
			///	</note>
			/// </summary>
			[
				XmlAttribute("RowCount"),
				DefaultValue( -1 )
			]
			protected int SerializeRowCount
			{
				get
				{
					return(_Rows.CountInt);
				}
				set
				{
					_Rows.CountInt = value;
				}
			}

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			protected internal override void OnChildRemove(RenderObject renderObject)
			{
				// The cell's link to a removed child is cleared so the cell no longer refers to
				// it.
				base.OnChildRemove(renderObject);
				if (renderObject.TableCellInt != null)
				{
					renderObject.TableCellInt.RenderObject = null;
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			protected override void InitRenderObject()
			{
				// The base initialization runs first, and the collections are then built here.
				base.InitRenderObject();

				_StretchColumns = StretchTableEnum.None;
				_StretchRows = StretchTableEnum.None;
				_Rows = new TableRowCollection(this);
				_Cols = new TableColCollection(this);
				_Cells = new TableCellCollection(this);
				// Group collections are tied to the row and column collections they index.
				_RowGroups = new TableVectorGroupCollection(_Rows);
				_ColGroups = new TableVectorGroupCollection(_Cols);
				_UserCellGroups = new UserCellGroupCollection(this);
			}

			// the older engine's overrides (margins, deep copy, property lookup, copy marking): the newer
			// RenderObject has none of these hooks; AssignFrom and TableCell's IStyleOwner take their place
#if OLDER_ENGINE
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			protected override Unit GetDefaultMargins()
			{
				return(new Unit(LengthRef.SpacerSize));
			}
#endif
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			protected override int GetDefaultFlags()
			{
				// Bit 1 is added to the base class's internal flags.
				return(base.GetDefaultFlags() | 1);
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
			{
				return(SplitBehaviorEnum.SplitIfNeeded);
			}

			// the older engine's overrides (margins, deep copy, property lookup, copy marking): the newer
			// RenderObject has none of these hooks; AssignFrom and TableCell's IStyleOwner take their place
#if OLDER_ENGINE
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public virtual void Copy(RenderObject renderObj, bool convertChildren, bool convertSiblings, bool shareParent, bool shareSibling, bool copyContent, bool clearFirst, bool newGuid)
			{
				// copyContent is not passed to the base Copy; it only decides whether rows,
				// columns, cells and groups are copied below.
				base.Copy(renderObj, convertChildren, convertSiblings, shareParent, shareSibling, clearFirst, newGuid);

				RenderTable Table = renderObj as RenderTable;
				if (Table != null)
				{
					_StretchColumns = Table._StretchColumns;
					_StretchRows = Table._StretchRows;
					_RowSizingMode = Table._RowSizingMode;
					_ColSizingMode = Table._ColSizingMode;
					if (Table._SellaRex != null)
					{
						// The lazy SellaRex getter creates the target style first if needed, and
						// the source values are copied into it, so no style instance is shared.
						this.SellaRex.CopyFrom(Table._SellaRex);
					}
					else
					{
						_SellaRex = null;
					}
					if (copyContent)
					{
						_Rows.CopyFrom(Table._Rows);
						_Cols.CopyFrom(Table._Cols);
						_Cells.Copy(Table._Cells, convertChildren, convertSiblings, shareParent, shareSibling);
						_RowGroups.Copy(Table._RowGroups);
						_ColGroups.Copy(Table._ColGroups);
						_UserCellGroups.CopyRanges(Table._UserCellGroups);
					}
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public override void Copy(RenderObject renderObj, bool convertChildren, bool convertSiblings, bool shareParent, bool shareSibling, bool clearFirst, bool newGuid)
			{
				// The shorter Copy overload always copies the table content.
				Copy(renderObj, convertChildren, convertSiblings, shareParent, shareSibling, true, clearFirst, newGuid);
			}

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			protected override object InternalGetProp(RenderObject renderObject, int member)
			{
				// Objects that are not placed in a cell fall straight through to the base lookup.
				TableCell TableCell_Renamed = renderObject.TableCellInt;

				if (TableCell_Renamed == null)
				{
					return(base.InternalGetProp(renderObject, member));
				}

				//** highest precedence: TableCell ...

				object value_Renamed = TableCell_Renamed.Style.GetKeptProps(member);
				if (value_Renamed != null)
				{
					return value_Renamed;
				}

				// User groups outrank the cell's column and row. The first group in collection
				// order that keeps the member wins.
				ArrayList intersectedUserCellGroups = UserCellGroups.Intersection(TableCell_Renamed.Row, TableCell_Renamed.Col);
				if (intersectedUserCellGroups != null)
				{
					foreach (UserCellGroup UserCellGroup_Renamed in intersectedUserCellGroups)
					{
                        value_Renamed = UserCellGroup_Renamed.Style.GetKeptProps(member);
						if (value_Renamed != null)
						{
							return value_Renamed;
						}
					}
				}

				// Column styles are checked before row styles, so a column value overrides a row
				// value for the same member.
				TableCol TableCol_Renamed = Cols.FindCol(TableCell_Renamed.Col);
				if (TableCol_Renamed != null)
				{
					value_Renamed = TableCol_Renamed.Style.GetKeptProps(member);
					if (value_Renamed != null)
					{
						return value_Renamed;
					}
				}
				
				intersectedUserCellGroups = ColGroups.GetGroupsForPos(TableCell_Renamed.Col);
				if (intersectedUserCellGroups != null)
				{
					foreach (TableVectorGroup TableVectorGroup_Renamed in intersectedUserCellGroups)
					{
						value_Renamed = TableVectorGroup_Renamed.Style.GetKeptProps(member);
						if (value_Renamed != null)
						{
							return value_Renamed;
						}
					}
				}

				TableRow TableRow_Renamed = Rows.FindRow(TableCell_Renamed.Row);
				if (TableRow_Renamed != null)
				{
					value_Renamed = TableRow_Renamed.Style.GetKeptProps(member);
					if (value_Renamed != null)
					{
						return value_Renamed;
					}
				}
				
				intersectedUserCellGroups = RowGroups.GetGroupsForPos(TableCell_Renamed.Row);
				if (intersectedUserCellGroups != null)
				{
					foreach (TableVectorGroup TableVectorGroup_Renamed in intersectedUserCellGroups)
					{
						value_Renamed = TableVectorGroup_Renamed.Style.GetKeptProps(member);
						if (value_Renamed != null)
						{
							return value_Renamed;
						}
					}
				}

				//**	lowest precedence ... our style
				
				return(base.InternalGetProp(renderObject, member));
			}		
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			protected override object InternalGetCellProp(RenderObject renderObject, int member)
			{
				// Works the same way as InternalGetProp but reads SellaRex, and also checks the
				// table's own SellaRex just before the base lookup.
				TableCell TableCell_Renamed = renderObject.TableCellInt;

				if (TableCell_Renamed == null)
				{
					return(base.InternalGetCellProp(renderObject, member));
				}

				//** highest precedence: TableCell ...

				object value_Renamed = TableCell_Renamed.SellaRex.GetKeptProps(member);
				if (value_Renamed != null)
				{
					return value_Renamed;
				}

				ArrayList intersectedUserCellGroups = UserCellGroups.Intersection(TableCell_Renamed.Row, TableCell_Renamed.Col);
				if (intersectedUserCellGroups != null)
				{
					foreach (UserCellGroup UserCellGroup_Renamed in intersectedUserCellGroups)
					{					
						value_Renamed = UserCellGroup_Renamed.SellaRex.GetKeptProps(member);
						if (value_Renamed != null)
						{
							return value_Renamed;
						}
					}
				}

				TableCol TableCol_Renamed = Cols.FindCol(TableCell_Renamed.Col);
				if (TableCol_Renamed != null)
				{
					value_Renamed = TableCol_Renamed.SellaRex.GetKeptProps(member);
					if (value_Renamed != null)
					{
						return value_Renamed;
					}
				}
				
				intersectedUserCellGroups = ColGroups.GetGroupsForPos(TableCell_Renamed.Col);
				if (intersectedUserCellGroups != null)
				{
					foreach (TableVectorGroup TableVectorGroup_Renamed in intersectedUserCellGroups)
					{
						value_Renamed = TableVectorGroup_Renamed.SellaRex.GetKeptProps(member);
						if (value_Renamed != null)
						{
							return value_Renamed;
						}
					}
				}

				TableRow TableRow_Renamed = Rows.FindRow(TableCell_Renamed.Row);
				if (TableRow_Renamed != null)
				{
					value_Renamed = TableRow_Renamed.SellaRex.GetKeptProps(member);
					if (value_Renamed != null)
					{
						return value_Renamed;
					}
				}
				
				intersectedUserCellGroups = RowGroups.GetGroupsForPos(TableCell_Renamed.Row);
				if (intersectedUserCellGroups != null)
				{
					foreach (TableVectorGroup TableVectorGroup_Renamed in intersectedUserCellGroups)
					{
						value_Renamed = TableVectorGroup_Renamed.SellaRex.GetKeptProps(member);
						if (value_Renamed != null)
						{
							return value_Renamed;
						}
					}
				}

				// Reading SellaRex creates the table's cell style if it does not yet exist.
				value_Renamed = SellaRex.GetKeptProps(member);
				if (value_Renamed != null)
				{
					return value_Renamed;
				}

				//**	lowest precedence ... our style
				
				return(base.InternalGetCellProp(renderObject, member));
			}
#endif
			/// <summary>
			/// Return true if RenderTable style object instances can be shared with children.
			/// </summary>
			protected virtual bool CanShareStyles()
			{
				// Always false, so children get their own style instances.
				return(false);
			}
			/// <summary>
			/// Return the RenderObject at (row, col);
			/// </summary>
			/// <param name="row">
			/// The zero-based row to be returned.
			/// </param>
			/// <param name="col">
			/// The zero-based column to be returned.
			/// </param>
			internal RenderObject RenderObjectAt(int row, int col)
			{
				TableCell TableCell_Renamed = _Cells[row, col];

				if (TableCell_Renamed != null)
				{
					return(TableCell_Renamed.RenderObject);
				}

				return(null);
			}
			/// <summary>
			/// Return the style object applied to cell at (row, col).
			/// </summary>
			/// <param name="row">
			/// The zero-based row of the cell in question.
			/// </param>
			/// <param name="col">
			/// The zero-based column of the cell in question.
			/// </param>
			/// <returns>
			/// The style object applied to (row, col).
			/// </returns>
			internal Style StyleAt(int row, int col)
			{
				// When a cell exists, its style is returned even if it leaves members unset. The
				// rest of the order matches InternalGetProp, but only the first matching group is
				// used.
				TableCell TableCell_Renamed = _Cells[row, col];

				if (TableCell_Renamed != null)
				{
					return(TableCell_Renamed.Style);
				}

				ArrayList intersectedUserCellGroups = UserCellGroups.Intersection(row, col);

				if (intersectedUserCellGroups != null)
				{
					return ((UserCellGroup)intersectedUserCellGroups[0]).Style;
				}

				TableCol col2 = Cols.FindCol(col);

				if (col2 != null)
				{
					return col2.Style;
				}

				intersectedUserCellGroups = ColGroups.GetGroupsForPos(col);

				if (intersectedUserCellGroups != null)
				{
					return ((TableVectorGroup)intersectedUserCellGroups[0]).Style;
				}

				TableRow row2 = Rows.FindRow(row);

				if (row2 != null)
				{
					return row2.Style;
				}

				intersectedUserCellGroups = RowGroups.GetGroupsForPos(row);

				if (intersectedUserCellGroups != null)
				{
					return ((TableVectorGroup)intersectedUserCellGroups[0]).Style;
				}

				return(Style);
			}
			// the older engine's overrides (margins, deep copy, property lookup, copy marking): the newer
			// RenderObject has none of these hooks; AssignFrom and TableCell's IStyleOwner take their place
#if OLDER_ENGINE
			/// <summary>
			/// Faciliatate deep copying of reference-typed properties.
			/// </summary>
			/// <param name="gc">
			/// The deep copy opertion GC.
			/// </param>
			internal override void Mark(C1PrintDocument.gt gc)
			{
				// The cell style, cells, rows, columns, groups and user groups are all marked so
				// the copy reaches every style they own.
				base.Mark(gc);

				if (_SellaRex != null)
				{
					gc.Mark(_SellaRex);
				}

				foreach (TableCell TableCell_Renamed in (IEnumerable)_Cells)
				{
					TableCell_Renamed.Mark(gc);
				}

				foreach (TableVector TableVector_Renamed in (IEnumerable)_Rows)
				{
					TableVector_Renamed.Mark(gc);
				}

				foreach (TableVector TableVector_Renamed in (IEnumerable)_Cols)
				{
					TableVector_Renamed.Mark(gc);
				}

				foreach (TableVectorGroup TableVectorGroup_Renamed in (IEnumerable)_RowGroups)
				{
					TableVectorGroup_Renamed.Mark(gc);
				}

				foreach (TableVectorGroup TableVectorGroup_Renamed in (IEnumerable)_ColGroups)
				{
					TableVectorGroup_Renamed.Mark(gc);
				}

				foreach (UserCellGroup UserCellGroup_Renamed in _UserCellGroups)
				{
					UserCellGroup_Renamed.Mark(gc);
				}
			}
#endif

			/// <summary>
			///	<note type="caution">
			///		<para>Use this property instead of other forms of table sizing mode.</para>
			///	</note>
			/// </summary>
			public TableSizingModeEnum RowSizingMode
			{
				get
				{
					return(_RowSizingMode);
				}
				set
				{
					_RowSizingMode = value;
				}
			}

			/// <summary>
			///	<note type="caution">
			///		<para>Use this property instead of other forms of table sizing mode.</para>
			///	</note>
			/// </summary>
			public TableSizingModeEnum ColumnSizingMode
			{
				get
				{
					return(_ColSizingMode);
				}
				set
				{
					_ColSizingMode = value;
				}
			}

			/// <summary>
			///	<note type="caution">
			///		<para>Do not add and remove items from this collection. Use the collection's 
			///		<see cref="C1.FenleVelClient.TableCellCollection.Count">Count</see> 
			///		property, the collection's 
			///		<see cref="C1.FenleVelClient.TableCellCollection.SetRowCol">SetRowCol</see> method, and the 
			///		<see cref="C1.FenleVelClient.TableCell">TableCell</see>'s RowSpan and ColSpan properties.</para>
			///	</note>
			/// </summary>
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public TableRowCollection Rows
			{
				get
				{
					return(_Rows);
				}
			}

			/// <summary>
			///	<note type="caution">
			///		<para>Do not add and remove items from this collection. Use the collection's 
			///		<see cref="C1.FenleVelClient.TableCellCollection.Count">Count</see> 
			///		property, the collection's 
			///		<see cref="C1.FenleVelClient.TableCellCollection.SetRowCol">SetRowCol</see> method, and the 
			///		<see cref="C1.FenleVelClient.TableCell">TableCell</see>'s RowSpan and ColSpan properties.</para>
			///	</note>
			/// </summary>
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public TableColCollection Cols
			{
				get
				{
					return(_Cols);
				}
			}

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public TableVectorGroupCollection RowGroups
			{
				get
				{
					return(_RowGroups);
				}
			}

			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public TableVectorGroupCollection ColGroups
			{
				get
				{
					return(_ColGroups);
				}
			}
			
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public TableCellCollection Cells
			{
				get
				{
					return(_Cells);
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public UserCellGroupCollection UserCellGroups
			{
				get
				{
					return(_UserCellGroups);
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public Style SellaRex
			{
				get
				{
					if (_SellaRex == null)
					{
						// Created on first read, so reading this property makes
						// ShouldSerializeSellaRex depend on its content.
						_SellaRex = Style.StyleCreate(this);
					}
					return(_SellaRex);
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public bool VertPageHeaderOnFirstPage
			{
				get
				{
					// The flag stores the inverse of the property, so a cleared bit, which is the
					// default, means true.
					return(!GetFlag(HEADER_NONREPEATING));
				}
				set
				{
					SetFlag(HEADER_NONREPEATING, !value);
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public bool HorzPageHeaderOnFirstPage
			{
				get
				{
					return(!GetFlag(HEADER_HORZ_REPEATING));
				}
				set
				{
					SetFlag(HEADER_HORZ_REPEATING, !value);
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public bool VertPageFooterOnLastPage
			{
				get
				{
					return(!GetFlag(FOOTER_NONREPEATING));
				}
				set
				{
					SetFlag(FOOTER_NONREPEATING, !value);
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public bool HorzPageFooterOnLastPage
			{
				get
				{
					return(!GetFlag(FOOTER_HORZ_REPEATING));
				}
				set
				{
					SetFlag(FOOTER_HORZ_REPEATING, !value);
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public bool RepeatGridLinesVert
			{
				get
				{
					// RepeatGridLinesVert uses the HEADER_VERT_REPEATING bit and
					// RepeatGridLinesHorz uses the FOOTER_VERT_REPEATING bit; the names of the
					// constants do not match the properties.
					return(GetFlag(HEADER_VERT_REPEATING));
				}
				set
				{
					SetFlag(HEADER_VERT_REPEATING, value);
				}
			}
			/// <include file='Doc/RenderTable.xml' path='RenderTable/Test/StretchColumns/Normal/*' />
			public bool RepeatGridLinesHorz
			{
				get
				{
					return(GetFlag(FOOTER_VERT_REPEATING));
				}
				set
				{
					SetFlag(FOOTER_VERT_REPEATING, value);
				}
			}
		}
}
