/*
 * Wraps one outline node with its nesting level and index for XAML data binding: the caption and
 * link target are read from the node, while indentation, left border and font weight are derived
 * from the level.
 */
using System.ComponentModel;
using Windows.UI.Xaml;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    /// <summary>
    /// The Bindable attribute lets XAML bindings read these properties.
    /// </summary>
    [Windows.UI.Xaml.Data.Bindable]
    internal class BookmarkModel: INotifyPropertyChanged
    {
        private C1FlexViewer _fv;
        private OutlineNode _oNode;
        private int _level;
        private int _index;        

        internal BookmarkModel(C1FlexViewer fv, OutlineNode oNode, int level, int index)
        {
            _fv = fv;
            _oNode = oNode;
            _level = level;
            _index = index;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Properties

        public string Caption
        {
            get { return _oNode.Caption; }
        }
        public Thickness BorderMargin
        {
            // Indentation grows by 20 per level, so level 2 gets a left margin of 40.
            get { return new Thickness(_level * 20, 0, 0, 0); }
        }
        public Thickness BorderThickness
        {
            // Top-level items have no border; nested items get a 1-unit left border.
            get { return _level == 0 ? new Thickness() : new Thickness(1, 0, 0, 0); }
        }
        public string FontWeight
        {
            // Returned as a string for binding; only level 0 is SemiBold.
            get { return _level > 0 ? "Normal" : "SemiBold"; }
        }        
        internal C1LinkTargetBase LinkTarget
        {
            get { return _oNode.LinkTarget; }
        }
        public int Level
        {
            get { return _level; }
        }
        public int Index
        {
            get { return _index; }
        }

        #endregion
    }
}
