/*
 * A render object with no content of its own, used only for its size or its break setting. Each
 * public constructor passes a null document to the document constructor, then sets Width, Height
 * or BreakAfter.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.Drawing.Design;
using SmartAssembly.Attributes;


namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	internal class RenderEmpty : RenderObject
	{
		public RenderEmpty() : this((C1PrintDocument) null)
		{
		}

		public RenderEmpty(Unit width, Unit height) : this((C1PrintDocument)null)
		{
			Width = width;
			Height = height;
		}

		public RenderEmpty(Unit height) : this((C1PrintDocument) null)
		{
			Height = height;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEmpty(C1PrintDocument document) : base(document)
		{}
	
		public RenderEmpty(BreakEnum brk) : this((C1PrintDocument)null)
		{
			BreakAfter = brk;
		}

		/// <summary>
		/// The clone is tied to this object's Document, which may be null.
		/// </summary>
		protected override RenderObject CreateSame()
		{
			return new RenderEmpty(Document);
		}
	} // RenderEmpty class
} // C1.FenleVelClient
