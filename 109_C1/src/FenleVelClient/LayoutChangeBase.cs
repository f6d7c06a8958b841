/*
 * Defines markers that request a layout change in a print document: a new page with an optional
 * PageLayout, direction and nesting flag, a new column, a new line, or no break with an optional
 * PageLayout. The base class supplies do-nothing hooks for receiving the document and registering
 * reserved-character allocations. It also supplies a reflection-based Clone that creates the
 * runtime type and lets CloneFrom overrides copy state up the hierarchy. Subclasses holding a
 * PageLayout forward the document to it and register it in the allocation dictionary.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	[C1ClassSerialization(true)]
	internal class LayoutChangeBase : ICloneable
	{
		internal virtual void InjectDocument(C1PrintDocument document)
		{
		}

		internal virtual void AcquireReservedCharsAllocation(C1PrintDocument.ReservedCharsAllocationDictionary dictionary)
		{
		}

		public LayoutChangeBase Clone()
		{
			System.Type type = GetType();
			// Finds a parameterless constructor of the actual subclass, public or not; if a
			// subclass lacks one, ctor is null and Invoke throws NullReferenceException.
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			LayoutChangeBase clone = (LayoutChangeBase)ctor.Invoke(null);
			// The new instance is default-constructed, so all copied state comes from the
			// CloneFrom chain.
			clone.CloneFrom(this);
			return clone;
		}

		public virtual void CloneFrom(LayoutChangeBase src)
		{
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
	}

	internal class LayoutChangeNewPage : LayoutChangeBase
	{
		internal const PageDirectionEnum DefaultDirection = PageDirectionEnum.Default;
		internal const bool DefaultNested = false;

		/// <summary>
		/// Stored so the PageLayout setter can hand it to a newly assigned layout.
		/// </summary>
		[XmlAttribute("Document"), C1Reference]
		private C1PrintDocument document;

		[XmlElement("PageLayout"), C1SerializeContent]
		private PageLayout pageLayout;

		[XmlAttribute("Direction"), DefaultValue(PageDirectionEnum.Default)]
		private PageDirectionEnum direction;

		[DefaultValue(false), XmlAttribute("Nested")]
		private bool nested;

		public LayoutChangeNewPage()
		{
		}

		public LayoutChangeNewPage(PageLayout pageLayout)
		{
			this.pageLayout = pageLayout;
		}

		internal override void InjectDocument(C1PrintDocument document)
		{
			// The document is kept before injecting so a layout assigned later through PageLayout
			// also receives it.
			this.document = document;
			if (pageLayout != null)
				pageLayout.InjectDocument(document);
		}

		internal override void AcquireReservedCharsAllocation(C1PrintDocument.ReservedCharsAllocationDictionary dictionary)
		{
			// Only a present layout is registered; a marker without one adds nothing.
			if (pageLayout != null)
				dictionary.Add(pageLayout);
		}

		public override void CloneFrom(LayoutChangeBase obj)
		{
			LayoutChangeNewPage src = obj as LayoutChangeNewPage;
			if (src != null)
			{
				direction = src.direction;
				nested = src.nested;

				// The layout is copied through its Clone rather than shared by reference; the
				// document reference is not copied, so a fresh clone holds null until
				// InjectDocument is called on it.
				if (src.pageLayout == null)
					pageLayout = null;
				else
					pageLayout = src.pageLayout.Clone();
			}

			base.CloneFrom(obj);
		}

		public PageLayout PageLayout
		{
			set
			{
				pageLayout = value;
				// Passes whatever document is stored, which is null until InjectDocument has run.
				if (pageLayout != null)
					pageLayout.InjectDocument(document);
			}
			get
			{
				return pageLayout;
			}
		}

		public PageDirectionEnum Direction
		{
			set
			{
				direction = value;
			}
			get
			{
				return direction;
			}
		}

		public bool Nested
		{
			set
			{
				nested = value;
			}
			get
			{
				return nested;
			}
		}
	}

	internal class LayoutChangeNewColumn : LayoutChangeBase
	{
		public LayoutChangeNewColumn()
		{
		}
	}

	internal class LayoutChangeNewLine : LayoutChangeBase
	{
		public LayoutChangeNewLine()
		{
		}
	}

	internal class LayoutChangeNoBreak : LayoutChangeBase
	{
		internal const PageDirectionEnum DefaultDirection = PageDirectionEnum.Default;
		internal const bool DefaultNested = false;

		[XmlAttribute("Document"), C1Reference]
		private C1PrintDocument document;

		[XmlElement("PageLayout"), C1SerializeContent]
		private PageLayout pageLayout;

		public LayoutChangeNoBreak()
		{
		}

		public LayoutChangeNoBreak(PageLayout pageLayout)
		{
			this.pageLayout = pageLayout;
		}

		internal override void InjectDocument(C1PrintDocument document)
		{
			this.document = document;
			if (pageLayout != null)
				pageLayout.InjectDocument(document);
		}

		internal override void AcquireReservedCharsAllocation(C1PrintDocument.ReservedCharsAllocationDictionary dictionary)
		{
			if (pageLayout != null)
				dictionary.Add(pageLayout);
		}

		public override void CloneFrom(LayoutChangeBase obj)
		{
			LayoutChangeNoBreak src = obj as LayoutChangeNoBreak;
			if (src != null)
			{
				if (src.pageLayout == null)
					pageLayout = null;
				else
					pageLayout = src.pageLayout.Clone();
			}

			base.CloneFrom(obj);
		}


		public PageLayout PageLayout
		{
			set
			{
				pageLayout = value;
				if (pageLayout != null)
					pageLayout.InjectDocument(document);
			}
			get
			{
				return pageLayout;
			}
		}

	}
}
