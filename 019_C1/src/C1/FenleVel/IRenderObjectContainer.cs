/*
 * A container of child RenderObjects, indexed by position, with name checks and access to its
 * document part.
 */
namespace C1.FenleVel
{
	internal interface IRenderObjectContainer
	{
		RenderObject RenderObject { get; }

		// indexer for child RenderObjects
		int RenderObjectCount{ get; }
		RenderObject this[int index] { get; }
		int IndexOfRenderObject(RenderObject ro);
		void CheckRenderObjectName(RenderObject ro, string newName);

		IDocumentPart DocumentPart { get; }


	}
}
