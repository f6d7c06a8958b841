/*
 * Returns the unmanaged size of T in bytes, falling back to marshalling a TypeSizeProxy holding
 * default(T) when Utils.SizeOf throws ArgumentException for the type.
 */
using System;
using System.Runtime.InteropServices;

namespace C1.DataEngine
{
	internal static partial class Utils
	{
		/// <summary>
		/// SizeCalculator based on https://stackoverflow.com/questions/1889197/c-sharp-get-size-of-generic-type-t
		/// </summary>
		internal static class SizeCalculator
		{
			public static int SizeOf<T>()
			{
				try
				{
					return Utils.SizeOf(typeof(T));
				}
				catch (ArgumentException)
				{
					var proxy = new TypeSizeProxy<T>();
					proxy.PublicField = default(T);
					return Marshal.SizeOf(proxy);
				}
			}
		}
	}
}
