namespace C1.WPF.Core
{
    /// <summary>
    /// Не всегда на данный момент Child имеет (Parent != null), но уже нужно вызвать
    /// InvalidateAncestors - тогда мы их добавляем как LogicalChild.
    /// </summary>
    public interface ILogicalParent
    {
        void AddLogicalChildInternal(object child);

        void RemoveLogicalChildInternal(object child);
    }
}
