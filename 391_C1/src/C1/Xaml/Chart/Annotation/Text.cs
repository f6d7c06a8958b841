using Windows.UI.Xaml;

namespace C1.Xaml.Chart.Annotation
{
    public partial class Text : AnnotationBase, DorviRo.Annotation.IText
    {
        #region Dependency Property Handling
        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// ContentProperty DependencyProperty.<br/>
        /// You can use this dependency property to bind/set value.
        /// <see cref="Content"/>
        /// </summary>
        // Using a DependencyProperty as the backing store for ContentProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ContentProperty =
          DependencyProperty.Register("Content", typeof(string), typeof(C1.Xaml.Chart.Annotation.Text), new PropertyMetadata(string.Empty));

        #endregion Dependency Property Handling
        public Text()
            : base()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the base setup runs before Content is set.
        /// </summary>
        public Text(string value)
            : this()
        {
            this.Content = value;
        }
    }
}
