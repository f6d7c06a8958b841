/*
 * Observable collection whose change notifications can be suspended by nested BeginUpdate and
 * EndUpdate pairs, raising one Reset when the outermost pair closes.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;


namespace C1.Silverlight.Data
{
    internal class UpdatableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Nesting depth of open updates; it stops counting at 255.
        /// </summary>
        byte _lockUpdate;
        public virtual void BeginUpdate()
        {
            if (_lockUpdate < 255)
            {
                _lockUpdate++;
            }
        }
        public virtual void EndUpdate()
        {
            if (_lockUpdate > 0)
            {
                _lockUpdate--;                
                if (_lockUpdate == 0)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }                
            }
        }

        public bool Updating
        {
            get
            {
                return _lockUpdate > 0;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Suppressed events are dropped, not queued; subclasses that override this still run
            // their own logic before calling base.
            if (!Updating)
            {
                base.OnCollectionChanged(e);
            }            
        }
    }
}
