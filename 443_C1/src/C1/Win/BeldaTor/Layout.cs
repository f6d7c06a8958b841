using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.BeldaTor
{
	/// <summary>
	/// Describes a column in page layout.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageColumn
	{
		/// <summary>
		/// Width and spacing are in twips, so 1440 twips make one inch. Both are fixed once the
		/// object is constructed.
		/// </summary>
		double _width;
		double _spacing;

		/// <summary>
		/// Initializes a new instance of the <see cref="PageColumn"/> class.
		/// </summary>
		/// <param name="width">Width of the column in twips.</param>
		/// <param name="spacing">Spacing between this and next columns in twips.</param>
		public PageColumn(double width, double spacing)
		{
			_width = width;
			_spacing = spacing;
		}

		/// <summary>
		/// Width of the column in twips.
		/// </summary>
		public double Width
		{
			get { return _width; }
		}

		/// <summary>
		/// Spacing between this and next columns in twips.
		/// </summary>
		public double Spacing
		{
			get { return _spacing; }
		}
	}

	/// <summary>
	/// A collection of <see cref="PageColumn"/> objects.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageColumnCollection : Collection<PageColumn>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PageColumnCollection"/> class.
		/// </summary>
		public PageColumnCollection()
		{
		}
	}

	/// <summary>
	/// Defines the layout options of a <see cref="BeldaTor"/>.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageLayout : OwnedObject, IRenderObjectOwner, IDocumentObjectOwner
	{
		/// <summary>
		/// The header, footer and watermark are owned by this layout through their Owner property;
		/// the page settings and columns are not.
		/// </summary>
		C1PageSettings _pageSettings;
		PageColumnCollection _columns;
		RenderObject _pageHeader;
		RenderObject _pageFooter;
		RenderObject _watermark;

		#region Object Model

		/// <summary>
		/// Initializes a new instance of the <see cref="PageLayout"/> class.
		/// </summary>
		public PageLayout()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PageLayout"/> class.
		/// </summary>
		/// <param name="pageSettings">The page settings.</param>
		public PageLayout(C1PageSettings pageSettings)
		{
			// The settings instance is stored as it is, not copied, so changes made through the
			// caller's reference show up here.
			this.PageSettings = pageSettings;
		}

		/// <summary>
		/// Checks that a <see cref="RenderObject"/> can be assigned to this <see cref="PageLayout"/>.
		/// </summary>
		/// <param name="curValue">The curent <see cref="RenderObject"/>.</param>
		/// <param name="newValue">The new <see cref="RenderObject"/>.</param>
		private void CheckRenderObject(RenderObject curValue, RenderObject newValue)
		{
			// no change
			if (curValue == newValue)
				return;

			// 1. check owner, should not be owned by any other
			if (newValue != null)
			{
				// An object that already has an owner cannot be attached here, whether the owner
				// is another layout or another part of the document.
				if (newValue.Owner != null)
					throw new ArgumentException(DevStrings.ObjectAlreadyAddedToDocument);
			}

			// 2. should not User the same RenderObject in different subsection (same instance)
			if (newValue != null)
			{
				// The same instance cannot fill two slots. For example, the current header cannot
				// also be set as the footer, because one Owner field cannot be shared between two
				// slots.
				if (newValue == _pageHeader || newValue == _pageFooter || newValue == _watermark)
					throw new ArgumentException(DevStrings.ObjectAlreadyAddedToDocument);
			}
		}

		#endregion

		#region OwnedObject overrides

		/// <summary>
		/// Implementation of <see cref="OwnedObject.CreateSame"/> method.
		/// </summary>
		/// <returns></returns>
		public override object CreateSame()
		{
			return new PageLayout();
		}

		/// <summary>
		/// Copies the <paramref name="source"/> object to this object.
		/// </summary>
		/// <param name="source"></param>
		public override void AssignFrom(object source)
		{
			// Only the page settings and columns are copied; the header, footer and watermark are
			// never copied. A source that is not a PageLayout leaves this object unchanged.
			PageLayout layout = source as PageLayout;

			if (layout != null)
			{
				// page settings
				if (layout._pageSettings == null)
					_pageSettings = null;
				else if (_pageSettings == null)
					_pageSettings = layout._pageSettings.Clone();
				else
					_pageSettings.AssignFrom(layout._pageSettings);

				// columns
				if (layout._columns == null)
					_columns = null;
				else
				{
					// Reading Columns creates the collection if it is missing. The PageColumn
					// instances are shared with the source, which works because they are
					// immutable.
					Columns.Clear();
					foreach (PageColumn column in layout.Columns)
						Columns.Add(column);
				}
			}
		}

		#endregion

		#region IDocumentObject

		/// <summary>
		/// Implementation of <see cref="IRenderObjectOwner.FindRenderObject"/> method.
		/// </summary>
		/// <param name="name">Name of <see cref="RenderObject"/> to find.</param>
		/// <returns><see cref="RenderObject"/> with the spcified name, or null if not found.</returns>
		public RenderObject FindRenderObject(string name)
		{
			// The search order is header, then footer, then watermark, each with its descendants.
			// When names are duplicated, the first match in this order wins.
			if (_pageHeader != null)
			{
				if (_pageHeader.Name == name)
					return _pageHeader;
				RenderObject childObject = _pageHeader.FindChildObject(name);
				if (childObject != null)
					return childObject;
			}
			if (_pageFooter != null)
			{
				if (_pageFooter.Name == name)
					return _pageFooter;
				RenderObject childObject = _pageFooter.FindChildObject(name);
				if (childObject != null)
					return childObject;
			}
			if (_watermark != null)
			{
				if (_watermark.Name == name)
					return _watermark;
				RenderObject childObject = _watermark.FindChildObject(name);
				if (childObject != null)
					return childObject;
			}
			return null;
		}

		/// <summary>
		/// Implementation of <see cref="IDocumentObject.Document"/> property.
		/// </summary>
		public BeldaTor Document
		{
			get
			{
				if (Owner != null)
					return Owner.Document;
				return null;
			}
		}
		
		/// <summary>
		/// Implementation of <see cref="IDocumentObject.Owner"/> property.
		/// <para>If you need to change the <b>Owner</b> of this object, just set this property.</para>
		/// </summary>
		public new IDocumentObjectOwner Owner
		{
			get
			{
				// The cast throws InvalidCastException if the base owner is anything other than
				// PageLayouts; a null owner still casts to null.
				return (PageLayouts)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the <see cref="PageHeader"/> object for this <see cref="PageLayout"/>.
		/// Sets to null if no page header specified for this <see cref="PageLayout"/>.
		/// </summary>
		public RenderObject PageHeader
		{
			get { return _pageHeader; }
			set
			{
				// The check runs before any state changes, so a rejected value leaves both the old
				// and the new object untouched.
				CheckRenderObject(_pageHeader, value);
				// Detach the previous object first so it can be attached somewhere else later.
				if (_pageHeader != null)
					_pageHeader.Owner = null;

				_pageHeader = value;

				if (_pageHeader != null)
					_pageHeader.Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="PageFooter"/> object for this <see cref="PageLayout"/>.
		/// Sets to null if no page footer specified for this <see cref="PageLayout"/>.
		/// </summary>
		public RenderObject PageFooter
		{
			get { return _pageFooter; }
			set
			{
				CheckRenderObject(_pageFooter, value);
				if (_pageFooter != null)
					_pageFooter.Owner = null;

				_pageFooter = value;

				if (_pageFooter != null)
					_pageFooter.Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="Watermark"/> object for this <see cref="PageLayout"/>.
		/// Sets to null if watermark is not used with this <see cref="PageLayout"/>.
		/// </summary>
		public RenderObject Watermark
		{
			get { return _watermark; }
			set
			{
				CheckRenderObject(_watermark, value);
				if (_watermark != null)
					_watermark.Owner = null;

				_watermark = value;

				if (_watermark != null)
					_watermark.Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="C1PageSettings"/> of this <see cref="PageLayout"/>.
		/// Sets to null if the <see cref="C1PageSettings"/> of this <see cref="PageLayout"/> is not used.
		/// </summary>
		public C1PageSettings PageSettings
		{
			get { return _pageSettings; }
			set { _pageSettings = value; }
		}

		/// <summary>
		/// Gets the flat that indicates if this layout should be rendered in multiple columns.
		/// </summary>
		public bool HasColumns
		{
			// Reports on the field, not on Columns, so checking it never creates an empty
			// collection.
			get { return _columns != null && _columns.Count > 0; }
		}

		/// <summary>
		/// Gets the <see cref="PageColumnCollection"/> containing column infomration.
		/// </summary>
		public PageColumnCollection Columns
		{
			get
			{
				// Created on first access, so reading this property makes HasColumns depend only
				// on Count.
				if (_columns == null)
					_columns = new PageColumnCollection();
				return _columns;
			}
		}

		#endregion
	}

	/// <summary>
	/// Holds the <see cref="PageLayout"/> objects of a section, one for each kind of page.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageLayouts : OwnedObject, IDocumentObjectOwner
	{
		/// <summary>
		/// One slot per value of PageLayoutKindEnum, indexed by the value cast to int. This only
		/// works if the enum values run from 0 upward with no gaps.
		/// </summary>
		PageLayout[] _layouts = new PageLayout[Enum.GetValues(typeof(PageLayoutKindEnum)).Length];

		#region Object Model

		/// <summary>
		/// Initializes a new instance of the <see cref="PageLayouts"/> class.
		/// </summary>
		public PageLayouts()
		{
			// Only Default is populated at construction; the other kinds stay null until set, and
			// null means that kind has no distinct layout.
			this[PageLayoutKindEnum.Default] = new PageLayout();
		}

		#endregion

		#region OwnedObject overrides

		/// <summary>
		/// Implementation of <see cref="OwnedObject.CreateSame"/> method.
		/// </summary>
		/// <returns></returns>
		public override object CreateSame()
		{
			return new PageLayouts();
		}

		/// <summary>
		/// Copies the <paramref name="source"/> object to this object.
		/// </summary>
		/// <param name="source"></param>
		public override void AssignFrom(object source)
		{
			// Each slot is matched by index. A null slot in the source clears and detaches the
			// matching slot here, and other slots are assigned in place so existing instances are
			// reused.
			PageLayouts layouts = source as PageLayouts;

			if (layouts != null)
			{
				for (int i = 0; i < layouts._layouts.Length; i++)
				{
					PageLayout layout = layouts._layouts[i];
					if (layout == null)
					{
						if (_layouts[i] != null)
						{
							_layouts[i].Owner = null;
							_layouts[i] = null;
						}
					}
					else
					{
						if (this[(PageLayoutKindEnum)i] == null)
							this[(PageLayoutKindEnum)i] = new PageLayout();
						this[(PageLayoutKindEnum)i].AssignFrom(layout);
					}
				}
			}
		}

		#endregion

		#region IDocumentObject

		/// <summary>
		/// Implementation of <see cref="IRenderObjectOwner.FindRenderObject"/> method.
		/// </summary>
		/// <param name="name">Name of <see cref="RenderObject"/> to find.</param>
		/// <returns><see cref="RenderObject"/> with the spcified name, or null if not found.</returns>
		public RenderObject FindRenderObject(string name)
		{
			// Slots are searched in enum index order, and the first layout that returns a match
			// wins.
			foreach (PageLayout layout in _layouts)
			{
				if (layout != null)
				{
					RenderObject obj = layout.FindRenderObject(name);
					if (obj != null)
						return obj;
				}
			}
			return null;
		}

		/// <summary>
		/// Implementation of <see cref="IDocumentObject.Document"/> property.
		/// </summary>
		public BeldaTor Document
		{
			get
			{
				if (Owner != null)
					return Owner.Document;
				return null;
			}
		}

		/// <summary>
		/// Implementation of <see cref="IDocumentObject.Owner"/> property.
		/// <para>If you need to change the <b>Owner</b> of this object, just set this property.</para>
		/// </summary>
		public new RenderSection Owner
		{
			get
			{
				return (RenderSection)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}

		#endregion

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object of the specified kind.
		/// </summary>
		public PageLayout this[PageLayoutKindEnum kind]
		{
			get { return _layouts[(int)kind]; }
			set 
			{
				// Assigning the same instance again is a no-op, so it does not detach and then
				// reattach the object.
				if (_layouts[(int)kind] == value)
					return;

				// The replaced layout is detached, leaving it free to be added elsewhere.
				if (_layouts[(int)kind] != null)
					_layouts[(int)kind].Owner = null;

				_layouts[(int)kind] = value;

				if (_layouts[(int)kind] != null)
					_layouts[(int)kind].Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object for the first page of the section.
		/// Sets to null if the first page of the section does not have distinct page layout.
		/// </summary>
		public PageLayout FirstPage
		{
			get { return this[PageLayoutKindEnum.FirstPage]; }
			set { this[PageLayoutKindEnum.FirstPage] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object for the last page of the section.
		/// Sets to null if the last page of the section does not have distinct page layout.
		/// </summary>
		public PageLayout LastPage
		{
			get { return this[PageLayoutKindEnum.LastPage]; }
			set { this[PageLayoutKindEnum.LastPage] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object for the pages with even page numbers.
		/// Sets to null if the pages with even numbers do not have distinct page layout.
		/// </summary>
		public PageLayout EvenPages
		{
			get { return this[PageLayoutKindEnum.EvenPages]; }
			set { this[PageLayoutKindEnum.EvenPages] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object for the pages with odd page numbers.
		/// Sets to null if the pages with odd numbers do not have distinct page layout.
		/// </summary>
		public PageLayout OddPages
		{
			get { return this[PageLayoutKindEnum.OddPages]; }
			set { this[PageLayoutKindEnum.OddPages] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object for all the pages in the section.
		/// Sets to null if the pages do not have default page layout.
		/// </summary>
		public PageLayout Default
		{
			get { return this[PageLayoutKindEnum.Default]; }
			set { this[PageLayoutKindEnum.Default] = value; }
		}
	}
}
