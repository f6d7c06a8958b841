using System;
namespace C1.Xaml.Document
{
    /// <summary>
    /// Класс описывает выделение области в C1Paragraph при помощи цветового маркера.
    /// </summary>
    public class C1ParagraphHighlight
    {
        private C1ParagraphRange _range;
        private C1HighlightAttrs _attrs;

        /// <summary>
        /// Создает новый экземпляр класса C1ParagraphHighlight.
        /// </summary>
        /// <param name="range">Выделяемая область в C1Paragraph, представленная объектом C1ParagraphRange. Этот объект определяет набор диапазонов текста внутри объекта C1Paragraph, которые должны быть выделены цветом.</param>
        /// <param name="attrs">Цвет выделения, определенный C1HighlightAttrs.
        /// </param>
        public C1ParagraphHighlight(C1ParagraphRange range, C1HighlightAttrs attrs)
        {
            // The range and attrs are stored as given, with no null check and no copy, so later
            // changes to the passed C1ParagraphRange show through Range.
            _range = range;
            _attrs = attrs;
        }

        /// <summary>
        /// Возвращает выделяемую область в C1Paragraph, представленную объектом C1ParagraphRange.
        /// </summary>
        public C1ParagraphRange Range
        {
            // Returns the same instance passed to the constructor; there is no setter, so the
            // pairing of range and attrs is fixed for the object's lifetime.
            get { return _range; }
        }

        /// <summary>
        /// Возвращает цвет выделения, опищанный C1HighlightAttrs.
        /// </summary>
        public C1HighlightAttrs Attrs
        {
            get { return _attrs; }
        }
    }
}
