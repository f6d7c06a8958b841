/*
 * Hands out native font handles per thread from one shared list, reusing an entry whose hash and
 * every parameter match and raising its reference count, or else building a new entry with a count
 * of 1. Callers pair each returned handle with Release. Entries whose count is zero are disposed
 * only when a new entry is about to be added while the list holds more than MaxCacheSize items.
 * Lookups, eviction and count changes all lock CacheEntries.
 */
using System;
using System.Drawing;
using System.Collections;

namespace C1.C1PrintDocument.Util
{
    internal class FontHandleCache
    {
        /// <summary>
        /// Количество кэшируемых элементов, при превышении которого неиспользуемые элементы удаляются
        /// </summary>
        public const int MaxCacheSize = 100;

        /// <summary>
        /// возвращает CachedFontHandle-объект для текущего потока и заданных параметров шрифта.
        /// Данная функция кэширует объекты типа CachedFontHandle и увеличивает счетчик ссылок на возвращаемый объект.
        /// </summary>
        static public CachedFontHandle GetOrCreate(Font font, double textAngle, TextPositionEnum textPosition, int dpiX, int dpiY, bool forceUnderline)
		{
			int threadId;
			int cacheEntryCode;

            System.Threading.Monitor.Enter(CacheEntries);
            try
            {
                threadId = AppDomain.GetCurrentThreadId();
                // The constructor stores a normalized angle, so the lookup angle must be
                // normalized the same way to match it.
                textAngle = C1Text.NormalizeAngle(textAngle);
                
                cacheEntryCode = CachedFontHandle.ComputeHash(threadId, font, textAngle, textPosition, dpiX, dpiY, forceUnderline);
                foreach (CachedFontHandle existing_item in CacheEntries)
                {
                    // The XOR hash can collide, so a hash match is only a quick filter and every
                    // field is still compared.
                    if (existing_item.HashKey == cacheEntryCode &&
                        existing_item.ThreadId == threadId &&
                        existing_item.Font.Equals(font) &&
                        existing_item.DpiX == dpiX &&
                        existing_item.DpiY == dpiY &&
                        existing_item.ForceUnderline == forceUnderline &&
                        existing_item.TextAngle == textAngle &&
                        existing_item.TextPosition == textPosition
                        )
                    {
                        existing_item.AddRef();
                        return existing_item;
                    }
                }

                // Удаляем из кэша неиспользуемые элементы, пока кэш переполнен.
                int i = 0;
                // Entries still referenced are skipped. Example: 102 entries with the first two
                // unused leaves 100 after eviction, then 101 once the new one is added.
                while (CacheEntries.Count > MaxCacheSize
                    && i < CacheEntries.Count)
                {
                    if (((CachedFontHandle)CacheEntries[i]).RefCount == 0)
                    {
                        ((CachedFontHandle)CacheEntries[i]).Dispose();
                        // The index stays put because the next entry shifts into slot i.
                        CacheEntries.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
                CachedFontHandle cachedFontHandle = new CachedFontHandle(threadId, font, textAngle, textPosition, dpiX, dpiY, forceUnderline);
                cachedFontHandle.AddRef();
                CacheEntries.Add(cachedFontHandle);
                return cachedFontHandle;
            }
            finally
            {
                System.Threading.Monitor.Exit(CacheEntries);
            }
		}

        internal static ArrayList CacheEntries = new ArrayList();
    }
}
