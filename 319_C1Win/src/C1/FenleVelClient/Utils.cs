/*
 * Copies whatever remains in source into dest through a 16 KB buffer until Read returns zero, and
 * leaves both streams open.
 */
using System.IO;

namespace C1.FenleVelClient
{
	#region Utils
	class Utils
	{
		#region Copy method.
		[SmartAssembly.Attributes.DoNotObfuscate()]
		internal static void CopyStream(Stream source, Stream dest)
		{
            byte[] buffer = new byte[16384];
			int l;

			while((l = source.Read(buffer, 0, buffer.Length)) != 0)
			{
				dest.Write(buffer, 0, l);
			}
		}
		#endregion
	}
	#endregion
}
