using System;
using System.Drawing;

namespace C1.C1PrintDocument.Util
{
	/// <summary>
	/// Хранит дескриптор шрифта Windows, созданный для заданного шрифта, угла поворота, позиции текста и разрешения.
	/// </summary>
    internal class CachedFontHandle : IDisposable
	{
		/// <summary>
		/// These fields form the cache key. HashKey is computed from them once in the constructor,
		/// so they must not change afterwards.
		/// </summary>
		public int ThreadId;
		public int RefCount;
		public Font Font;
		public double TextAngle;
		public TextPositionEnum TextPosition;
		public int DpiX;
		public int DpiY;
		public bool ForceUnderline;
		public int HashKey;
		public Win32.LogFontStruct LogFont;

        /// <summary>
        /// Хэндл шрифта, созданного по LogFont.
        /// </summary>
        public IntPtr FontHandle;

        /// <summary>
        /// Создает объект CachedFontHandle.
        /// </summary>
        public CachedFontHandle(int threadId, Font font, double textAngle, TextPositionEnum textPosition, int dpiX, int dpiY, bool forceUnderline)
		{
			this.ThreadId = threadId;
			this.Font = font;
			// The angle is normalized both here and in GetOrCreate before hashing, so that equal
			// angles produce equal keys.
			this.TextAngle = C1Text.NormalizeAngle(textAngle);
			this.TextPosition = textPosition;
			this.DpiX = dpiX;
			this.DpiY = dpiY;
			this.ForceUnderline = forceUnderline;
			this.RefCount = 0;

			this.HashKey = GetHashCode();

			#region получаем информацию о шрифте -----------------------
			this.LogFont = new Win32.LogFontStruct();
			GraphicsUtil.ghk(font, null, this.LogFont); 

			double textFontDpiFactor;
			switch (textPosition)
			{
				// For sub- and superscript the height is divided by 1.5, giving two thirds of the
				// normal size; for example, 30 becomes 20.
				case TextPositionEnum.Subscript:
					textFontDpiFactor = 1.5;
					break;
				case TextPositionEnum.Superscript:
					textFontDpiFactor = 1.5;
					break;
				default:
					textFontDpiFactor = 1;
					break;
			}

			if (this.ForceUnderline)
			{
				this.LogFont.gpl = 1;
			}

			this.LogFont.gpf = Win32.NativeMethods.iht(this.LogFont.gpf * dpiY / C1Text.gfn / textFontDpiFactor);
			// The angle is multiplied by ten and rounded, so 45 degrees becomes 450.
			this.LogFont.gpi = Win32.NativeMethods.iht(this.TextAngle * 10);
			this.LogFont.gph = Win32.NativeMethods.iht(this.TextAngle * 10);
			
			this.FontHandle = Win32.NativeMethods.igl(this.LogFont);
			#endregion

		}

		~CachedFontHandle()
		{
			Dispose();
		}

		/// <summary>
		/// вычисляет hash-код для кэшируемого шрифта по его параметрам.
		/// </summary>
		/// <returns>хэшкод для кэширующей ячейки</returns>
		static public int ComputeHash(int threadId, Font font, double textAngle, TextPositionEnum textPosition, int dpiX, int dpiY, bool forceUnderline)
		{
            // The angle is truncated before the XOR, so 30.2 and 30.7 hash alike. Equals then
            // tells such entries apart.
            return threadId ^ 
                   font.GetHashCode() ^ 
                   (int)textAngle ^
                   (byte)textPosition ^
                   dpiX ^
                   dpiY ^ 
                   (forceUnderline ? 1 : 0);
		}

		/// <summary>
		/// вычисляет hash-код для кэшируемого шрифта по его параметрам.
		/// </summary>
		public override int GetHashCode()
		{
            return ComputeHash(ThreadId, Font, TextAngle, TextPosition, DpiX, DpiY, ForceUnderline);
		}

		/// <summary>
		/// осуществляет сравнение двух кэшируемых шрифтов по их параметрам.
		/// </summary>
		public override bool Equals(object obj)
		{
			if ( obj == this )
			{
				return true;
			}

			CachedFontHandle other = obj as CachedFontHandle;
			if (other == null)
			{
				return false;
			}    

			return ( ( this.ThreadId == other.ThreadId       ) &&
				( this.Font.Equals(other.Font)    ) &&
				( this.TextAngle == other.TextAngle        ) &&
                ( this.TextPosition == other.TextPosition  ) &&
				( this.DpiX == other.DpiX            ) &&
				( this.DpiY == other.DpiY            ) &&
				( this.ForceUnderline == other.ForceUnderline        )
                );
		}

		/// <summary>
		/// декрементирует счетчик ссылок на этот шрифт
		/// </summary>
		public void Release()
		{
			// Locks the same list GetOrCreate locks, so reference counts never change while
			// eviction is checking them.
			lock(FontHandleCache.CacheEntries)
			{
				this.RefCount--;
			}
		}

		/// <summary>
		/// увеличивает счетчик ссылок на этот шрифт. 
		/// </summary>
		public void AddRef()
		{
			lock(FontHandleCache.CacheEntries)
			{
				this.RefCount++;
			}
		}

		/// <summary>
		/// Освобождает дескриптор шрифта.
		/// </summary>
		public void Dispose()
		{
            // Zeroing the handle makes a second call from the finalizer do nothing. The entry is
            // not removed from the cache here.
            if (FontHandle != IntPtr.Zero)
            {
                Win32.NativeMethods.igi(FontHandle);
                FontHandle = IntPtr.Zero;
            }
		}

	}
}
