/*
 * Describes how one kind of page is laid out: page settings, an optional column list, and three
 * render object slots for the header, footer and watermark. Each slot takes ownership of the
 * object placed in it and releases the object it replaces, and an object that already has an owner
 * is rejected. PageLayouts keeps one layout per PageLayoutKindEnum value, owns those layouts the
 * same way, and is itself owned by a RenderSection, which is how both classes reach the document.
 * AssignFrom transfers settings and columns, and a name search walks the header, footer and
 * watermark trees.
 */
using System;
using System.ComponentModel;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageLayout : OwnedObject, IRenderObjectOwner, IDocumentObjectOwner
	{
		/// <summary>
		/// Stored by reference when set through PageSettings, but AssignFrom clones or copies into
		/// it rather than sharing the source's instance.
		/// </summary>
		private C1PageSettings _pageSettings;
		/// <summary>
		/// Created on the first read of Columns; to HasColumns, null and empty both mean no
		/// columns.
		/// </summary>
		private PageColumnCollection _columns;
		private RenderObject _pageHeader;
		private RenderObject _pageFooter;
		private RenderObject _watermark;

		public PageLayout()
		{
		}

		public PageLayout(C1PageSettings pageSettings)
		{
			PageSettings = pageSettings;
		}

		/// <summary>
		/// Validates a value for one of the three slots before the setter changes anything, so a
		/// rejected value leaves the old object attached. Reassigning the current value passes. Any
		/// other object that already has an owner, or that already sits in another slot of this
		/// layout, throws ArgumentException.
		/// </summary>
		private void CheckRenderObject(RenderObject curValue, RenderObject newValue)
		{
			if (curValue == newValue)
				return;

			if (newValue != null && newValue.Owner != null)
				throw new ArgumentException(Strings.PageLayout.ObjectAlreadyAddedToDocument);

			if (newValue != null && (newValue == _pageHeader || newValue == _pageFooter || newValue == _watermark))
				throw new ArgumentException(Strings.PageLayout.ObjectAlreadyAddedToDocument);
		}

		public override object CreateSame()
		{
			return new PageLayout();
		}

		public override void AssignFrom(object source)
		{
			PageLayout pl = source as PageLayout;

			if (pl != null)
			{
				// Settings are cloned when this side has none and copied into the existing
				// instance otherwise. Header, footer and watermark are not touched by this copy.
				if (pl._pageSettings == null)
					_pageSettings = null;
				else if (_pageSettings == null)
					_pageSettings = pl._pageSettings.Clone();
				else
					_pageSettings.AssignFrom(pl._pageSettings);

				if (pl._columns == null)
					_columns = null;
				else
				{
					// Reading Columns creates this side's collection if needed. The PageColumn
					// objects are added by reference and expose only getters.
					Columns.Clear();
					foreach (PageColumn c in pl.Columns)
						Columns.Add(c);
				}
			}
		}

		/// <summary>
		/// Returns the first match in the order header, footer, watermark, checking each root's own
		/// name before its descendants; returns null when no slot holds the name.
		/// </summary>
		public RenderObject FindRenderObject(string name)
		{
			if (_pageHeader != null)
			{
				if (_pageHeader.Name == name)
					return _pageHeader;

				RenderObject obj = _pageHeader.FindChildObject(name);

				if (obj != null)
					return obj;
			}

			if (_pageFooter != null)
			{
				if (_pageFooter.Name == name)
					return _pageFooter;

				RenderObject obj = _pageFooter.FindChildObject(name);

				if (obj != null)
					return obj;
			}

			if (_watermark != null)
			{
				if (_watermark.Name == name)
					return _watermark;

				RenderObject obj = _watermark.FindChildObject(name);

				if (obj != null)
					return obj;
			}

			return null;
		}

		public BeldaTor Document
		{
			get { return Owner == null ? null : Owner.Document; }
		}

		/// <summary>
		/// The setter accepts any IDocumentObjectOwner, but the getter casts to PageLayouts, so an
		/// owner of any other type makes reading this property throw InvalidCastException.
		/// </summary>
		public new IDocumentObjectOwner Owner
		{
			get { return (PageLayouts)base.Owner; }
			internal set { base.Owner = value; }
		}
		
		public RenderObject PageHeader
		{
			get { return _pageHeader; }
			set
			{
				// The order matters: validate first, then detach the old object, then attach the
				// new one. A null value just empties the slot. The footer and watermark setters
				// follow the same steps.
				CheckRenderObject(_pageHeader, value);

				if (_pageHeader != null)
					_pageHeader.Owner = null;

				_pageHeader = value;

				if (_pageHeader != null)
					_pageHeader.Owner = this;
			}
		}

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

		public C1PageSettings PageSettings
		{
			get { return _pageSettings; }
			set
			{
				// No ownership change happens here; the instance is kept exactly as given.
				_pageSettings = value;
			}
		}
		
		public bool HasColumns
		{
			// Checks the field rather than Columns, so asking does not create an empty collection.
			get { return _columns == null ? false : _columns.Count > 0; }
		}

		public PageColumnCollection Columns
		{
			get
			{
				if (_columns == null)
					_columns = new PageColumnCollection();

				return _columns;
			}
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageLayouts : OwnedObject, IDocumentObjectOwner
	{
		/// <summary>
		/// One slot per PageLayoutKindEnum value, indexed by the value cast to int, so each enum
		/// value must lie between 0 and the count minus one. For example, five values give slots 0
		/// to 4.
		/// </summary>
		private PageLayout[] _layouts = new PageLayout[Enum.GetValues(typeof(PageLayoutKindEnum)).Length];

		public PageLayouts()
		{
			// A new set always starts with a Default layout that it owns; the other slots stay
			// null.
			this[PageLayoutKindEnum.Default] = new PageLayout();
		}

		public override object CreateSame()
		{
			return new PageLayouts();
		}

		/// <summary>
		/// Slots that are empty in the source are cleared and detached here; filled ones are copied
		/// into this side's slot, which is created first if it is empty.
		/// </summary>
		public override void AssignFrom(object source)
		{
			PageLayouts pls = source as PageLayouts;

			if (pls != null)
			{
				for (int i = 0; i < pls._layouts.Length; i++)
				{
					PageLayout pl = pls._layouts[i];

					if (pl == null)
					{
						if (_layouts[i] != null)
						{
							_layouts[i].Owner = null;
							_layouts[i] = null;
						}
					}
					else
					{
						if (_layouts[i] == null)
							this[(PageLayoutKindEnum)i] = new PageLayout();
						// A filled slot keeps its existing PageLayout object and receives the
						// source's content, so the source's layouts are never moved into this set.
						this[(PageLayoutKindEnum)i].AssignFrom(pl);
					}
				}
			}
		}

		/// <summary>
		/// Scans the slots in index order, skips empty ones, and returns the first hit from any
		/// layout.
		/// </summary>
		public RenderObject FindRenderObject(string name)
		{
			for (int i = 0; i < _layouts.Length; i++)
			{
				if (_layouts[i] != null)
				{
					RenderObject obj = _layouts[i].FindRenderObject(name);

					if (obj != null)
						return obj;
				}
			}

			return null;
		}

		public BeldaTor Document
		{
			get { return Owner == null ? null : Owner.Document; }
		}

		public new RenderSection Owner
		{
			get { return (RenderSection)base.Owner; }
			internal set { base.Owner = value; }
		}

		public PageLayout this[PageLayoutKindEnum kind]
		{
			get { return _layouts[(int)kind]; }
			set
			{
				// Reassigning the same layout does nothing, which keeps it from being detached and
				// reattached. Otherwise the old layout loses its owner before the new layout gains
				// this set.
				if (_layouts[(int)kind] == value)
					return;

				if (_layouts[(int)kind] != null)
					_layouts[(int)kind].Owner = null;

				_layouts[(int)kind] = value;

				if (_layouts[(int)kind] != null)
					_layouts[(int)kind].Owner = this;
			}
		}
		
		public PageLayout FirstPage
		{
			get { return this[PageLayoutKindEnum.FirstPage]; }
			set { this[PageLayoutKindEnum.FirstPage] = value; }
		}

		public PageLayout LastPage
		{
			get { return this[PageLayoutKindEnum.LastPage]; }
			set { this[PageLayoutKindEnum.LastPage] = value; }
		}

		public PageLayout EvenPages
		{
			get { return this[PageLayoutKindEnum.EvenPages]; }
			set { this[PageLayoutKindEnum.EvenPages] = value; }
		}

		public PageLayout OddPages
		{
			get { return this[PageLayoutKindEnum.OddPages]; }
			set { this[PageLayoutKindEnum.OddPages] = value; }
		}

		public PageLayout Default
		{
			get { return this[PageLayoutKindEnum.Default]; }
			set { this[PageLayoutKindEnum.Default] = value; }
		}
	}
}
