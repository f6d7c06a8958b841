using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Documents;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Определяет диапазован символов в C1Paragraph.
    /// </summary>
    public class C1ParagraphRange : IEnumerable<C1TextRange>
    {
        private IList<C1TextRange> _textRanges;

        #region Static members

        /// <summary>
        /// Возвращает значение C1ParagraphRange, описывающее бесконечный диапазон текста в C1Paragraph.
        /// </summary>
        public static readonly C1ParagraphRange Full = new C1ParagraphRange(C1TextRange.Full);

        #endregion

        #region ** constructors

        /// <summary>
        /// Создает новый экземпляр класса C1ParagraphRange.
        /// </summary>
        public C1ParagraphRange()
        {
            _textRanges = new List<C1TextRange>();
        }

        /// <summary>
        /// Создает новый экземпляр класса C1ParagraphRange. Инициализирует список диапазонов текста указанными значениями.
        /// </summary>
        /// <param name="textRanges">Список диапазонов текста.
        /// </param>
        public C1ParagraphRange(IList<C1TextRange> textRanges)
        {
            _textRanges = textRanges;
        }

        /// <summary>
        /// Создает новый экземпляр класса C1ParagraphRange. Инициализирует список диапазонов текста указанными значениями.
        /// </summary>
        /// <param name="textRanges">Массив диапазонов текста.
        /// </param>
        public C1ParagraphRange(params C1TextRange[] textRanges)
        {
            _textRanges = textRanges;
        }

        #endregion

        /// <summary>
        /// Binary search over the ranges, which must be sorted by StartPosition and must not
        /// overlap. Returns true with the index of the range holding the position; otherwise
        /// returns false with the index where a range holding it would be inserted. An empty list
        /// gives false and index 0.
        /// </summary>
        internal bool FindTextRange(int position, out int rangeIndex)
        {
            if (_textRanges.Count == 0)
            {
                rangeIndex = 0;
                return false;
            }
            int minSearch = 0;
            int maxSearch = _textRanges.Count - 1;
            do
            {
                rangeIndex = minSearch + (maxSearch - minSearch) / 2;
                C1TextRange textRange = _textRanges[rangeIndex];
                if (textRange.Contains(position))
                    return true;
                // A position equal to a range's start is always inside that range, so only
                // positions above the start need to move the search right.
                if (position > _textRanges[rangeIndex].StartPosition)
                    minSearch = rangeIndex + 1;
                else
                    maxSearch = rangeIndex - 1;
            } while (minSearch <= maxSearch);
            // When the loop ends minSearch is the insertion point; for starts 0, 10, 20 and
            // position 15 outside all of them it is 2.
            rangeIndex = minSearch;
            return false;
        }

        internal void Add(C1TextRange tr)
        {
            // Throws when the list is a fixed-size array, which is the case for instances built
            // from the params constructor, including Full.
            _textRanges.Add(tr);
        }

        /// <summary>
        /// Возвращает текст, соответствующий данному диапазону в строке с текстом для всего объекта C1Paragraph;
        /// </summary>
        /// <param name="s">Строка, содержащая весь текст объекта C1Paragraph (например, возвращаемый методом RenderParagraphFragment.GetText()).</param>
        /// <returns>Текст, содержащийся в диапазоне.</returns>
        public string GetText(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int index = 0; index < _textRanges.Count; index++)
            {
                // Each range is cut from the whole paragraph text, so every range must lie inside
                // s or Substring throws.
                sb.Append(s.Substring(_textRanges[index].StartPosition, _textRanges[index].Length));
                if (index < _textRanges.Count - 1)
                {
                    C1TextRange textRange0 = _textRanges[index];
                    // EndPosition is treated as inclusive: ranges 0–4 and 5–9 are joined directly,
                    // while a gap between them inserts one space.
                    if (textRange0.EndPosition != (_textRanges[index + 1].StartPosition - 1))
                        sb.Append(" ");
                }
            }
            return sb.ToString();
        }

        #region Policies

        /// <summary>
        /// Возвращает количество диапазонов текста, описывающих диапазон.
        /// </summary>
        public int Count
        {
            get { return _textRanges.Count; }
        }

        /// <summary>
        /// Возвращает элемент в заданном индексе.
        /// </summary>
        /// <param name="index">Индекс в списке диапазонов текста.
        /// </param>
        /// <returns>Диапазон текста.</returns>
        public C1TextRange this[int index]
        {
            get { return _textRanges[index]; }
        }

        #endregion

        #region IEnumerable<C1TextRange> Members

        IEnumerator<C1TextRange> IEnumerable<C1TextRange>.GetEnumerator()
        {
            return _textRanges.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _textRanges.GetEnumerator();
        }

        #endregion
    }
}
