/*
 * Wraps delegates as IDisposable objects whose action runs at most once, however often Dispose is
 * called; Concat chains two, disposing the first before the second.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.LiveLinq.Utils
{
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[DoNotObfuscate]
	[DoNotPrune]
	class Disposable
	{
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[DoNotPrune]
		public static readonly IDisposable Empty = Create(() => { });

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		public static IDisposable Create(Action dispose)
		{
			return new Anonymous { _dispose = dispose };
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		public static IDisposable Concat(IDisposable a, IDisposable b)
		{
			// A null side is dropped rather than wrapped.
			if (a == null) return b;
			if (b == null) return a;
			return Create(() => { a.Dispose(); b.Dispose(); });
		}

		class Anonymous : IDisposable
		{
			internal Action _dispose;

			public void Dispose()
			{
				if (_dispose != null)
				{
					var dispose = _dispose;
					// Cleared before the call, so a repeated or reentrant Dispose does nothing.
					_dispose = null;
					dispose();
				}
			}
		}
	}
}
