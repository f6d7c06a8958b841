/*
 * Shows Content in a front presenter while the previous content moves to a back presenter, then
 * plays a storyboard picked at random from the template's resources. The content either comes from
 * ContentSource, walked in a loop with one item fetched ahead, or alternates between Content and
 * BackContent on each UpdateTile call. Until OnApplyTemplate caches the template parts, content
 * changes only set properties; it then replays BackContent and Content into the presenters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections;

namespace C1.WPF.Tile
{
	/// <summary>
	/// Represents a basic Tile control in Metro style.
	/// </summary>
	[LicenseProvider()]
    [TemplatePart(Name = "contentGrid", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = ContentPresenterName, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = BackContentPresenterName, Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "LayoutRoot", Type = typeof(FrameworkElement))]
    [TemplatePart(Name = "ContentChangeAnimation", Type = typeof(Storyboard))]
    public class C1Tile : C1TileBase
	{
		#region BackContent

		/// <summary>
		/// Gets or sets the content of tile's back.
		/// </summary>
        public object BackContent
        {
            get { return GetValue(BackContentProperty); }
            set { SetValue(BackContentProperty, value); }
        }

        /// <summary>
		/// Identifies the <see cref="BackContent"/> dependency property.
            /// </summary>
        public static readonly DependencyProperty BackContentProperty =
            DependencyProperty.Register(
            	"BackContent", typeof(object), typeof(C1Tile), new PropertyMetadata(null, OnBackContentChanged));

		private static void OnBackContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1Tile)d).OnBackContentChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Until OnApplyTemplate has cached the back presenter, the value is only stored.
		/// OnApplyTemplate then calls this method again with the current BackContent.
		/// </summary>
		private void OnBackContentChanged(object oldValue, object newValue)
		{
			if (_backContentPresenter != null)
			{
                UpdateContentPresenter(_backContentPresenter, newValue);
			}
		}
        #endregion

        #region BackContentTemplate

		/// <summary>
		/// Gets or sets a template that indicates how the back content should be displayed.
		/// </summary>
        public DataTemplate BackContentTemplate
        {
            get { return (DataTemplate)GetValue(BackContentTemplateProperty); }
            set { SetValue(BackContentTemplateProperty, value); }
        }

        /// <summary>
		/// Identifies the <see cref="BackContentTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BackContentTemplateProperty =
            DependencyProperty.Register(
            	"BackContentTemplate", typeof(DataTemplate), typeof(C1Tile), new PropertyMetadata(null));

        #endregion	

		#region ContentSource

		/// <summary>
		/// Gets or sets a data source for content pieces.
		/// </summary>
        public System.Collections.IEnumerable ContentSource
        {
            get { return (System.Collections.IEnumerable)GetValue(ContentSourceProperty); }
            set { SetValue(ContentSourceProperty, value); }
        }

        /// <summary>
		/// Identifies the <see cref="ContentSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ContentSourceProperty =
			DependencyProperty.Register(
				"ContentSource", typeof(System.Collections.IEnumerable), typeof(C1Tile), new PropertyMetadata(null, OnContentSourceChanged));

		private static void OnContentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1Tile)d).OnContentSourceChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// A null source leaves the old enumerator in place, so UpdateTile keeps cycling through
		/// it. _preparedNextObject is not cleared here, so an item already fetched from an earlier
		/// source is shown first.
		/// </summary>
		private void OnContentSourceChanged(object oldValue, object newValue)
		{
			if (newValue != null)
			{
				_contentSource = (System.Collections.IEnumerable)newValue;
				_contentEnumerator = _contentSource.GetEnumerator();
				if (_contentEnumerator != null)
				{
					PrepareContentFromContentSource();
				}
			}
		}


		/// <summary>
		/// Returns the next item and starts over from the first item after the end, so source A, B
		/// yields A, B, A, B. For an empty source it clears the prepared item and returns null.
		/// </summary>
		private object GetNextItem()
		{
			if (!MoveNextItem())
			{
				_contentEnumerator.Reset();
				if (!_contentEnumerator.MoveNext())
				{
					_preparedNextObject = null;
					return null;
				}
			}
			var result = _contentEnumerator.Current;
			LoadItem(result);
			return result;
		}

		/// <summary>
		/// The retry after a modification is not guarded, so an exception from the new enumerator
		/// reaches the caller. An empty source returns false on either path.
		/// </summary>
		private bool MoveNextItem()
		{
			try
			{
				return _contentEnumerator.MoveNext();
			}
			catch (InvalidOperationException)
			{
				// The source was modified; enumerate it again from its start.
				_contentEnumerator = _contentSource.GetEnumerator();
				return _contentEnumerator.MoveNext();
			}
		}

		/// <summary>
		/// Calls Load only on ILoadable items that report they are not loaded, and ignores its
		/// result. Null and other objects pass through untouched.
		/// </summary>
		private static void LoadItem(object item)
		{
			var loadableObject = item as ILoadable;
			if (loadableObject != null && !loadableObject.IsLoaded)
			{
				loadableObject.Load();
			}
		}

		/// <summary>
		/// Keeps one item ahead, so the next item is loaded before it is shown. With source A, B,
		/// C, the first call shows A and prepares B, the next shows B and prepares C, and the third
		/// shows C and prepares A. A single-item source sets Content to the object it already
		/// holds, which WPF treats as no change.
		/// </summary>
		private void PrepareContentFromContentSource()
		{
			if (_preparedNextObject == null)
			{
				_preparedNextObject = GetNextItem();
			}

			Content = _preparedNextObject;
			_preparedNextObject = GetNextItem();
		}

		#endregion

		#region properties and members

        /// <summary>
        /// ContentChangeAnimationName is a prefix matched against the resource keys of the root
        /// element, not a single key.
        /// </summary>
        internal const string RootElementName = "LayoutRoot";
        internal const string ContentChangeAnimationName = "ContentChangeAnimation";
        internal const string ContentPresenterName = "ContentPresenter";
        internal const string ContentRootElementName = "contentGrid";
        internal const string BackContentPresenterName = "BackContentPresenter";
        /// <summary>
        /// Shared by all tiles to choose which content-change storyboard plays.
        /// </summary>
        private static Random _rand = new Random();

        /// <summary>
        /// Gets the root element of the control's template.
        /// </summary>
        [CLSCompliant(false)]
        protected internal FrameworkElement _root;
        private ContentPresenter _contentPresenter;
        private FrameworkElement _contentRoot;
        private ContentPresenter _backContentPresenter;
        /// <summary>
        /// Non-null once a non-null ContentSource has been set. UpdateTile uses this to choose
        /// between source mode and swapping Content with BackContent.
        /// </summary>
        private IEnumerator _contentEnumerator;
        private IEnumerable _contentSource;
        private object _preparedNextObject;

        /// <summary>
        /// Gets the collection of animations that will be displayed on 
        /// content change left to right.
        /// </summary>
        [CLSCompliant(false)]
        protected List<Storyboard> _contentChangeAnimations = new List<Storyboard>();

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="C1Tile"/> class.
		/// </summary>
		public C1Tile()
		{		
			DefaultStyleKey = typeof(C1Tile);
			SizeChanged += C1Tile_SizeChanged;
		}

        /// <summary>
        /// Adjust the tile's clipping geometry when the control's size changes.
        /// </summary>
        protected virtual void C1Tile_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Falls back to the control itself when the template has no contentGrid or has not
            // been applied yet. The rectangle from the origin to the new size cuts off anything
            // drawn outside the tile, such as content moved by a storyboard.
            var container = _contentRoot ?? this;
            container.Clip = new RectangleGeometry { Rect = new Rect(new Point(), e.NewSize) };
        }

        /// <summary>
        /// Loads necessary template parts defined by theme.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _root = GetTemplateChild(RootElementName) as FrameworkElement;
            if (_root != null)
            {
                // The list is not cleared first, so each template application appends its
                // storyboards. C1SlideTile clears the list and rebuilds it after this method runs.
                foreach (var k in _root.Resources.Keys)
                {
                    // Only string resource keys are considered; keys of any other type are skipped.
                    // Every storyboard whose key starts with the animation prefix joins the random
                    // pool.
                    if (k is string && ((string)k).StartsWith(ContentChangeAnimationName))
                    {
                        var sb = _root.Resources[k] as Storyboard;
                        if (sb != null)
                        {
                            _contentChangeAnimations.Add(sb);
                        }
                    }
                }
            }
            _contentPresenter = GetTemplateChild(ContentPresenterName) as ContentPresenter;
            _backContentPresenter = GetTemplateChild(BackContentPresenterName) as ContentPresenter;
            _contentRoot = GetTemplateChild(ContentRootElementName) as FrameworkElement;

            // Replays values that were set before the template existed. A null old value makes
            // OnContentChanged only assign a template, without animating.
            OnBackContentChanged(null, BackContent);
            OnContentChanged(null, Content);
        }

        /// <summary>
        /// Actually updates the tile.
        /// </summary>
        public override void UpdateTile()
        {
            // A hidden or collapsed tile skips the update, so its content does not advance.
            if (Visibility != Visibility.Visible)
            {
                return;
            }

            // If Load reports false, the update is abandoned for this call and tried again on the
            // next.
            if (Content != null && Content is ILoadable)
            {
                var isLoaded = ((ILoadable)Content).Load();
                if (!isLoaded)
                    return;
            }

			if (_contentEnumerator != null)
			{
				PrepareContentFromContentSource();
			}
			else
			{
				if (BackContent == null)
				{
					// Without BackContent, the same Content is sent as both old and new, which
					// refreshes the presenter and plays an animation. DependencyObject content is
					// excluded because UpdateContentPresenter would detach it from the front
					// presenter to host it in the back one.
					if (IsEnabled && !(Content is DependencyObject))
					{
                        OnContentChanged(Content, Content);
					}
				}
				else
				{
					// Alternates between the two values. If the front shows Content, BackContent
					// comes in and Content moves to the back; otherwise Content returns. The check
					// uses Equals, so an item that overrides it is compared by value.
					if (_contentPresenter != null && _contentPresenter.Content != null && _contentPresenter.Content.Equals(Content))
					{
                        OnContentChanged(Content, BackContent);
                    }
					else
					{
                        OnContentChanged(BackContent, Content);
                    }
				}
			}
		}

		/// <summary>
		/// For internal use. Starts the tile's animation.
		/// </summary>
		public virtual void AnimateTileContent()
		{
			// A frozen tile still changes its content; only the storyboard is skipped.
			if (IsFrozen)
				return;

			if (_root != null && _contentChangeAnimations != null && _contentChangeAnimations.Count > 0)
			{
				// With four storyboards, Next returns an index from 0 through 3.
				var toUse = _rand.Next(_contentChangeAnimations.Count);
				var sb = _contentChangeAnimations[toUse];

				if (sb != null)
				{
					var timeline = sb.CreateClock();

					if (timeline.CurrentState == System.Windows.Media.Animation.ClockState.Active)
					{
						sb.SkipToFill();
					}
					sb.Begin();
				}

			}
		}

        /// <summary>
        /// Called when the content of this tile changes.
        /// </summary>
        /// <param name="oldContent">Old content of the tile.</param>
        /// <param name="newContent">New content of the tile.</param>
        protected override void OnContentChanged(object oldContent, object newContent)
		{
            // Command and visual state are refreshed on every content change, even before the
            // template is applied.
            base.OnContentChanged(oldContent, newContent);

			UpdateCanExecuteState();

			if (_contentPresenter != null)
			{
                UpdateContentPresenter(_contentPresenter, newContent);

				// A non-null old value marks a transition: the old content goes to the back
				// presenter, the new content to the front, and a storyboard plays. A null old
				// value, on first assignment or from OnApplyTemplate, only picks a template.
				if (oldContent != null)
				{
					if (_backContentPresenter != null)
					{
                        UpdateContentPresenter(_backContentPresenter, oldContent);

						// The back presenter takes the front's former template, so the old content
						// keeps its look. Without a selector, the front template toggles:
						// ContentTemplate becomes BackContentTemplate, and the next change
						// switches it back. With neither set, the templates are left alone.
						if (ContentTemplateSelector != null)
						{
							_backContentPresenter.ContentTemplate = _contentPresenter.ContentTemplate;
							_contentPresenter.ContentTemplate = ContentTemplateSelector.SelectTemplate(newContent, this);
						}
						else if (BackContentTemplate != null)
						{
							_backContentPresenter.ContentTemplate = _contentPresenter.ContentTemplate;
							_contentPresenter.ContentTemplate = _contentPresenter.ContentTemplate == BackContentTemplate ? ContentTemplate : BackContentTemplate;
						}
						// Lays out the new front content before the storyboard starts below.
						_contentPresenter.UpdateLayout();
					}
					else
					{
						if (ContentTemplateSelector != null)
						{
							_contentPresenter.ContentTemplate = ContentTemplateSelector.SelectTemplate(newContent, this);
						}
						else if (BackContentTemplate != null)
						{
							_contentPresenter.ContentTemplate = _contentPresenter.ContentTemplate == BackContentTemplate ? ContentTemplate : BackContentTemplate;
						}
					}

                    AnimateTileContent();
                }
                else
				{
                    // Also falls back to ContentTemplate when the selector returns null.
                    DataTemplate template = null;
                    if (ContentTemplateSelector != null)
                    {
                        template = ContentTemplateSelector.SelectTemplate(newContent, this);
                    }
                    _contentPresenter.ContentTemplate = template ?? this.ContentTemplate;			
				}
			}
		}

        /// <summary>
        /// Detaches a DependencyObject from a ContentPresenter that currently holds it, because an
        /// element can have only one visual parent. This lets the same object move between the
        /// front and back presenters. Parents of other types are not detached.
        /// </summary>
        private static void UpdateContentPresenter(ContentPresenter presenter, object newContent)
        {
            LoadItem(newContent);

            if (newContent is DependencyObject)
            {
				var parent = VisualTreeHelper.GetParent((DependencyObject)newContent) as ContentPresenter;

                if (parent != null)
                {
                    parent.Content = null;
                }
            }

            presenter.Content = newContent;
        }

        /// <summary>
        /// Called when the ContentTemplate property changes.
        /// </summary>
        /// <param name="oldContentTemplate">The old value of the ContentTemplate property.</param>
        /// <param name="newContentTemplate">The new value of the ContentTemplate property.</param>
        protected override void OnContentTemplateChanged(DataTemplate oldContentTemplate, DataTemplate newContentTemplate)
        {
            base.OnContentTemplateChanged(oldContentTemplate, newContentTemplate);

			if (_contentPresenter != null)
            {
				// The front presenter follows ContentTemplate directly and replaces any template
				// chosen by toggling or by the selector.
				_contentPresenter.ContentTemplate = base.ContentTemplate;
			}
        }

        /// <summary>
        /// Called when the ContentTemplateSelector property changes.
        /// </summary>
        /// <param name="oldContentTemplateSelector">The old value of the ContentTemplateSelector property.</param>
        /// <param name="newContentTemplateSelector">The new value of the ContentTemplateSelector property.</param>
        protected override void OnContentTemplateSelectorChanged(DataTemplateSelector oldContentTemplateSelector, DataTemplateSelector newContentTemplateSelector)
        {
            base.OnContentTemplateSelectorChanged(oldContentTemplateSelector, newContentTemplateSelector);

            // The selector is asked about the current Content. Without a selector, a change here
            // also flips the BackContentTemplate toggle. When both are absent, template stays null
            // and the front presenter keeps its previous template.
            DataTemplate template = null;
            if (ContentTemplateSelector != null)
            {
                template = ContentTemplateSelector.SelectTemplate(Content, this);
            }
            else if (BackContentTemplate != null)
            {
                template = _contentPresenter != null && _contentPresenter.ContentTemplate == BackContentTemplate ? ContentTemplate : BackContentTemplate;
            }

			if (template != null && _contentPresenter != null)
            {
				_contentPresenter.ContentTemplate = template;
			}
        }
    }
}
