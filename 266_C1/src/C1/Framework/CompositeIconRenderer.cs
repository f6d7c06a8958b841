namespace C1.Framework
{
  using System.Collections.Generic;
  using System.Drawing;
  using System.Drawing.Imaging;

  /// <summary>
  /// Renderer for <see cref="C1CompositeIcon"/>.
  /// </summary>
  public class CompositeIconRenderer : IconRenderer
  {
    /// <summary>
    /// A list of <see cref="IconRenderer"/> objects.
    /// </summary>
    public List<IconRenderer> IconRenderers { get; } = new List<IconRenderer>();

    /// <summary>
    /// Initializes a new instance of a <see cref="CompositeIconRenderer"/>.
    /// </summary>
    /// <param name="icon">The <see cref="C1CompositeIcon"/> to work with.</param>
    /// <param name="deviceDpi">The device DPI which the icon should account for.</param>
    public CompositeIconRenderer(C1CompositeIcon icon, int deviceDpi = DefaultDpi)
      : base(icon, deviceDpi)
    {
      // Renderers are built before subscribing, so the child list matches the collection before
      // any change can arrive.
      this.UpdateIconRenderers();
      this.CompositeIcon.Icons.CollectionChanged += this.OnIconCollectionChanged;
    }

    private void OnIconCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // The cached composite holds the old children's pixels, so it is dropped before the child
      // list is rebuilt.
      this.ResetCache();
      // Any change rebuilds every child renderer from scratch, so per-child settings such as Size
      // or RightToLeft are lost.
      this.UpdateIconRenderers();
    }
    private bool _disposed;

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="CompositeIconRenderer"/> and 
    /// optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">
    ///   <c>true</c> to release both managed and unmanaged resources; 
    ///   <c>false</c> to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // Guards against unsubscribing twice when Dispose is called more than once.
      if (this._disposed)
        return;

      // The base disposes the cached image and detaches the icon's PropertyChanged handler; this
      // override adds the collection handler and the child renderers.
      base.Dispose(disposing);

      if (disposing)
      {
        System.Collections.ObjectModel.ObservableCollection<C1Icon> icons = this.CompositeIcon?.Icons;
        if (icons != null)
          icons.CollectionChanged -= this.OnIconCollectionChanged;
        foreach (IconRenderer iconRenderer in this.IconRenderers)
          iconRenderer.Dispose();
      }

      this._disposed = true;
    }

    private C1CompositeIcon CompositeIcon => this.Icon as C1CompositeIcon;

    /// <summary>
    /// Gets the size of the <see cref="CompositeIconRenderer"/> as the
    /// max(width) and max(height) of the <see cref="IconRenderers"/>.
    /// </summary>
    public override Size Size
    {
      get
      {
        // An explicit size on the composite icon or this renderer wins over the children's sizes.
        Size size = base.Size;
        if (!size.IsEmpty)
          return size;

        // With no children the result stays empty, and GetImage then returns null. Example:
        // children 16x24 and 20x12 give 20x24.
        foreach (IconRenderer iconRenderer in this.IconRenderers)
          size = new Size(System.Math.Max(size.Width, iconRenderer.Size.Width), System.Math.Max(size.Height, iconRenderer.Size.Height));
        return size;
      }

      set
      {
        // The size is pushed to every child and not stored here, so the getter reports it back
        // through the children.
        foreach (IconRenderer iconRenderer in this.IconRenderers)
          iconRenderer.Size = value;
        this.ResetCache();
      }
    }
    /// <summary>
    /// Gets an <see cref="Image"/> representing the icon.
    /// </summary>
    /// <returns>The <see cref="Image"/> of the icon.</returns>
    public override Image GetImage()
    {
      // The size is read before the cache check, although only the miss path uses it.
      Size size = this.ScaledSize;

      Image image = this.CachedImage;
      if (image != null)
        return image;

      int width = size.Width;
      int height = size.Height;

      if (width <= 0 || height <= 0)
        return null;

      // Every child is drawn at the origin with no centring, so smaller children sit in the
      // top-left corner.
      image = new Bitmap(width, height);

      using (Graphics g = Graphics.FromImage(image))
      {
        g.Clear(this.BackColor);

        foreach (IconRenderer iconRenderer in this.IconRenderers)
        {
          // Child images stay cached by their renderers and are not disposed here.
          Image iconImage = iconRenderer.GetImage();
          if (iconImage != null)
            g.DrawImage(iconImage, 0, 0);
        }
      }

      // The flip is applied once to the finished composite, so a child that was already flipped
      // ends up flipped twice.
      if (this.RightToLeft)
        image.RotateFlip(RotateFlipType.RotateNoneFlipX);
      // The cache owns this bitmap, and ResetCache or Dispose disposes it, so callers must not
      // dispose the returned image.
      this.CachedImage = image;
      return image;
    }

    private void UpdateIconRenderers()
    {
      // The old child renderers are disposed before being cleared, so their icon subscriptions
      // and cached images are released.
      foreach (IconRenderer iconRenderer in this.IconRenderers)
        iconRenderer.Dispose();
      this.IconRenderers.Clear();
      foreach (C1Icon icon in this.CompositeIcon.Icons)
        this.IconRenderers.Add(CreateRenderer(icon, this.DeviceDpi));
    }
  }
}
