/*
 * Named collection whose items are created as EmbeddedImage and returned as that type by the
 * indexer.
 */
namespace C1.FendaRio.Rdl2008
{
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class EmbeddedImages : C1.FenleVel.NamedCollection
	{
		public EmbeddedImages(C1.FenleVel.ICollectionOwner owner)
			: base(owner)
		{

		}

		protected internal override System.Type GetItemType()
		{
			return typeof(EmbeddedImage);
		}

		new public EmbeddedImage this[int index]
		{
			get { return (EmbeddedImage)GetByIndex(index); }
			set { SetByIndex(index, value); }
		}
	}
}
