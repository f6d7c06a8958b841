/*
 * Abstract base for the nodes of the filter tree. It fixes the node type at construction and gives
 * both expression conversions a null default, so subclasses override only what they produce. Its
 * SetField helper raises PropertyChanged.
 */
using C1.DataCollection;
using C1.DataFilter;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Win.DataFilter.Model
{
    internal abstract class FilterNodeModel : INotifyPropertyChanged
    {
        #region Constructors (1)

        protected FilterNodeModel(NodeType type)
        {
            NodeType = type;
        }

        #endregion Constructors

        #region Properties (1)

        public NodeType NodeType { get; }

        #endregion Properties

        #region Methods (4)

        // Public Methods (2) 

        public virtual FilterExpression GetFilterExpression() => null;

        public virtual Expression GetExpression() => null;

        // Protected Methods (1) 

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        // Internal Methods (1) 

        internal bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the default equality comparer, so an equal value changes nothing, raises no
            // event and returns false; otherwise the field is stored before PropertyChanged fires
            // with the caller's member name.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion Methods

        #region Events (1)

        // Events (1) 

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events
    }
}
