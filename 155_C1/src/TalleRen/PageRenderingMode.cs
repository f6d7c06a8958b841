/*
 * Default is zero; AsMetafiles is 1 and ReflowableDocument is 2.
 */
namespace C1.TalleRen
{
	public enum PageRenderingMode
	{
		Default,
		AsMetafiles,
		ReflowableDocument
	}

}
