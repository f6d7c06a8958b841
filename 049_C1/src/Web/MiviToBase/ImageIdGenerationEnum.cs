/*
 * Image id generation choices: Unique is zero and Application is one.
 */
namespace C1.Web.MiviToBase
{
	internal enum ImageIdGenerationEnum 
	{
		Unique,
		Application
	}

}
