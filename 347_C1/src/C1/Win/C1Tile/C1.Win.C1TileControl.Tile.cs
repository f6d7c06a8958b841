/*
 * Models one tile of a tile control. It keeps the tile's settings, its place in a group's cell
 * grid, and a cached bitmap used to paint it. Most content values live in a dictionary that holds
 * only non-default entries, so an absent key means the default and each ShouldSerialize check is a
 * key lookup; the internal ...Quiet setters store values without repainting or relayout. Most
 * public setters mark the cached bitmap stale through Invalidate, which asks the owning group to
 * repaint its control. CreateTileBitmap then renders the effective template, drives any slide show
 * with a per-slide bitmap cache, and draws check frames, while PaintTile copies that bitmap to the
 * screen with scrolling, clipping, right-to-left mirroring and design-time frames. Boolean state
 * is packed into one bit field, and layout feeds position and size back through SetLocation and
 * SetSize before Invalidate will request a repaint.
 */
namespace C1.Win.C1Tile {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using System.Xml;
    using C1.Win.C1Tile.Design;
    using C1.Win.C1Tile.Localization.Strings;

    /// <summary>
    /// Represents a tile within the tile control.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [DefaultEvent("Click")]
    public class Tile : Component {

        #region Private sections

        #region Flags

        /// <summary>
        /// Each constant is one bit of the flags field and is passed as the mask to GetFlag and
        /// SetFlag, so every flag needs a bit of its own; the next unused one is bit 18.
        /// </summary>
        private const uint fDesignerHot = 1u << 0;
        private const uint fDesignerSelected = 1u << 1;
        private const uint fDesignerSizable = 1u << 2;
        private const uint fHovering = 1u << 3;
        private const uint fFocused = 1u << 4;
        private const uint fChecked = 1u << 5;
        /// <summary>
        /// While set, rendering shows the opposite of the Checked value; GetBackColor,
        /// GetForeColor, PaintTile and CreateTileBitmap all read it.
        /// </summary>
        private const uint fCheckedChanging = 1u << 6;
        private const uint fVisible = 1u << 7;
        /// <summary>
        /// Read through ShowSlides; CreateTileBitmap starts a slide show only while it is set.
        /// </summary>
        private const uint fShowSlides = 1u << 8;
        /// <summary>
        /// Set by SetLocation and cleared when the tile is hidden; Invalidate asks the group to
        /// repaint only while it is set.
        /// </summary>
        private const uint fLayoutPassed = 1u << 9;
        /// <summary>
        /// While set, the Group and Index setters return without doing anything.
        /// </summary>
        private const uint fInCollectionEditor = 1u << 10;
        private const uint fMoving = 1u << 11;
        /// <summary>
        /// Set means the next CreateTileBitmap call decides afresh whether to start a slide show;
        /// StopSlideShow sets it again every time it runs.
        /// </summary>
        private const uint fPendingState = 1u << 12;
        private const uint fInSlideShow = 1u << 13;
        /// <summary>
        /// Set while the bitmap blends two slides; GetBitmap forces a rebuild while it is set.
        /// </summary>
        private const uint fInTransition = 1u << 14;
        /// <summary>
        /// Set once tileBitmap holds an up-to-date image; ConsumeValidBitmap, DisposeBitmap and
        /// ForgetBitmap clear it.
        /// </summary>
        private const uint fValidBitmap = 1u << 15;
        private const uint fTextCutOff = 1u << 16;
        /// <summary>
        /// Set at the end of Dispose; ActivateTile and NotifyCheckedChanged return early once it is
        /// set.
        /// </summary>
        private const uint fDisposed = 1u << 17;

        #endregion

        /// <summary>
        /// Owning group, assigned through SetOwnerGroup; null until the tile is placed in a group,
        /// and most members treat null as having no control and skip their work.
        /// </summary>
        private Group parent;

        /// <summary>
        /// Bit field for every Boolean state listed above; the constructor sets ShowSlides,
        /// PendingState and Visible, and all other bits start cleared.
        /// </summary>
        private uint flags;

        /// <summary>
        /// Tick value after which the slide show moves on; InitSlideSpan computes it and
        /// CreateTileBitmap compares the ticks it is given against it.
        /// </summary>
        internal long nextSlideTime;
        /// <summary>
        /// Rendered slides, indexed like the template's Slides list; entries are filled lazily and
        /// may be null, and the array itself is dropped when the slide show stops.
        /// </summary>
        private Bitmap[] slideBitmaps;
        /// <summary>
        /// Composed image of the whole tile that PaintTile copies to the screen; CreateTileBitmap
        /// rebuilds it whenever ValidBitmap has been cleared.
        /// </summary>
        private Bitmap tileBitmap;
        /// <summary>
        /// Size tileBitmap was created with; when unitWidth or unitHeight no longer match,
        /// CreateTileBitmap replaces the bitmap instead of drawing into one of the wrong size.
        /// </summary>
        private int lastBitmapWidth;
        private int lastBitmapHeight;

        /// <summary>
        /// Name used while the tile has no site; Name returns the site's name instead once the tile
        /// is sited.
        /// </summary>
        private string storedName = string.Empty;

        /// <summary>
        /// Holds only properties that differ from their defaults, keyed by TileProperty. Setters
        /// remove the key when given the default, so a plain tile keeps an almost empty dictionary
        /// and the presence of a key is the answer to each ShouldSerialize check.
        /// </summary>
        private Dictionary<TileProperty, object> propertyBag = new Dictionary<TileProperty, object>();

        /// <summary>
        /// Explicitly assigned template, or null to fall back to the control's default through
        /// GetEffectiveTemplate.
        /// </summary>
        private Template template;
        /// <summary>
        /// Index of the slide currently shown; it is kept across StopSlideShow and wrapped back to
        /// zero on restart when the template now has fewer slides.
        /// </summary>
        private int slideIndex;

        /// <summary>
        /// Pixel size and group-relative position written by layout through SetSize and
        /// SetLocation; rendering and hit testing read these fields directly.
        /// </summary>
        private int unitWidth;
        private int unitHeight;
        private int unitX;
        private int unitY;

        /// <summary>
        /// Pixel amount by which PaintTile grows the tile on every side, or shrinks it when
        /// negative, unless the control's MovingDelta is non-zero; exposed as InfDelta.
        /// </summary>
        private int visInfDelta;
        /// <summary>
        /// Offset across the scroll axis used while the check state animates; a non-zero value also
        /// makes PaintTile draw a check image on an unchecked tile. Exposed as CheckDelta.
        /// </summary>
        private int visCheckDelta;
        #endregion

        #region Ctor / Dtor

        /// <summary>
        /// Initializes a new instance of the <see cref="Tile"/> class.
        /// </summary>
        public Tile() {
            // A new tile shows slides, is visible, and has PendingState set so that its first
            // bitmap build can start a slide show.
            SetFlag(fShowSlides, true);
            SetFlag(fPendingState, true);
            SetFlag(fVisible, true);
        }

        /// <summary>
        /// Frees resources allocated by this instance.
        /// </summary>
        /// <param name="disposing">Pass true to also release managed resources.</param>
        protected override void Dispose(bool disposing) {
            // Managed cleanup runs only when disposing; the slide show is stopped first so the
            // control stops tracking this tile before its bitmaps are released.
            if (disposing) {
                StopSlideShow();
                DisposeBitmap();
                // Detaching removes the tile from the group's collection, guarded by a count
                // check, and then clears the back reference so later calls see no group and no
                // control.
                if (parent != null) {
                    TileCollection tiles = parent.Tiles;
                    if (tiles.Count > 0)
                        tiles.Remove(this);
                    parent = null;
                }
            }
            base.Dispose(disposing);
            // The disposed bit is set after base.Dispose, so IsDisposed turns true only once the
            // component cleanup has finished.
            SetFlag(fDisposed, true);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Restores the tile from attributes written by SaveToXml. Every property goes through its
        /// public setter, so an absent attribute resets that property to its default instead of
        /// keeping the current value, and each change may invalidate the bitmap.
        /// </summary>
        internal void LoadFromXml(XmlNode node) {
            string s = XmlHelper.ReadString(node, "templateIndex", string.Empty);
            // The template is cleared first and set again only when the stored index is a valid
            // position in the owner's Templates; with no owner, a non-numeric value or an index
            // out of range, the tile ends up with no explicit template.
            this.Template = null;
            int tempIndex;
            if (s.Length > 0 && int.TryParse(s, out tempIndex)) {
                C1TileControl owner = TileControl;
                if (owner != null && tempIndex >= 0 && tempIndex < owner.Templates.Count) {
                    this.Template = owner.Templates[tempIndex];
                }
            }
            // Cell position and span default to 1; a stored value below 1, or a span above 1000,
            // is passed to the setter's range check.
            this.LeftCell = XmlHelper.ReadInt(node, "leftCell", 1);
            this.TopCell = XmlHelper.ReadInt(node, "topCell", 1);
            this.HorizontalSize = XmlHelper.ReadInt(node, "horizontalSize", 1);
            this.VerticalSize = XmlHelper.ReadInt(node, "verticalSize", 1);
            // ShowSlides uses its setter, so turning it off stops a slide show when the effective
            // template has slides.
            this.ShowSlides = XmlHelper.ReadBool(node, "showSlides", true);
            // Visible also uses its setter: hiding a tile frees its bitmap and slide show, and a
            // checked tile stops the control's cyclic check.
            this.Visible = XmlHelper.ReadBool(node, "visible", true);
            // Because the setter is used, loading a true value onto an unchecked tile raises
            // CheckedChanged and runs the control's radio checking during load.
            this.Checked = XmlHelper.ReadBool(node, "checked", false);
            this.Text = XmlHelper.ReadString(node, "text", string.Empty);
            this.ToolTipText = XmlHelper.ReadString(node, "toolTipText", string.Empty);
            this.AccessibleDescription = XmlHelper.ReadString(node, "accessibleDescription", string.Empty);
            this.AccessibleName = XmlHelper.ReadString(node, "accessibleName", string.Empty);
            s = XmlHelper.ReadString(node, "accessibleRole", string.Empty);
            if (s.Length > 0) {
                // Enum.Parse throws for a name that is not a member of AccessibleRole, so the
                // attribute is expected to hold the enum name that SaveToXml writes.
                this.AccessibleRole = (AccessibleRole)Enum.Parse(typeof(AccessibleRole), s);
            }
            else {
                this.AccessibleRole = AccessibleRole.Default;
            }

            // Each color follows one pattern: a non-empty attribute is parsed, and an empty or
            // missing one calls the matching Reset method, which removes any stored entry.
            s = XmlHelper.ReadString(node, "backColor", string.Empty);
            if (s.Length > 0) {
                this.BackColor = TileHelpers.ParseColor(s);
            }
            else {
                ResetBackColor();
            }

            s = XmlHelper.ReadString(node, "foreColor", string.Empty);
            if (s.Length > 0) {
                this.ForeColor = TileHelpers.ParseColor(s);
            }
            else {
                ResetForeColor();
            }

            // ImageIndex is applied before ImageKey; since each setter clears the other, a
            // non-empty stored key ends up winning when both attributes are present.
            this.ImageIndex = XmlHelper.ReadInt(node, "imageIndex", -1);
            this.ImageKey = XmlHelper.ReadString(node, "imageKey", string.Empty);
            // A missing symbol attribute sets Power, which is also what the getter returns when
            // nothing is stored.
            s = XmlHelper.ReadString(node, "symbol", string.Empty);
            if (s.Length > 0) {
                this.Symbol = (TileSymbol)Enum.Parse(typeof(TileSymbol), s);
            }
            else {
                this.Symbol = TileSymbol.Power;
            }

            // A missing value becomes 0, which removes the stored entry.
            this.IntValue = XmlHelper.ReadInt(node, "intValue", 0);

            s = XmlHelper.ReadString(node, "backColor1", string.Empty);
            if (s.Length > 0) {
                this.BackColor1 = TileHelpers.ParseColor(s);
            }
            else {
                ResetBackColor1();
            }

            s = XmlHelper.ReadString(node, "backColor2", string.Empty);
            if (s.Length > 0) {
                this.BackColor2 = TileHelpers.ParseColor(s);
            }
            else {
                ResetBackColor2();
            }

            s = XmlHelper.ReadString(node, "backColor3", string.Empty);
            if (s.Length > 0) {
                this.BackColor3 = TileHelpers.ParseColor(s);
            }
            else {
                ResetBackColor3();
            }

            s = XmlHelper.ReadString(node, "backColor4", string.Empty);
            if (s.Length > 0) {
                this.BackColor4 = TileHelpers.ParseColor(s);
            }
            else {
                ResetBackColor4();
            }

            s = XmlHelper.ReadString(node, "backColor5", string.Empty);
            if (s.Length > 0) {
                this.BackColor5 = TileHelpers.ParseColor(s);
            }
            else {
                ResetBackColor5();
            }

            s = XmlHelper.ReadString(node, "foreColor1", string.Empty);
            if (s.Length > 0) {
                this.ForeColor1 = TileHelpers.ParseColor(s);
            }
            else {
                ResetForeColor1();
            }

            s = XmlHelper.ReadString(node, "foreColor2", string.Empty);
            if (s.Length > 0) {
                this.ForeColor2 = TileHelpers.ParseColor(s);
            }
            else {
                ResetForeColor2();
            }

            s = XmlHelper.ReadString(node, "foreColor3", string.Empty);
            if (s.Length > 0) {
                this.ForeColor3 = TileHelpers.ParseColor(s);
            }
            else {
                ResetForeColor3();
            }

            s = XmlHelper.ReadString(node, "foreColor4", string.Empty);
            if (s.Length > 0) {
                this.ForeColor4 = TileHelpers.ParseColor(s);
            }
            else {
                ResetForeColor4();
            }

            s = XmlHelper.ReadString(node, "foreColor5", string.Empty);
            if (s.Length > 0) {
                this.ForeColor5 = TileHelpers.ParseColor(s);
            }
            else {
                ResetForeColor5();
            }

            // The nine extra strings default to empty, which removes their entries.
            this.Text1 = XmlHelper.ReadString(node, "text1", string.Empty);
            this.Text2 = XmlHelper.ReadString(node, "text2", string.Empty);
            this.Text3 = XmlHelper.ReadString(node, "text3", string.Empty);
            this.Text4 = XmlHelper.ReadString(node, "text4", string.Empty);
            this.Text5 = XmlHelper.ReadString(node, "text5", string.Empty);
            this.Text6 = XmlHelper.ReadString(node, "text6", string.Empty);
            this.Text7 = XmlHelper.ReadString(node, "text7", string.Empty);
            this.Text8 = XmlHelper.ReadString(node, "text8", string.Empty);
            this.Text9 = XmlHelper.ReadString(node, "text9", string.Empty);
            // The five extra integers default to 0; with a template whose EnabledSelector points
            // at one of them, these values decide Enabled.
            this.IntValue1 = XmlHelper.ReadInt(node, "intValue1", 0);
            this.IntValue2 = XmlHelper.ReadInt(node, "intValue2", 0);
            this.IntValue3 = XmlHelper.ReadInt(node, "intValue3", 0);
            this.IntValue4 = XmlHelper.ReadInt(node, "intValue4", 0);
            this.IntValue5 = XmlHelper.ReadInt(node, "intValue5", 0);
            // Images are read last; each ReadImage result goes straight to its setter, so a null
            // result removes the stored image.
            this.Image = XmlHelper.ReadImage(node, "image");
            this.Image1 = XmlHelper.ReadImage(node, "image1");
            this.Image2 = XmlHelper.ReadImage(node, "image2");
            this.Image3 = XmlHelper.ReadImage(node, "image3");
            this.Image4 = XmlHelper.ReadImage(node, "image4");
            this.Image5 = XmlHelper.ReadImage(node, "image5");
        }

        /// <summary>
        /// Writes the tile as one element named rootName, with each property as an attribute. The
        /// XmlHelper calls receive the same defaults that LoadFromXml uses when reading, and colors
        /// are written only when their ShouldSerialize method reports a stored entry.
        /// </summary>
        internal void SaveToXml(XmlWriter writer, string rootName) {
            writer.WriteStartElement(rootName);
            // Name comes from the Name property, so a sited tile stores its site's name here.
            XmlHelper.WriteString(writer, "name", this.Name, string.Empty);
            // The template is stored as its position in the owner's Templates list rather than by
            // reference; nothing is written when there is no owner or the template is not in that
            // list, and LoadFromXml then leaves the tile without a template.
            if (this.Template != null) {
                C1TileControl owner = TileControl;
                if (owner != null) {
                    int tmpIndex = owner.Templates.IndexOf(this.Template);
                    if (tmpIndex >= 0) {
                        writer.WriteAttributeString("templateIndex", tmpIndex.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            // Layout values are passed with the default 1, matching LoadFromXml.
            XmlHelper.WriteInt(writer, "leftCell", LeftCell, 1);
            XmlHelper.WriteInt(writer, "topCell", TopCell, 1);
            XmlHelper.WriteInt(writer, "horizontalSize", HorizontalSize, 1);
            XmlHelper.WriteInt(writer, "verticalSize", VerticalSize, 1);
            XmlHelper.WriteBool(writer, "showSlides", ShowSlides, true);
            XmlHelper.WriteBool(writer, "visible", Visible, true);
            XmlHelper.WriteBool(writer, "checked", Checked, false);
            XmlHelper.WriteString(writer, "text", Text, string.Empty);
            XmlHelper.WriteString(writer, "toolTipText", ToolTipText, string.Empty);
            XmlHelper.WriteString(writer, "accessibleDescription", AccessibleDescription, string.Empty);
            XmlHelper.WriteString(writer, "accessibleName", AccessibleName, string.Empty);
            // The role is written only when it differs from Default, and as its enum name so
            // LoadFromXml can parse it back.
            if (AccessibleRole != AccessibleRole.Default) {
                writer.WriteAttributeString("accessibleRole", AccessibleRole.ToString());
            }
            if (this.ShouldSerializeBackColor()) {
                writer.WriteAttributeString("backColor", TileHelpers.FormatColor(this.BackColor));
            }
            if (this.ShouldSerializeForeColor()) {
                writer.WriteAttributeString("foreColor", TileHelpers.FormatColor(this.ForeColor));
            }
            // Index and key are written independently; the public setters keep at most one of the
            // two stored.
            XmlHelper.WriteInt(writer, "imageIndex", ImageIndex, -1);
            XmlHelper.WriteString(writer, "imageKey", ImageKey, string.Empty);
            // The symbol attribute is skipped for None; for any other value the enum name is
            // written.
            if (Symbol != TileSymbol.None) {
                writer.WriteAttributeString("symbol", Symbol.ToString());
            }
            XmlHelper.WriteInt(writer, "intValue", IntValue, 0);
            if (this.ShouldSerializeBackColor1()) {
                writer.WriteAttributeString("backColor1", TileHelpers.FormatColor(this.BackColor1));
            }
            if (this.ShouldSerializeBackColor2()) {
                writer.WriteAttributeString("backColor2", TileHelpers.FormatColor(this.BackColor2));
            }
            if (this.ShouldSerializeBackColor3()) {
                writer.WriteAttributeString("backColor3", TileHelpers.FormatColor(this.BackColor3));
            }
            if (this.ShouldSerializeBackColor4()) {
                writer.WriteAttributeString("backColor4", TileHelpers.FormatColor(this.BackColor4));
            }
            if (this.ShouldSerializeBackColor5()) {
                writer.WriteAttributeString("backColor5", TileHelpers.FormatColor(this.BackColor5));
            }
            if (this.ShouldSerializeForeColor1()) {
                writer.WriteAttributeString("foreColor1", TileHelpers.FormatColor(this.ForeColor1));
            }
            if (this.ShouldSerializeForeColor2()) {
                writer.WriteAttributeString("foreColor2", TileHelpers.FormatColor(this.ForeColor2));
            }
            if (this.ShouldSerializeForeColor3()) {
                writer.WriteAttributeString("foreColor3", TileHelpers.FormatColor(this.ForeColor3));
            }
            if (this.ShouldSerializeForeColor4()) {
                writer.WriteAttributeString("foreColor4", TileHelpers.FormatColor(this.ForeColor4));
            }
            if (this.ShouldSerializeForeColor5()) {
                writer.WriteAttributeString("foreColor5", TileHelpers.FormatColor(this.ForeColor5));
            }
            // Each extra string is passed with an empty default, the value LoadFromXml assumes
            // when the attribute is missing.
            XmlHelper.WriteString(writer, "text1", Text1, string.Empty);
            XmlHelper.WriteString(writer, "text2", Text2, string.Empty);
            XmlHelper.WriteString(writer, "text3", Text3, string.Empty);
            XmlHelper.WriteString(writer, "text4", Text4, string.Empty);
            XmlHelper.WriteString(writer, "text5", Text5, string.Empty);
            XmlHelper.WriteString(writer, "text6", Text6, string.Empty);
            XmlHelper.WriteString(writer, "text7", Text7, string.Empty);
            XmlHelper.WriteString(writer, "text8", Text8, string.Empty);
            XmlHelper.WriteString(writer, "text9", Text9, string.Empty);
            XmlHelper.WriteInt(writer, "intValue1", IntValue1, 0);
            XmlHelper.WriteInt(writer, "intValue2", IntValue2, 0);
            XmlHelper.WriteInt(writer, "intValue3", IntValue3, 0);
            XmlHelper.WriteInt(writer, "intValue4", IntValue4, 0);
            XmlHelper.WriteInt(writer, "intValue5", IntValue5, 0);
            XmlHelper.WriteImage(writer, "image", this.Image);
            XmlHelper.WriteImage(writer, "image1", this.Image1);
            XmlHelper.WriteImage(writer, "image2", this.Image2);
            XmlHelper.WriteImage(writer, "image3", this.Image3);
            XmlHelper.WriteImage(writer, "image4", this.Image4);
            XmlHelper.WriteImage(writer, "image5", this.Image5);
            writer.WriteEndElement();
        }
        #endregion

        #region General properties

        /// <summary>
        /// Gets a value indicating whether the tile is disposed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisposed {
            // Reads the bit that Dispose sets after base.Dispose has run.
            get { return this.GetFlag(fDisposed); }
        }

        /// <summary>
        /// Returns the tile's name
        /// </summary>
        [Browsable(false)]
        public string Name {
            // When the tile is sited the site's name wins and storedName is ignored; the setter
            // writes only storedName, so assigning Name while sited does not change what this
            // getter returns.
            get {
                if (Site == null) {
                    return storedName;
                }
                else {
                    return Site.Name;
                }
            }
            set {
                // Null is stored as an empty string, so Name does not return null for an unsited
                // tile.
                storedName = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Gives the locally stored name even while a site name overrides it in Name.
        /// </summary>
        internal string StoredName {
            get { return storedName; }
        }

        /// <summary>
        /// Gets the C1TileControl object that the tile is contained in.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public C1TileControl TileControl {
            // Walks up through the owning group; null when the tile has no group or the group
            // returns no control.
            get {
                if (parent == null) {
                    return null;
                }
                else {
                    return parent.TileControl;
                }
            }
        }

        /// <summary>
        /// Gets or sets the owner group of the tile (read-only in the collection editor).
        /// </summary>
        [TypeConverter(typeof(GroupRefConverter))]
        [Localization.C1Description("Tile.Group", "Gets or sets the owner group of the tile (read-only in the collection editor).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.All)]
        [Localization.C1Category("Design")]
        public Group Group {
            // Moves the tile to another group of the same control. Nothing happens when the tile
            // has no group, the target is null or already the owner, the collection editor is
            // open, or the two groups do not share one non-null control.
            set {
                Group thisGroup = this.parent;
                if (thisGroup == null || value == null || object.ReferenceEquals(thisGroup, value) || InCollectionEditor) {
                    return;
                }
                C1TileControl ctrl = thisGroup.TileControl;
                if (ctrl == null || !object.ReferenceEquals(ctrl, value.TileControl)) {
                    return;
                }
                // Without a component change service the move is done directly; with one, it is
                // wrapped in a designer transaction with change notifications.
                IComponentChangeService componentChangeSvc = ctrl.GetComponentChangeService();
                if (componentChangeSvc == null) {
                    thisGroup.Tiles.Remove(this);
                    value.Tiles.Add(this);
                }
                else {
                    Exception exc = null;
                    // The transaction's description is built from a format string with the tile's
                    // name and both group names.
                    DesignerTransaction tx = ctrl.GetDesignerHost().CreateTransaction(string.Format(MiscStrings.MoveItemTransaction, Name, thisGroup.Name, value.Name));
                    try {
                        // The Tiles property descriptor is looked up on the old group and reused
                        // for the new one; OnComponentChanging and OnComponentChanged bracket each
                        // collection edit, so the designer is told about both sides of the move.
                        PropertyDescriptor tilesProp = TypeDescriptor.GetProperties(thisGroup)["Tiles"];
                        componentChangeSvc.OnComponentChanging(thisGroup, tilesProp);
                        thisGroup.Tiles.Remove(this);
                        componentChangeSvc.OnComponentChanged(thisGroup, tilesProp, null, null);
                        componentChangeSvc.OnComponentChanging(value, tilesProp);
                        value.Tiles.Add(this);
                        componentChangeSvc.OnComponentChanged(value, tilesProp, null, null);
                        if (tx != null) {
                            tx.Commit();
                        }
                    }
                    catch (Exception ex) {
                        // A failure cancels the transaction, and the caught exception is thrown
                        // again after the try block.
                        exc = ex;
                        if (tx != null) {
                            tx.Cancel();
                        }
                    }
                    if (exc != null) {
                        throw exc;
                    }
                }
                // After the move the control scrolls so that the tile is shown in its new group.
                ctrl.ScrollToTile(this, true);
            }
            get {
                return this.parent;
            }
        }

        /// <summary>
        /// Gets or sets the index of tile in owner group's Tiles collection (read-only in the collection editor).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localization.C1Category("Design")]
        [Localization.C1Description("Tile.Index", "Gets or sets the index of tile in owner group's Tiles collection (read-only in the collection editor).")]
        public int Index {
            // Position in the group's Tiles collection, or -1 when the tile has no group.
            get {
                if (parent != null) {
                    return parent.Tiles.IndexOf(this);
                }
                return -1;
            }
            // Reorders the tile within its own group. Negative values, a tile without a group and
            // an open collection editor are ignored.
            set {
                Group thisGroup = this.parent;
                if (thisGroup == null || value < 0 || InCollectionEditor) {
                    return;
                }
                C1TileControl ctrl = thisGroup.TileControl;
                TileCollection tiles = thisGroup.Tiles;
                int index = tiles.IndexOf(this);
                // Values past the end are clamped to the last position: with 3 tiles, setting 10
                // becomes 2, which after the removal below inserts the tile at the end.
                if (value >= tiles.Count) {
                    value = tiles.Count - 1;
                }

                // Nothing happens when the index is unchanged, the group has no control, or the
                // tile is not found in the collection.
                if (ctrl == null || index == value || index < 0) {
                    return;
                }
                IComponentChangeService componentChangeSvc = ctrl.GetComponentChangeService();
                if (componentChangeSvc == null) {
                    // Remove first, then Insert, so the target index refers to the list after this
                    // tile has been taken out: moving index 0 to 2 in four tiles puts it after the
                    // two that followed it.
                    tiles.RemoveAt(index);
                    tiles.Insert(value, this);
                }
                else {
                    Exception exc = null;
                    // The designer path mirrors the Group setter with one transaction and one
                    // changing and changed pair on the group's Tiles property.
                    DesignerTransaction tx = ctrl.GetDesignerHost().CreateTransaction(MiscStrings.SetIndexPropertyTransaction);
                    try {
                        PropertyDescriptor tilesProp = TypeDescriptor.GetProperties(thisGroup)["Tiles"];
                        componentChangeSvc.OnComponentChanging(thisGroup, tilesProp);
                        tiles.RemoveAt(index);
                        tiles.Insert(value, this);
                        componentChangeSvc.OnComponentChanged(thisGroup, tilesProp, null, null);
                        if (tx != null) {
                            tx.Commit();
                        }
                    }
                    catch (Exception ex) {
                        exc = ex;
                        if (tx != null) {
                            tx.Cancel();
                        }
                    }
                    if (exc != null) {
                        throw exc;
                    }
                }
                // Scrolling keeps the moved tile in view.
                ctrl.ScrollToTile(this, true);
            }
        }

        /// <summary>
        /// Gets or sets the tile template.
        /// </summary>
        [TypeConverter(typeof(TemplateRefConverter))]
        [Localization.C1Category("Appearance")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.All)]
        [Localization.C1Description("Tile.Template", "Gets or sets the tile template.")]
        public Template Template {
            get {
                return template;
            }
            // Only a different reference counts as a change; assigning the same template again
            // does not repaint.
            set {
                if (!object.ReferenceEquals(this.template, value)) {
                    this.template = value;
                    // A running slide show uses the old template's slides, so it is stopped;
                    // StopSlideShow sets PendingState, so the next bitmap build decides again with
                    // the new template.
                    if (ShowSlides) {
                        StopSlideShow();
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Assigns the template without stopping a slide show or invalidating, so the caller
        /// decides when to repaint.
        /// </summary>
        internal void SetTemplateQuiet(Template template) {
            this.template = template;
        }

        #endregion

        #region AmbientValue

        /// <summary>
        /// Gets or sets the data bound to the tile.
        /// </summary>
        [Localization.C1Category("Data")]
        [Bindable(true)]
        [Localizable(false)]
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        [Localization.C1Description("Tile.Tag", "User-defined data associated with the tile.")]
        public object Tag {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Tag, out obj)) {
                    return obj;
                }
                return null;
            }
            set {
                // Null removes the entry, so the getter falls back to null as well.
                if (value != null) {
                    this.propertyBag[TileProperty.Tag] = value;
                }
                else {
                    this.propertyBag.Remove(TileProperty.Tag);
                }
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Gets the horizontal position of the tile relative to the group's content area, in pixels.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int X {
            // Value written by SetLocation; zero until the first layout pass.
            get {
                return unitX;
            }
        }

        /// <summary>
        /// Gets the vertical position of the tile relative to the group's content area, in pixels.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Y {
            get {
                return unitY;
            }
        }

        /// <summary>
        /// Gets the width of the tile, in pixels.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Width {
            get {
                return unitWidth;
            }
        }

        /// <summary>
        /// Gets the height of the tile, in pixels.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Height {
            get {
                return unitHeight;
            }
        }

        /// <summary>
        /// 1-based column of the tile's first cell; the setter rejects values below 1.
        /// </summary>
        private int leftCell = 1;
        /// <summary>
        /// Specifies the ordinal number of the tile's left cell.
        /// </summary>
        [Localization.C1Category("Layout")]
        [DefaultValue(1)]
        [Localization.C1Description("Tile.LeftCell", "Specifies the ordinal number of the tile's left cell.")]
        public int LeftCell {
            get {
                return leftCell;
            }
            set {
                // Values below 1 are reported through ThrowTooSmall with 1 as the limit.
                if (value < 1) {
                    TileHelpers.ThrowTooSmall("LeftCell", value, 1);
                }
                if (leftCell != value) {
                    leftCell = value;
                    // A position change refreshes the group only when the control's
                    // AutomaticLayout is off.
                    RelayoutIfManual();
                }
            }
        }

        /// <summary>
        /// Used when values are applied without side effects: out-of-range values are ignored
        /// rather than reported, and no relayout is triggered.
        /// </summary>
        internal void SetLeftCellQuiet(int value) {
            if (value >= 1) {
                leftCell = value;
            }
        }

        private int topCell = 1;
        /// <summary>
        /// Specifies the ordinal number of the tile's top cell.
        /// </summary>
        [Localization.C1Category("Layout")]
        [DefaultValue(1)]
        [Localization.C1Description("Tile.TopCell", "Specifies the ordinal number of the tile's top cell.")]
        public int TopCell {
            get {
                return topCell;
            }
            set {
                if (value < 1) {
                    TileHelpers.ThrowTooSmall("TopCell", value, 1);
                }
                if (topCell != value) {
                    topCell = value;
                    // Same rule as LeftCell: only a control in manual layout refreshes the group.
                    RelayoutIfManual();
                }
            }
        }

        /// <summary>
        /// Ignores values below 1 and triggers no relayout.
        /// </summary>
        internal void SetTopCellQuiet(int value) {
            if (value >= 1) {
                topCell = value;
            }
        }

        private int horizontalSize = 1;
        /// <summary>
        /// Specifies the width of the tile, in cells.
        /// </summary>
        [Localization.C1Category("Layout")]
        [DefaultValue(1)]
        [Localization.C1Description("Tile.HorizontalSize", "Specifies the width of the tile, in cells.")]
        public int HorizontalSize {
            get {
                return horizontalSize;
            }
            set {
                // The span must be within 1 to 1000; for example 2 makes the tile two cells wide.
                if (value < 1) {
                    TileHelpers.ThrowTooSmall("HorizontalSize", value, 1);
                }
                if (value > 1000) {
                    TileHelpers.ThrowTooLarge("HorizontalSize", value, 1000);
                }
                if (horizontalSize != value) {
                    horizontalSize = value;
                    // A size change always calls InvalidateLayout, unlike a position change, so
                    // cached images are dropped and the group is refreshed in both layout modes.
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Applies the same 1 to 1000 range as the setter but ignores invalid values instead of
        /// reporting them.
        /// </summary>
        internal void SetHorizontalSizeQuiet(int value) {
            if (value >= 1 && value <= 1000) {
                horizontalSize = value;
            }
        }

        private int verticalSize = 1;
        /// <summary>
        /// Specifies the height of the tile, in cells.
        /// </summary>
        [Localization.C1Category("Layout")]
        [DefaultValue(1)]
        [Localization.C1Description("Tile.VerticalSize", "Specifies the height of the tile, in cells.")]
        public int VerticalSize {
            get {
                return verticalSize;
            }
            set {
                if (value < 1) {
                    TileHelpers.ThrowTooSmall("VerticalSize", value, 1);
                }
                if (value > 1000) {
                    TileHelpers.ThrowTooLarge("VerticalSize", value, 1000);
                }
                if (verticalSize != value) {
                    verticalSize = value;
                    // Same as HorizontalSize: cached images are dropped and the group is
                    // refreshed.
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Same range as VerticalSize, without refresh or exception.
        /// </summary>
        internal void SetVerticalSizeQuiet(int value) {
            if (value >= 1 && value <= 1000) {
                verticalSize = value;
            }
        }
        #endregion

        #region Behavior

        /// <summary>
        /// Indicates whether the tile can show slides.
        /// </summary>
        [Localization.C1Category("Behavior")]
        [DefaultValue(true)]
        [Localization.C1Description("Tile.ShowSlides", "Indicates whether the tile can show slides.")]
        public bool ShowSlides {
            get {
                return GetFlag(fShowSlides);
            }
            set {
                // SetFlag reports whether the bit actually flipped, so repeating the current value
                // does nothing.
                bool changed = SetFlag(fShowSlides, value);
                if (changed) {
                    Template template = GetEffectiveTemplate();
                    // Only a template with slides is affected, since CreateTileBitmap starts a
                    // slide show only when there are slides.
                    if (template != null && template.Slides.Count > 0) {
                        // Stopping sets PendingState, so the next bitmap build starts a slide show
                        // when ShowSlides is now true or renders the plain template when it is
                        // false.
                        StopSlideShow();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Flips the bit without stopping a running slide show or invalidating.
        /// </summary>
        internal void SetShowSlidesQuiet(bool value) {
            this.SetFlag(fShowSlides, value);
        }

        /// <summary>
        /// Returns the index of slide currently shown.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SlideIndex {
            get {
                // Returns -1 outside a slide show, so callers can tell a stored index from a shown
                // one.
                if (!InSlideShow) {
                    return -1;
                }
                return this.slideIndex;
            }
        }

        /// <summary>
        /// Indicates whether the tile is visible.
        /// </summary>
        [Localization.C1Category("Behavior")]
        [DefaultValue(true)]
        [Localization.C1Description("Tile.Visible", "Indicates whether the tile is visible.")]
        public bool Visible {
            get {
                return GetFlag(fVisible);
            }
            set {
                // Work is done only when the visibility bit actually changes.
                bool changed = SetFlag(fVisible, value);
                if (changed) {
                    if (parent != null) {
                        // Showing or hiding a checked tile stops the control's cyclic check before
                        // the group is refreshed.
                        if (Checked) {
                            C1TileControl owner = parent.TileControl;
                            if (owner != null) {
                                owner.StopCyclicCheck();
                            }
                        }
                        parent.Refresh(true, false);
                    }
                    // When hidden, the tile drops its slide show and bitmap; clearing LayoutPassed
                    // keeps Invalidate from requesting repaints until layout places the tile again
                    // through SetLocation.
                    if (!value) {
                        StopSlideShow();
                        LayoutPassed = false;
                        DisposeBitmap();
                    }
                }
            }
        }

        /// <summary>
        /// Changes visibility without refreshing the group or releasing bitmaps.
        /// </summary>
        internal void SetVisibleQuiet(bool value) {
            this.SetFlag(fVisible, value);
        }

        /// <summary>
        /// Specifies whether the tile is checked.
        /// </summary>
        [Localization.C1Category("Behavior")]
        [DefaultValue(false)]
        [Localization.C1Description("Tile.Checked", "Specifies whether the tile is checked.")]
        public bool Checked {
            get {
                return GetFlag(fChecked);
            }
            set {
                // Only a real change repaints and notifies; NotifyCheckedChanged then raises
                // CheckedChanged and lets the control apply its radio checking.
                bool changed = SetFlag(fChecked, value);
                if (changed) {
                    Invalidate();
                    NotifyCheckedChanged();
                }
            }
        }

        /// <summary>
        /// Sets the checked bit with no repaint and no CheckedChanged event; it cannot uncheck.
        /// </summary>
        internal void MarkChecked() {
            SetFlag(fChecked, true);
        }

        /// <summary>
        /// Specifies whether the user can give focus to the tile.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Enabled {
            // Derived from the effective template: its EnabledSelector picks which integer
            // decides, where any non-zero value means enabled, or Unbound uses the template's own
            // Enabled. For example, selector IntValue2 with IntValue2 = 5 gives true; with no
            // template the tile counts as disabled, which also makes PerformClick do nothing.
            get {
                var template = GetEffectiveTemplate();
                if (template != null) {
                    switch (template.EnabledSelector) {
                        case IntValueSelector.Default: return this.IntValue != 0;
                        case IntValueSelector.Unbound: return template.Enabled;
                        case IntValueSelector.IntValue1: return this.IntValue1 != 0;
                        case IntValueSelector.IntValue2: return this.IntValue2 != 0;
                        case IntValueSelector.IntValue3: return this.IntValue3 != 0;
                        case IntValueSelector.IntValue4: return this.IntValue4 != 0;
                        case IntValueSelector.IntValue5: return this.IntValue5 != 0;
                    }
                }
                return false;
            }
        }

        #endregion

        #region Text

        /// <summary>
        /// Gets or sets the text on the tile.
        /// </summary>
        [Localization.C1Description("Tile.Text", "Specifies the text on the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        [Localization.C1Category("Appearance")]
        public string Text {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                // Null is treated as empty, so Text does not return null.
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text != value) {
                    // Empty text removes the entry instead of storing an empty string, keeping the
                    // bag to non-default values.
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text);
                    }
                    else {
                        this.propertyBag[TileProperty.Text] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Stores only non-empty text and leaves any existing entry when given an empty string; it
        /// reads Length directly, so it expects a non-null value, and it does not repaint.
        /// </summary>
        internal void SetTextQuiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text] = value;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip text for the tile.
        /// </summary>
        [Localizable(true)]
        [Localization.C1Description("Tile.ToolTipText", "Specifies the tooltip text for the tile.")]
        [DefaultValue("")]
        [Localization.C1Category("Appearance")]
        public string ToolTipText {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ToolTipText, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                // This setter stores or removes the text without calling Invalidate, so a tooltip
                // change does not rebuild the bitmap.
                if (string.IsNullOrEmpty(value)) {
                    this.propertyBag.Remove(TileProperty.ToolTipText);
                }
                else {
                    this.propertyBag[TileProperty.ToolTipText] = value;
                }
            }
        }

        /// <summary>
        /// Like SetTextQuiet, it expects a non-null string and ignores empty ones.
        /// </summary>
        internal void SetToolTipTextQuiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.ToolTipText] = value;
            }
        }

        #endregion

        #region Colors

        /// <summary>
        /// Gets or sets the background color for the tile.
        /// </summary>
        [Localization.C1Category("Appearance")]
        [Localization.C1Description("Tile.BackColor", "Specifies the background color for the tile.")]
        [Localizable(true)]
        public Color BackColor {
            // Color.Empty stands for not set; GetBackColor then picks a color from the control.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.BackColor, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                // Setting an equal value does nothing; Color.Empty removes the stored entry, which
                // also makes ShouldSerializeBackColor return false.
                if (this.BackColor != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.BackColor);
                    }
                    else {
                        this.propertyBag[TileProperty.BackColor] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.BackColor"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor() {
            // Persisted only when an entry exists, and the setter stores entries only for
            // non-empty colors.
            return propertyBag.ContainsKey(TileProperty.BackColor);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.BackColor"/> property to its default value.
        /// </summary>
        public void ResetBackColor() {
            // The reset goes through the setter, so it also repaints the tile when a color was
            // stored.
            this.BackColor = Color.Empty;
        }
        /// <summary>
        /// Stores non-empty colors without repainting; Color.Empty leaves any existing entry in
        /// place.
        /// </summary>
        internal void SetBackColorQuiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.BackColor] = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color for the tile.
        /// </summary>
        [Localization.C1Category("Appearance")]
        [Localization.C1Description("Tile.ForeColor", "Specifies the foreground color for the tile.")]
        [Localizable(true)]
        public Color ForeColor {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ForeColor, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                // Same rules as BackColor: Empty removes the entry and any change repaints.
                if (this.ForeColor != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.ForeColor);
                    }
                    else {
                        this.propertyBag[TileProperty.ForeColor] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.ForeColor"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor() {
            // True only while a non-empty foreground color is stored; SaveToXml uses the same
            // check.
            return propertyBag.ContainsKey(TileProperty.ForeColor);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.ForeColor"/> property to its default value.
        /// </summary>
        public void ResetForeColor() {
            // Uses the setter, so a stored color is removed and the tile repaints.
            this.ForeColor = Color.Empty;
        }

        /// <summary>
        /// Ignores Color.Empty and does not repaint.
        /// </summary>
        internal void SetForeColorQuiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.ForeColor] = value;
            }
        }

        #endregion

        #region Content

        /// <summary>
        /// Gets or sets the image for the tile.
        /// </summary>
        [Localization.C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Localization.C1Description("Tile.Image", "Specifies an image displayed on the tile.")]
        [DefaultValue(null)]
        public Image Image {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Image, out obj)) {
                    return (Image)obj;
                }
                return null;
            }
            set {
                // References are compared, so assigning a different Image object with the same
                // pixels still stores it and repaints.
                if (this.Image != value) {
                    if (value == null) {
                        this.propertyBag.Remove(TileProperty.Image);
                    }
                    else {
                        this.propertyBag[TileProperty.Image] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Stores a non-null image without repainting; null is ignored rather than clearing the
        /// entry.
        /// </summary>
        internal void SetImageQuiet(Image value) {
            if (value != null) {
                this.propertyBag[TileProperty.Image] = value;
            }
        }

        /// <summary>
        /// Gets the ImageList object that the tile is contained in.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public ImageList ImageList {
            // Taken from the owning control, or null without one; the designer's image index and
            // key editors read it through RelatedImageList.
            get {
                C1TileControl ctrl = TileControl;
                if (ctrl == null) {
                    return null;
                }
                return ctrl.ImageList;
            }
        }

        /// <summary>
        /// The index of an image in the C1TileControl.ImageList.
        /// </summary>
        [Localization.C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [RelatedImageList("ImageList")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
        [Localization.C1Description("Tile.ImageIndex", "The index of an image in the C1TileControl.ImageList.")]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Localizable(true)]
        [DefaultValue(-1)]
        public int ImageIndex {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ImageIndex, out obj)) {
                    return (int)obj;
                }
                return -1;
            }
            set {
                if (this.ImageIndex != value) {
                    // A negative value clears the index; a non-negative one also clears ImageKey,
                    // so the setters keep at most one of the two stored.
                    if (value < 0) {
                        this.propertyBag.Remove(TileProperty.ImageIndex);
                    }
                    else {
                        this.propertyBag.Remove(TileProperty.ImageKey);
                        this.propertyBag[TileProperty.ImageIndex] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Unlike the setter, this leaves ImageKey in place, so both entries can end up stored;
        /// GetImage then tries the key first.
        /// </summary>
        internal void SetImageIndexQuiet(int value) {
            if (value >= 0) {
                this.propertyBag[TileProperty.ImageIndex] = value;
            }
        }

        /// <summary>
        /// The image key in the C1TileControl.ImageList.
        /// </summary>
        [Localization.C1Category("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [RelatedImageList("ImageList")]
        [Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
        [Localization.C1Description("Tile.ImageKey", "The image key in the C1TileControl.ImageList.")]
        [TypeConverter(typeof(ImageKeyConverter))]
        [Localizable(true)]
        [DefaultValue("")]
        public string ImageKey {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ImageKey, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                // An empty key clears the entry; a non-empty key removes ImageIndex, the reverse
                // of the ImageIndex setter.
                if (this.ImageKey != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.ImageKey);
                    }
                    else {
                        this.propertyBag.Remove(TileProperty.ImageIndex);
                        this.propertyBag[TileProperty.ImageKey] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Stores a non-empty key without clearing ImageIndex and without repainting.
        /// </summary>
        internal void SetImageKeyQuiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.ImageKey] = value;
            }
        }

        /// <summary>
        /// Gets or sets the symbol identifier for the tile.
        /// </summary>
        [Localization.C1Category("Appearance")]
        [Editor("C1.Win.C1Tile.Design.SymbolEditor, C1.Win.C1TileControl.4.Design", typeof(UITypeEditor))]
        [Localization.C1Description("Tile.Symbol", "Specifies a symbol associated with the tile.")]
        [DefaultValue(TileSymbol.Power)]
        public TileSymbol Symbol {
            // Power is returned when no symbol is stored.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Symbol, out obj)) {
                    return (TileSymbol)obj;
                }
                return TileSymbol.Power;
            }
            set {
                // Only a changed value updates the bag and repaints the tile.
                if (this.Symbol != value) {
                    if (value == TileSymbol.None) {
                        this.propertyBag.Remove(TileProperty.Symbol);
                    }
                    else {
                        this.propertyBag[TileProperty.Symbol] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Ignores None and does not repaint.
        /// </summary>
        internal void SetSymbolQuiet(TileSymbol value) {
            if (value != TileSymbol.None) {
                this.propertyBag[TileProperty.Symbol] = value;
            }
        }

        /// <summary>
        /// Gets or sets the integer value associated with the tile.
        /// </summary>
        [Localization.C1Category("Data")]
        [Localization.C1Description("Tile.IntValue", "Specifies an integer value that can be used by template elements.")]
        [DefaultValue(0)]
        public int IntValue {
            // Zero when nothing is stored; with the template's Default EnabledSelector this value
            // also decides Enabled.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.IntValue, out obj)) {
                    return (int)obj;
                }
                return 0;
            }
            set {
                if (this.IntValue != value) {
                    // Zero removes the entry; any other change stores the value and repaints.
                    if (value == 0) {
                        this.propertyBag.Remove(TileProperty.IntValue);
                    }
                    else {
                        this.propertyBag[TileProperty.IntValue] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Stores non-zero values only, without repaint.
        /// </summary>
        internal void SetIntValueQuiet(int value) {
            if (value != 0) {
                this.propertyBag[TileProperty.IntValue] = value;
            }
        }

        #endregion

        #region Design-time flags

        /// <summary>
        /// Gets or sets a value indicating whether the tile is in collection editor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool InCollectionEditor {
            // While this is true, the Group and Index setters return without making changes.
            get { return GetFlag(fInCollectionEditor); }
            set { SetFlag(fInCollectionEditor, value); }
        }
        #endregion

        #region MoreColors

        /// <summary>
        /// Specifies the first additional background color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.BackColor1", "Specifies the first additional background color for the tile.")]
        public Color BackColor1 {
            // The five extra background colors follow the BackColor pattern: Empty means unset,
            // and an actual change stores or removes the entry and repaints.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.BackColor1, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                if (BackColor1 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.BackColor1);
                    }
                    else {
                        this.propertyBag[TileProperty.BackColor1] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.BackColor1"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor1() {
            // True only while a non-empty first extra background color is stored; SaveToXml writes
            // the color only in that case.
            return propertyBag.ContainsKey(TileProperty.BackColor1);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.BackColor1"/> property to its default value.
        /// </summary>
        public void ResetBackColor1() {
            // Goes through the setter, so the entry is removed and the tile repaints when a color
            // was stored.
            this.BackColor1 = Color.Empty;
        }
        /// <summary>
        /// Ignores Color.Empty and leaves any stored value; no repaint.
        /// </summary>
        internal void SetBackColor1Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.BackColor1] = value;
            }
        }

        /// <summary>
        /// Specifies the second additional background color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.BackColor2", "Specifies the second additional background color for the tile.")]
        public Color BackColor2 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.BackColor2, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                // Same rule as BackColor1: an equal value does nothing, Empty removes the entry.
                if (BackColor2 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.BackColor2);
                    }
                    else {
                        this.propertyBag[TileProperty.BackColor2] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.BackColor2"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor2() {
            // Checks for a stored entry of the second extra background color.
            return propertyBag.ContainsKey(TileProperty.BackColor2);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.BackColor2"/> property to its default value.
        /// </summary>
        public void ResetBackColor2() {
            this.BackColor2 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetBackColor2Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.BackColor2] = value;
            }
        }

        /// <summary>
        /// Specifies the third additional background color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.BackColor3", "Specifies the third additional background color for the tile.")]
        public Color BackColor3 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.BackColor3, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                // Same rule as BackColor1 for the third slot.
                if (BackColor3 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.BackColor3);
                    }
                    else {
                        this.propertyBag[TileProperty.BackColor3] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.BackColor3"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor3() {
            return propertyBag.ContainsKey(TileProperty.BackColor3);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.BackColor3"/> property to its default value.
        /// </summary>
        public void ResetBackColor3() {
            this.BackColor3 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetBackColor3Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.BackColor3] = value;
            }
        }

        /// <summary>
        /// Specifies the fourth additional background color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.BackColor4", "Specifies the fourth additional background color for the tile.")]
        public Color BackColor4 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.BackColor4, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                // Same rule as BackColor1 for the fourth slot.
                if (BackColor4 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.BackColor4);
                    }
                    else {
                        this.propertyBag[TileProperty.BackColor4] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.BackColor4"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor4() {
            return propertyBag.ContainsKey(TileProperty.BackColor4);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.BackColor4"/> property to its default value.
        /// </summary>
        public void ResetBackColor4() {
            this.BackColor4 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetBackColor4Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.BackColor4] = value;
            }
        }

        /// <summary>
        /// Specifies the fifth additional background color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.BackColor5", "Specifies the fifth additional background color for the tile.")]
        public Color BackColor5 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.BackColor5, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                // Same rule as BackColor1 for the fifth slot.
                if (BackColor5 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.BackColor5);
                    }
                    else {
                        this.propertyBag[TileProperty.BackColor5] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.BackColor5"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeBackColor5() {
            return propertyBag.ContainsKey(TileProperty.BackColor5);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.BackColor5"/> property to its default value.
        /// </summary>
        public void ResetBackColor5() {
            this.BackColor5 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetBackColor5Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.BackColor5] = value;
            }
        }

        /// <summary>
        /// Specifies the first additional foreground color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.ForeColor1", "Specifies the first additional foreground color for the tile.")]
        public Color ForeColor1 {
            // The five extra foreground colors use the same storage, reset and persistence rules
            // as the extra background colors.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ForeColor1, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                if (ForeColor1 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.ForeColor1);
                    }
                    else {
                        this.propertyBag[TileProperty.ForeColor1] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.ForeColor1"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor1() {
            // True only while a non-empty first extra foreground color is stored.
            return propertyBag.ContainsKey(TileProperty.ForeColor1);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.ForeColor1"/> property to its default value.
        /// </summary>
        public void ResetForeColor1() {
            this.ForeColor1 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetForeColor1Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.ForeColor1] = value;
            }
        }

        /// <summary>
        /// Specifies the second additional foreground color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.ForeColor2", "Specifies the second additional foreground color for the tile.")]
        public Color ForeColor2 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ForeColor2, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                // Equal values are ignored; Empty removes the second extra foreground color.
                if (ForeColor2 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.ForeColor2);
                    }
                    else {
                        this.propertyBag[TileProperty.ForeColor2] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.ForeColor2"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor2() {
            return propertyBag.ContainsKey(TileProperty.ForeColor2);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.ForeColor2"/> property to its default value.
        /// </summary>
        public void ResetForeColor2() {
            this.ForeColor2 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetForeColor2Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.ForeColor2] = value;
            }
        }

        /// <summary>
        /// Specifies the third additional foreground color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.ForeColor3", "Specifies the third additional foreground color for the tile.")]
        public Color ForeColor3 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ForeColor3, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                if (ForeColor3 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.ForeColor3);
                    }
                    else {
                        this.propertyBag[TileProperty.ForeColor3] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.ForeColor3"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor3() {
            return propertyBag.ContainsKey(TileProperty.ForeColor3);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.ForeColor3"/> property to its default value.
        /// </summary>
        public void ResetForeColor3() {
            this.ForeColor3 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetForeColor3Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.ForeColor3] = value;
            }
        }

        /// <summary>
        /// Specifies the fourth additional foreground color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.ForeColor4", "Specifies the fourth additional foreground color for the tile.")]
        public Color ForeColor4 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ForeColor4, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                if (ForeColor4 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.ForeColor4);
                    }
                    else {
                        this.propertyBag[TileProperty.ForeColor4] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.ForeColor4"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor4() {
            return propertyBag.ContainsKey(TileProperty.ForeColor4);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.ForeColor4"/> property to its default value.
        /// </summary>
        public void ResetForeColor4() {
            this.ForeColor4 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetForeColor4Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.ForeColor4] = value;
            }
        }

        /// <summary>
        /// Specifies the fifth additional foreground color for the tile.
        /// </summary>
        [Localization.C1Category("MoreColors", "More Colors")]
        [Localizable(true)]
        [Localization.C1Description("Tile.ForeColor5", "Specifies the fifth additional foreground color for the tile.")]
        public Color ForeColor5 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.ForeColor5, out obj)) {
                    return (Color)obj;
                }
                return Color.Empty;
            }
            set {
                if (ForeColor5 != value) {
                    if (value.IsEmpty) {
                        this.propertyBag.Remove(TileProperty.ForeColor5);
                    }
                    else {
                        this.propertyBag[TileProperty.ForeColor5] = value;
                    }
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="C1.Win.C1Tile.Tile.ForeColor5"/> property should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeForeColor5() {
            return propertyBag.ContainsKey(TileProperty.ForeColor5);
        }

        /// <summary>
        /// Resets the <see cref="C1.Win.C1Tile.Tile.ForeColor5"/> property to its default value.
        /// </summary>
        public void ResetForeColor5() {
            this.ForeColor5 = Color.Empty;
        }
        /// <summary>
        /// Stores a non-empty color only, without repaint.
        /// </summary>
        internal void SetForeColor5Quiet(Color value) {
            if (!value.IsEmpty) {
                this.propertyBag[TileProperty.ForeColor5] = value;
            }
        }
        #endregion

        #region MoreImages

        /// <summary>
        /// Specifies the first additional image that can be displayed on the tile.
        /// </summary>
        [Localization.C1Category("MoreImages", "More Images")]
        [Localization.C1Description("Tile.Image1", "Specifies the first additional image that can be displayed on the tile.")]
        [DefaultValue(null)]
        public Image Image1 {
            // The extra images use the Image rules: null removes the entry and a different
            // reference repaints.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Image1, out obj)) {
                    return (Image)obj;
                }
                return null;
            }
            set {
                if (this.Image1 != value) {
                    if (value == null) {
                        this.propertyBag.Remove(TileProperty.Image1);
                    }
                    else {
                        this.propertyBag[TileProperty.Image1] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Stores a non-null image only, without repaint.
        /// </summary>
        internal void SetImage1Quiet(Image value) {
            if (value != null) {
                this.propertyBag[TileProperty.Image1] = value;
            }
        }

        /// <summary>
        /// Specifies the second additional image that can be displayed on the tile.
        /// </summary>
        [Localization.C1Category("MoreImages", "More Images")]
        [Localization.C1Description("Tile.Image2", "Specifies the second additional image that can be displayed on the tile.")]
        [DefaultValue(null)]
        public Image Image2 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Image2, out obj)) {
                    return (Image)obj;
                }
                return null;
            }
            set {
                // Reference comparison, as for Image; null clears the second extra image.
                if (this.Image2 != value) {
                    if (value == null) {
                        this.propertyBag.Remove(TileProperty.Image2);
                    }
                    else {
                        this.propertyBag[TileProperty.Image2] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetImage2Quiet(Image value) {
            if (value != null) {
                this.propertyBag[TileProperty.Image2] = value;
            }
        }

        /// <summary>
        /// Specifies the third additional image that can be displayed on the tile.
        /// </summary>
        [Localization.C1Category("MoreImages", "More Images")]
        [Localization.C1Description("Tile.Image3", "Specifies the third additional image that can be displayed on the tile.")]
        [DefaultValue(null)]
        public Image Image3 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Image3, out obj)) {
                    return (Image)obj;
                }
                return null;
            }
            set {
                if (this.Image3 != value) {
                    if (value == null) {
                        this.propertyBag.Remove(TileProperty.Image3);
                    }
                    else {
                        this.propertyBag[TileProperty.Image3] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Stores a non-null image only, without repaint.
        /// </summary>
        internal void SetImage3Quiet(Image value) {
            if (value != null) {
                this.propertyBag[TileProperty.Image3] = value;
            }
        }

        /// <summary>
        /// Specifies the fourth additional image that can be displayed on the tile.
        /// </summary>
        [Localization.C1Category("MoreImages", "More Images")]
        [Localization.C1Description("Tile.Image4", "Specifies the fourth additional image that can be displayed on the tile.")]
        [DefaultValue(null)]
        public Image Image4 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Image4, out obj)) {
                    return (Image)obj;
                }
                return null;
            }
            set {
                if (this.Image4 != value) {
                    if (value == null) {
                        this.propertyBag.Remove(TileProperty.Image4);
                    }
                    else {
                        this.propertyBag[TileProperty.Image4] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetImage4Quiet(Image value) {
            if (value != null) {
                this.propertyBag[TileProperty.Image4] = value;
            }
        }

        /// <summary>
        /// Specifies the fifth additional image that can be displayed on the tile.
        /// </summary>
        [Localization.C1Category("MoreImages", "More Images")]
        [Localization.C1Description("Tile.Image5", "Specifies the fifth additional image that can be displayed on the tile.")]
        [DefaultValue(null)]
        public Image Image5 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Image5, out obj)) {
                    return (Image)obj;
                }
                return null;
            }
            set {
                // Reference comparison, as for Image; null clears the fifth extra image.
                if (this.Image5 != value) {
                    if (value == null) {
                        this.propertyBag.Remove(TileProperty.Image5);
                    }
                    else {
                        this.propertyBag[TileProperty.Image5] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetImage5Quiet(Image value) {
            if (value != null) {
                this.propertyBag[TileProperty.Image5] = value;
            }
        }
        #endregion

        #region MoreText

        /// <summary>
        /// Specifies the first additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text1", "Specifies the first additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text1 {
            // The nine extra strings share the Text rules: empty when absent, and an actual change
            // repaints.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text1, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                // Null is turned into empty, so the comparison and the length check below work on
                // a real string.
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text1 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text1);
                    }
                    else {
                        this.propertyBag[TileProperty.Text1] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Stores non-empty text only and expects a non-null value; no repaint.
        /// </summary>
        internal void SetText1Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text1] = value;
            }
        }

        /// <summary>
        /// Specifies the second additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text2", "Specifies the second additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text2 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text2, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text2 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text2);
                    }
                    else {
                        this.propertyBag[TileProperty.Text2] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Same as SetText1Quiet for the second string.
        /// </summary>
        internal void SetText2Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text2] = value;
            }
        }

        /// <summary>
        /// Specifies the third additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text3", "Specifies the third additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text3 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text3, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text3 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text3);
                    }
                    else {
                        this.propertyBag[TileProperty.Text3] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetText3Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text3] = value;
            }
        }

        /// <summary>
        /// Specifies the fourth additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text4", "Specifies the fourth additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text4 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text4, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text4 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text4);
                    }
                    else {
                        this.propertyBag[TileProperty.Text4] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Same as SetText1Quiet for the fourth string.
        /// </summary>
        internal void SetText4Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text4] = value;
            }
        }

        /// <summary>
        /// Specifies the fifth additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text5", "Specifies the fifth additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text5 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text5, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text5 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text5);
                    }
                    else {
                        this.propertyBag[TileProperty.Text5] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetText5Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text5] = value;
            }
        }

        /// <summary>
        /// Specifies the sixth additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text6", "Specifies the sixth additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text6 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text6, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text6 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text6);
                    }
                    else {
                        this.propertyBag[TileProperty.Text6] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetText6Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text6] = value;
            }
        }

        /// <summary>
        /// Specifies the seventh additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text7", "Specifies the seventh additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text7 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text7, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text7 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text7);
                    }
                    else {
                        this.propertyBag[TileProperty.Text7] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetText7Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text7] = value;
            }
        }

        /// <summary>
        /// Specifies the eighth additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text8", "Specifies the eighth additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text8 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text8, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text8 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text8);
                    }
                    else {
                        this.propertyBag[TileProperty.Text8] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetText8Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text8] = value;
            }
        }

        /// <summary>
        /// Specifies the ninth additional text string for the tile.
        /// </summary>
        [Localization.C1Category("MoreText", "More Text")]
        [Localization.C1Description("Tile.Text9", "Specifies the ninth additional text string for the tile.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Text9 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.Text9, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.Text9 != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.Text9);
                    }
                    else {
                        this.propertyBag[TileProperty.Text9] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Same as SetText1Quiet for the ninth string.
        /// </summary>
        internal void SetText9Quiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.Text9] = value;
            }
        }
        #endregion

        #region MoreValues

        /// <summary>
        /// Specifies the first additional integer value that can be used by template elements.
        /// </summary>
        [Localization.C1Category("MoreValues", "More Values")]
        [Localization.C1Description("Tile.IntValue1", "Specifies the first additional integer value that can be used by template elements.")]
        [DefaultValue(0)]
        public int IntValue1 {
            // The extra integers default to zero; a template's EnabledSelector can pick one of
            // them to decide Enabled, and a change repaints.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.IntValue1, out obj)) {
                    return (int)obj;
                }
                return 0;
            }
            set {
                if (this.IntValue1 != value) {
                    if (value == 0) {
                        this.propertyBag.Remove(TileProperty.IntValue1);
                    }
                    else {
                        this.propertyBag[TileProperty.IntValue1] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Stores non-zero values only, without repaint.
        /// </summary>
        internal void SetIntValue1Quiet(int value) {
            if (value != 0) {
                this.propertyBag[TileProperty.IntValue1] = value;
            }
        }

        /// <summary>
        /// Specifies the second additional integer value that can be used by template elements.
        /// </summary>
        [Localization.C1Category("MoreValues", "More Values")]
        [Localization.C1Description("Tile.IntValue2", "Specifies the second additional integer value that can be used by template elements.")]
        [DefaultValue(0)]
        public int IntValue2 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.IntValue2, out obj)) {
                    return (int)obj;
                }
                return 0;
            }
            set {
                if (this.IntValue2 != value) {
                    if (value == 0) {
                        this.propertyBag.Remove(TileProperty.IntValue2);
                    }
                    else {
                        this.propertyBag[TileProperty.IntValue2] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Same as SetIntValue1Quiet for the second value.
        /// </summary>
        internal void SetIntValue2Quiet(int value) {
            if (value != 0) {
                this.propertyBag[TileProperty.IntValue2] = value;
            }
        }

        /// <summary>
        /// Specifies the third additional integer value that can be used by template elements.
        /// </summary>
        [Localization.C1Category("MoreValues", "More Values")]
        [Localization.C1Description("Tile.IntValue3", "Specifies the third additional integer value that can be used by template elements.")]
        [DefaultValue(0)]
        public int IntValue3 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.IntValue3, out obj)) {
                    return (int)obj;
                }
                return 0;
            }
            set {
                if (this.IntValue3 != value) {
                    if (value == 0) {
                        this.propertyBag.Remove(TileProperty.IntValue3);
                    }
                    else {
                        this.propertyBag[TileProperty.IntValue3] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetIntValue3Quiet(int value) {
            if (value != 0) {
                this.propertyBag[TileProperty.IntValue3] = value;
            }
        }

        /// <summary>
        /// Specifies the fourth additional integer value that can be used by template elements.
        /// </summary>
        [Localization.C1Category("MoreValues", "More Values")]
        [Localization.C1Description("Tile.IntValue4", "Specifies the fourth additional integer value that can be used by template elements.")]
        [DefaultValue(0)]
        public int IntValue4 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.IntValue4, out obj)) {
                    return (int)obj;
                }
                return 0;
            }
            set {
                if (this.IntValue4 != value) {
                    if (value == 0) {
                        this.propertyBag.Remove(TileProperty.IntValue4);
                    }
                    else {
                        this.propertyBag[TileProperty.IntValue4] = value;
                    }
                    Invalidate();
                }
            }
        }
        internal void SetIntValue4Quiet(int value) {
            if (value != 0) {
                this.propertyBag[TileProperty.IntValue4] = value;
            }
        }

        /// <summary>
        /// Specifies the fifth additional integer value that can be used by template elements.
        /// </summary>
        [Localization.C1Category("MoreValues", "More Values")]
        [Localization.C1Description("Tile.IntValue5", "Specifies the fifth additional integer value that can be used by template elements.")]
        [DefaultValue(0)]
        public int IntValue5 {
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.IntValue5, out obj)) {
                    return (int)obj;
                }
                return 0;
            }
            set {
                if (this.IntValue5 != value) {
                    if (value == 0) {
                        this.propertyBag.Remove(TileProperty.IntValue5);
                    }
                    else {
                        this.propertyBag[TileProperty.IntValue5] = value;
                    }
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Same as SetIntValue1Quiet for the fifth value.
        /// </summary>
        internal void SetIntValue5Quiet(int value) {
            if (value != 0) {
                this.propertyBag[TileProperty.IntValue5] = value;
            }
        }
        #endregion

        #region Accessibility

        /// <summary>
        /// Gets or sets the description text of the default action for accessibility clients.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string AccessibleDefaultActionDescription {
            // Stored like Text, but the setter below does not call Invalidate, so changing it does
            // not rebuild the bitmap.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.AccessibleDefaultActionDescription, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.AccessibleDefaultActionDescription != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.AccessibleDefaultActionDescription);
                    }
                    else {
                        this.propertyBag[TileProperty.AccessibleDefaultActionDescription] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Stores non-empty strings only and expects a non-null value.
        /// </summary>
        internal void SetAccessibleDefaultActionDescriptionQuiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.AccessibleDefaultActionDescription] = value;
            }
        }

        /// <summary>
        /// The description that will be reported to accessibility clients.
        /// </summary>
        [Localization.C1Category("Accessibility")]
        [Localization.C1Description("Tile.AccessibleDescription", "The description that will be reported to accessibility clients.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string AccessibleDescription {
            // Same storage as the default action description; empty removes the entry and no
            // repaint follows.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.AccessibleDescription, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.AccessibleDescription != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.AccessibleDescription);
                    }
                    else {
                        this.propertyBag[TileProperty.AccessibleDescription] = value;
                    }
                }
            }
        }
        /// <summary>
        /// Stores non-empty strings only and expects a non-null value.
        /// </summary>
        internal void SetAccessibleDescriptionQuiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.AccessibleDescription] = value;
            }
        }

        /// <summary>
        /// The name that will be reported to accessibility clients.
        /// </summary>
        [Localization.C1Category("Accessibility")]
        [Localization.C1Description("Tile.AccessibleName", "The name that will be reported to accessibility clients.")]
        [DefaultValue("")]
        public string AccessibleName {
            // Same storage rule; SaveToXml and LoadFromXml carry it under the accessibleName
            // attribute.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.AccessibleName, out obj)) {
                    return (string)obj;
                }
                return string.Empty;
            }
            set {
                if (value == null) {
                    value = string.Empty;
                }
                if (this.AccessibleName != value) {
                    if (value.Length == 0) {
                        this.propertyBag.Remove(TileProperty.AccessibleName);
                    }
                    else {
                        this.propertyBag[TileProperty.AccessibleName] = value;
                    }
                }
            }
        }
        internal void SetAccessibleNameQuiet(string value) {
            if (value.Length > 0) {
                this.propertyBag[TileProperty.AccessibleName] = value;
            }
        }

        /// <summary>
        /// The role that will be reported to accessibility clients.
        /// </summary>
        [Localization.C1Category("Accessibility")]
        [Localization.C1Description("Tile.AccessibleRole", "The role that will be reported to accessibility clients.")]
        [DefaultValue(AccessibleRole.Default)]
        public AccessibleRole AccessibleRole {
            // Default is the unset value: the getter returns it when nothing is stored and the
            // setter removes the entry for it.
            get {
                object obj;
                if (this.propertyBag.TryGetValue(TileProperty.AccessibleRole, out obj)) {
                    return (AccessibleRole)obj;
                }
                return AccessibleRole.Default;
            }
            set {
                if (this.AccessibleRole != value) {
                    if (value == AccessibleRole.Default) {
                        this.propertyBag.Remove(TileProperty.AccessibleRole);
                    }
                    else {
                        this.propertyBag[TileProperty.AccessibleRole] = value;
                    }
                }
            }
        }
        /// <summary>
        /// Ignores Default, so an existing role stays stored.
        /// </summary>
        internal void SetAccessibleRoleQuiet(AccessibleRole value) {
            if (value != AccessibleRole.Default) {
                this.propertyBag[TileProperty.AccessibleRole] = value;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when the tile is redrawing, after painting the tile's template.
        /// </summary>
        [Localization.C1Category("Appearance")]
        [Localization.C1Description("Tile.Paint", "Occurs when the tile is redrawing, after painting the tile's template.")]
        public event PaintEventHandler Paint;

        /// <summary>
        /// Raises the <see cref="Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data. </param>
        protected virtual void OnPaint(PaintEventArgs e) {
            // Called from CreateTileBitmap with a Graphics on the cached tile bitmap, after the
            // template and before check frames, so handlers draw into the cache in tile
            // coordinates and their output is reused until the bitmap is invalidated.
            if (Paint != null) {
                Paint(this, e);
            }
        }

        /// <summary>
        /// Occurs when the tile is clicked.
        /// </summary>
        [Localization.C1Category("Action")]
        [Localization.C1Description("Tile.Click", "Occurs when the tile is clicked.")]
        public event EventHandler Click;

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnClick(EventArgs e) {
            // Raised by ActivateTile before the control's own click handling.
            if (Click != null) {
                Click(this, e);
            }
        }

        /// <summary>
        /// Occurs when the tile is checked or unchecked.
        /// </summary>
        [Localization.C1Category("PropertyChanged", "Property Changed")]
        [Localization.C1Description("Tile.CheckedChanged", "Occurs when the tile is checked or unchecked.")]
        public event EventHandler CheckedChanged;

        /// <summary>
        /// Raises the <see cref="E:C1.Win.C1Tile.Tile.CheckedChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnCheckedChanged(EventArgs e) {
            // Raised by NotifyCheckedChanged after the cyclic check is stopped and before the
            // control's radio check.
            if (CheckedChanged != null) {
                CheckedChanged(this, e);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Generates a Click event for the tile.
        /// </summary>
        internal void ActivateTile() {
            // A disposed tile raises nothing and does not reach the control.
            if (IsDisposed) {
                return;
            }
            // User handlers run first and the control's HandleTileClick runs after them, so
            // anything a handler changes is already in place when the control reacts.
            OnClick(EventArgs.Empty);
            Group thisGroup = this.parent;
            if (thisGroup != null) {
                C1TileControl ctrl = thisGroup.TileControl;
                if (ctrl != null) {
                    ctrl.HandleTileClick(this);
                }
            }
        }

        /// <summary>
        /// Raises the CheckedChanged event and updates the checked state of the other tiles.
        /// </summary>
        internal void NotifyCheckedChanged() {
            // A disposed tile neither raises the event nor takes part in radio checking.
            if (this.IsDisposed) {
                return;
            }
            C1TileControl ctrl = TileControl;
            // A change on a visible tile stops the control's cyclic check before the event is
            // raised.
            if (Visible && ctrl != null) {
                ctrl.StopCyclicCheck();
            }
            OnCheckedChanged(EventArgs.Empty);
            if (ctrl != null) {
                // After handlers run, the control applies its checking rules: RadioCheck for a
                // newly checked tile, RadioUncheck otherwise.
                if (Checked) {
                    ctrl.RadioCheck(this);
                }
                else {
                    ctrl.RadioUncheck(this);
                }
            }
        }

        /// <summary>
        /// Simulates tile click.
        /// </summary>
        public void PerformClick() {
            Group thisGroup = this.parent;
            // A simulated click goes through only when the tile, its group and the control are all
            // visible and both the tile and the control are enabled; otherwise the call does
            // nothing.
            if (Visible && Enabled && thisGroup != null && thisGroup.Visible) {
                C1TileControl ctrl = thisGroup.TileControl;
                if (ctrl != null && ctrl.Visible && ctrl.Enabled) {
                    ActivateTile();
                }
            }
        }

        /// <summary>
        /// Causes a redraw of the tile.
        /// </summary>
        public void Invalidate() {
            // ConsumeValidBitmap succeeds only if the bitmap was valid, so a tile already marked
            // stale skips the work below until it has been rendered again.
            if (Visible && ConsumeValidBitmap()) {
                // Slide images are released but the array is kept, so a running slide show refills
                // the same slots.
                DisposeSlideBitmaps(false);
                Group thisGroup = this.parent;
                // A repaint is requested only after layout has placed the tile through
                // SetLocation.
                if (thisGroup != null && LayoutPassed) {
                    C1TileControl ctrl = thisGroup.TileControl;
                    if (ctrl != null) {
                        if (ctrl.Horizontal) {
                            // Tile start along the scroll axis in viewport coordinates; the
                            // group's control is invalidated only if the span from start to start
                            // plus size touches 0 to the viewport length. With viewport width 800,
                            // a tile starting at 820 is skipped, and one starting at -120 with
                            // width 100 ends at -20 and is skipped too.
                            int invOffsetH = thisGroup.X + unitX + ctrl.ScrollOffset;
                            if (invOffsetH <= ctrl.ViewportWidth) {
                                invOffsetH += unitWidth;
                                if (invOffsetH >= 0) {
                                    thisGroup.InvalidateControl();
                                }
                            }
                        }
                        else {
                            // Same test on the vertical axis against the viewport height.
                            int invOffsetV = thisGroup.Y + unitY + ctrl.ScrollOffset;
                            if (invOffsetV <= ctrl.ViewportHeight) {
                                invOffsetV += unitHeight;
                                if (invOffsetV >= 0) {
                                    thisGroup.InvalidateControl();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves a value representing the tile's background color.
        /// </summary>
        /// <returns>A <see cref="Color"/> object representing the tile's background color.</returns>
        public Color GetBackColor() {
            // Resolves the background in priority order: a checked tile uses the control's check
            // color (the hot check color when hovering and both hot colors are set), a hovered
            // tile uses the hot color, then the tile's own color, and finally the control's tile
            // color.
            Color result = this.BackColor;
            C1TileControl ctrl = TileControl;
            if (ctrl == null) {
                if (result.IsEmpty) {
                    // Without a control, the tile's own color is used, or a fixed near-white when
                    // none is set.
                    result = ScrollBarResources.NearWhite;
                }
                return result;
            }
            bool checkedState = this.Checked;
            if (this.CheckedChanging) {
                // While CheckedChanging is set, the colors of the other check state are used,
                // matching what CreateTileBitmap draws during the change.
                checkedState = !checkedState;
            }
            if (checkedState) {
                // Check colors apply only when the control defines CheckBackColor; otherwise a
                // checked tile falls through to the hover and normal colors.
                if (!ctrl.CheckBackColor.IsEmpty) {
                    // The hot check color also needs HotBackColor, so with HotBackColor empty no
                    // hot color applies to a checked tile either.
                    if (this.Hovering && !ctrl.HotBackColor.IsEmpty && !ctrl.HotCheckBackColor.IsEmpty) {
                        return ctrl.HotCheckBackColor;
                    }
                    return ctrl.CheckBackColor;
                }
            }
            // With HotBackColor empty, hovering does not change the background; PaintTile draws a
            // hover frame instead.
            if (this.Hovering) {
                if (!ctrl.HotBackColor.IsEmpty) {
                    return ctrl.HotBackColor;
                }
            }
            if (result.IsEmpty) {
                result = ctrl.TileBackColor;
            }
            return result;
        }

        /// <summary>
        /// Retrieves a value representing the tile's foreground color. 
        /// </summary>
        /// <returns>A <see cref="Color"/> object representing the tile's foreground color.</returns>
        public Color GetForeColor() {
            // Mirrors GetBackColor, but each foreground color applies only when its matching
            // background condition holds: check foregrounds need CheckBackColor and HotForeColor
            // needs HotBackColor.
            Color result = this.ForeColor;
            C1TileControl ctrl = TileControl;
            if (ctrl == null) {
                if (result.IsEmpty) {
                    result = ScrollBarResources.Black;
                }
                return result;
            }
            bool checkedState = this.Checked;
            if (this.CheckedChanging) {
                checkedState = !checkedState;
            }
            if (checkedState) {
                if (!ctrl.CheckBackColor.IsEmpty) {
                    if (this.Hovering && !ctrl.HotBackColor.IsEmpty && !ctrl.HotCheckForeColor.IsEmpty) {
                        return ctrl.HotCheckForeColor;
                    }
                    // With no check foreground, a checked tile falls back to its own color and
                    // then the control's, skipping the hover color.
                    if (!ctrl.CheckForeColor.IsEmpty) {
                        return ctrl.CheckForeColor;
                    }
                    if (result.IsEmpty) {
                        result = ctrl.TileForeColor;
                    }
                    return result;
                }
            }
            if (this.Hovering) {
                if (!ctrl.HotBackColor.IsEmpty) {
                    // A hovered tile with HotForeColor set but HotBackColor empty keeps its normal
                    // foreground.
                    if (!ctrl.HotForeColor.IsEmpty) {
                        return ctrl.HotForeColor;
                    }
                }
            }
            if (result.IsEmpty) {
                result = ctrl.TileForeColor;
            }
            return result;
        }

        /// <summary>
        /// Retrieves an image that can be displayed on the tile.
        /// </summary>
        /// <returns>An <see cref="Image"/> object.</returns>
        public Image GetImage() {
            // An image from the control's ImageList wins over the Image property: the key is tried
            // first, then the index if it is in range. For example, ImageIndex 4 with a list of 3
            // images finds nothing in the list, so Image is returned, which may be null.
            Image result = null;
            int imageIndex = this.ImageIndex;
            string imageKey = this.ImageKey;
            if (imageIndex >= 0 || imageKey.Length > 0) {
                ImageList imageList = null;
                C1TileControl ctrl = TileControl;
                if (ctrl != null) {
                    imageList = ctrl.ImageList;
                }
                if (imageList != null) {
                    if (imageKey.Length > 0) {
                        // ImageList's key indexer yields null for a key it does not hold, and the
                        // Image property is then used instead.
                        result = imageList.Images[imageKey];
                    }
                    else if (imageIndex >= 0 && imageIndex < imageList.Images.Count) {
                        result = imageList.Images[imageIndex];
                    }
                }
            }
            if (result == null) {
                result = Image;
            }
            return result;
        }

        /// <summary>
        /// Sets design-time related flags.
        /// </summary>
        /// <param name="value">The design-time selection state to set.</param>
        /// <param name="sizable">The design-time sizable state to set.</param>
        /// <returns>True if designer flags have changed, false otherwise.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SetDesignerSelected(bool value, bool sizable) {
            // Both flags are updated on separate statements, so the second SetFlag runs even when
            // the first reports a change; the result says whether either flag changed.
            bool selectionChanged = SetFlag(fDesignerSelected, value);
            bool sizingChanged = SetFlag(fDesignerSizable, sizable);
            return selectionChanged || sizingChanged;
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Returns the tile's bitmap outside the normal paint path. During a transition the bitmap
        /// is marked stale and a fixed constant is added to the ticks before rebuilding; afterwards
        /// the slide show is stopped and PendingState is set, so the tile decides again on its next
        /// regular render.
        /// </summary>
        internal Bitmap GetBitmap(long ticks) {
            if (this.InTransition) {
                ConsumeValidBitmap();
                ticks += 10000000000L;
            }

            // Rebuilds only when the bitmap is stale; otherwise the cached image is returned as it
            // is.
            if (!ValidBitmap) {
                CreateTileBitmap(TileControl, ticks);
            }
            StopSlideShow();
            return tileBitmap;
        }

        /// <summary>
        /// Copies the cached bitmap onto the control's Graphics at the tile's scrolled position and
        /// draws state frames around it. Steps run in this order: check-image hint, inflation,
        /// scroll offset and culling, bitmap rebuild, padding and right-to-left mirroring, clipped
        /// drawing, then hover, focus and designer frames. Expects the tile to have a group.
        /// </summary>
        internal void PaintTile(Graphics gfx, C1TileControl tc, long ticks) {
            // skip display of moving tiles
            if (this.Moving) {
                return;
            }
            // get required info
            Padding p = tc.Padding;
            // Working copies of size and group-relative position, adjusted below while the fields
            // themselves stay unchanged.
            int w = unitWidth;
            int h = unitHeight;
            int unitOffsetH = parent.X + unitX;
            int unitOffsetV = parent.Y + unitY;
            bool rtl = tc.Rtl;
            // display check frame if necessary
            if (visCheckDelta != 0 && !this.Checked && tc.AllowChecking) {
                // The check hint appears only on an unchecked tile whose check offset is non-zero
                // and only when the control allows checking; the images are drawn under the shared
                // resource lock.
                lock (ScrollBarResources.SyncRoot) {
                    // While the check state is changing, the target check image is drawn instead
                    // of the normal one.
                    var ckImg = this.CheckedChanging ? tc.GetCheckImageTo() : tc.GetCheckImage();
                    int checkmarkWidth = TileHelpers.Scale(ckImg.Width);
                    int checkmarkHeight = TileHelpers.Scale(ckImg.Height);
                    int ckOfs = TileHelpers.Scale(4);
                    // Top-right corner inset by Scale(4) from the top and right edges; padding and
                    // the scroll offset map group coordinates to control coordinates.
                    int x = p.Left + unitOffsetH + w - checkmarkWidth - ckOfs;
                    int y = p.Top + unitOffsetV + ckOfs;
                    if (tc.Horizontal) {
                        x += tc.ScrollOffset;
                    }
                    else {
                        y += tc.ScrollOffset;
                    }
                    if (rtl) {
                        // Mirrored for right-to-left layouts through RtlTransform with the image
                        // width.
                        x = tc.RtlTransform(x, checkmarkWidth);
                    }
                    gfx.DrawImage(ckImg, x, y, checkmarkWidth, checkmarkHeight);
                }
            }
            // display focus frame if necessary
            int offset = tc.MovingDelta;
            // The control's MovingDelta takes precedence; the tile's own InfDelta applies only
            // when it is zero.
            if (offset == 0) {
                offset = visInfDelta;
            }
            if (offset != 0) {
                // The delta is scaled and applied to every side. A scaled offset of 3 turns a
                // 100x100 tile at (10,10) into 106x106 at (7,7); a negative offset shrinks the
                // tile, and one that leaves no width or height skips painting.
                offset = TileHelpers.Scale(offset);
                unitOffsetH -= offset;
                unitOffsetV -= offset;
                w += offset + offset;
                h += offset + offset;
                if (w <= 0 || h <= 0) {
                    return;
                }
            }
            // calculate tile bounds
            if (tc.Horizontal) {
                // In horizontal mode the scroll offset moves the tile along X and the check delta
                // shifts it along Y; vertical mode swaps the axes.
                unitOffsetH += tc.ScrollOffset;
                unitOffsetV += visCheckDelta;
                // A tile wholly outside the viewport is not drawn: one that starts past its end or
                // ends before zero.
                if (unitOffsetH > tc.ViewportWidth || unitOffsetH + w < 0) {
                    return;
                }
            }
            else {
                unitOffsetV += tc.ScrollOffset;
                unitOffsetH += visCheckDelta;
                if (unitOffsetV > tc.ViewportHeight || unitOffsetV + h < 0) {
                    return;
                }
            }
            // ensure that bitmap is valid
            if (!ValidBitmap) {
                // The bitmap is rebuilt here when stale; if there is still no bitmap afterwards,
                // for example for a tile that has never had a template, nothing is drawn.
                CreateTileBitmap(tc, ticks);
                if (tileBitmap == null) {
                    return;
                }
            }
            // apply padding adjustments
            unitOffsetH += p.Left;
            // Padding turns group coordinates into client coordinates.
            unitOffsetV += p.Top;
            // For right-to-left, left and right padding are swapped for the clip rectangle below
            // and the x position is mirrored.
            if (rtl) {
                int tmp = p.Left;
                p.Left = p.Right;
                p.Right = tmp;
                unitOffsetH = tc.RtlTransform(unitOffsetH, w);
            }

            // prepare to paint
            int dbl = TileHelpers.Scale(2);
            // The tile area grown by Scale(2) on each side; the hover, focus and designer frames
            // below are drawn around it.
            var maxBounds = new Rectangle(unitOffsetH - dbl, unitOffsetV - dbl, w + dbl + dbl, h + dbl + dbl);
            // Clip area is the client rectangle minus padding, so tiles scrolled under the padding
            // are cut off.
            var tcClip = tc.ClientRectangle;
            tcClip.X += p.Left;
            tcClip.Y += p.Top;
            tcClip.Width -= p.Horizontal;
            tcClip.Height -= p.Vertical;
            if (offset != 0) {
                // An inflated or shrunk tile draws the whole bitmap stretched into the changed
                // rectangle, without clipping to the padding.
                gfx.DrawImage(tileBitmap, new Rectangle(unitOffsetH, unitOffsetV, w, h), new Rectangle(0, 0, unitWidth, unitHeight), GraphicsUnit.Pixel);
            }
            else {
                // truncate destination rectangle to clipping area
                int sx = 0;
                int sy = 0;
                // Otherwise the destination is trimmed to the clip area and the source rectangle
                // moved by the same amount. For example, a tile at x=5 with the clip starting at
                // x=10 gets delta 5: it is drawn from x=10, its source starts at column 5 and its
                // width drops by 5.
                if (unitOffsetH < tcClip.X) {
                    var delta = tcClip.X - unitOffsetH;
                    sx += delta;
                    unitOffsetH += delta;
                    w -= delta;
                }
                if (unitOffsetH + w > tcClip.Right) {
                    w = tcClip.Right - unitOffsetH;
                }
                if (unitOffsetV < tcClip.Y) {
                    var delta = tcClip.Y - unitOffsetV;
                    sy += delta;
                    unitOffsetV += delta;
                    h -= delta;
                }
                if (unitOffsetV + h > tcClip.Bottom) {
                    h = tcClip.Bottom - unitOffsetV;
                }
                // A tile trimmed to nothing is skipped.
                if (w > 0 && h > 0) {
                    gfx.DrawImage(tileBitmap, unitOffsetH, unitOffsetV, new Rectangle(sx, sy, w, h), GraphicsUnit.Pixel);
                }
            }
            // mouse made over
            if (this.Hovering) {
                // The hover frame is drawn only when the control has no hot background color; with
                // one, hovering is shown through GetBackColor.
                if (tc.HotBackColor.IsEmpty) {
                    TileHelpers.DrawFrame(gfx, maxBounds, tc.HotBorderColor, TileHelpers.Scale(4));
                }
            }
            // display focus rectangle
            if (this.Focused) {
                // The focus frame sits half the margin inside the hover frame, with a thinner pen.
                TileHelpers.DrawFrame(gfx, new Rectangle(maxBounds.X + dbl / 2, maxBounds.Y + dbl / 2, maxBounds.Width - dbl, maxBounds.Height - dbl),
                    tc.FocusedBorderColor, TileHelpers.Scale(2));
            }
            // display designer frames if necessary
            if (this.DesignerSelected) {
                // Selected tiles get a dashed frame plus either resize handles or a selection
                // frame; otherwise a hot frame is drawn when the designer hovers over the tile.
                TileHelpers.DrawDashFrame(gfx, maxBounds, ScrollBarResources.Sky, ScrollBarResources.Blue);
                if (this.DesignerSizable) {
                    TileHelpers.DrawCaptureFrame(gfx, maxBounds);
                    // A non-empty resizing rectangle shows the size being dragged; it is given in
                    // group coordinates and moved into client coordinates the same way as the
                    // tile.
                    var resizingRect = tc.ResizingRect;
                    if (resizingRect.Width > 0 && resizingRect.Height > 0) {
                        p = tc.Padding;
                        resizingRect.X += parent.X + p.Left;
                        resizingRect.Y += parent.Y + p.Top;
                        if (tc.Horizontal) {
                            resizingRect.X += tc.ScrollOffset;
                        }
                        else {
                            resizingRect.Y += tc.ScrollOffset;
                        }
                        // Moved 2 left and up and grown by 3, so the dashed line lies 2 pixels
                        // outside the left and top edges and 1 pixel outside the right and bottom.
                        resizingRect.X -= 2;
                        resizingRect.Y -= 2;
                        resizingRect.Width += 3;
                        resizingRect.Height += 3;
                        if (rtl) {
                            resizingRect.X = tc.RtlTransform(resizingRect.X, resizingRect.Width);
                        }
                        Pen pen = new Pen(ScrollBarResources.ResizeFrameColor);
                        pen.DashStyle = DashStyle.Dash;
                        gfx.DrawRectangle(pen, resizingRect);
                        pen.Dispose();
                    }
                }
                else {
                    TileHelpers.DrawSelectionFrame(gfx, maxBounds);
                }
            }
            else if (this.DesignerHot) {
                TileHelpers.DrawExtendingHotFrame(gfx, maxBounds, ScrollBarResources.Wine, ScrollBarResources.Red);
            }
        }

        /// <summary>
        /// Schedules the next slide change from the slide's own delay plus the value the control's
        /// NextAdvanceVariance returns for the slide's variance.
        /// </summary>
        private void InitSlideSpan(C1TileControl tc, Slide slide, long ticks) {
            int delay = slide.AdvanceSlideAfter;
            delay += tc.NextAdvanceVariance(slide.AdvanceVariance);
            if (delay < 0) { // suppress advancing
                delay = 0;
            }
            // Delay units are 10000 ticks each: a delay of 3000 with a variance of 500 gives
            // nextSlideTime = ticks + 35,000,000, and a negative total schedules the change at the
            // current ticks.
            this.nextSlideTime = 10000L * delay + ticks;
        }

        /// <summary>
        /// Renders the tile into tileBitmap using the effective template. It first starts a pending
        /// slide show, then advances the slide show against ticks with rendered slides kept in
        /// slideBitmaps, and finally draws the template (plain, current slide, or a transition
        /// between two slides), raises Paint and adds border and check decorations.
        /// </summary>
        private void CreateTileBitmap(C1TileControl tc, long ticks) {
            Template tpl = GetEffectiveTemplate();
            // With no effective template nothing is built and ValidBitmap stays clear, so later
            // calls try again.
            if (tpl == null) {
                return;
            }
            int itemsCount = tpl.Slides.Count;
            // handle PendingState flag
            if (PendingState) {
                // PendingState is consumed once; a slide show starts only when the template has
                // slides and ShowSlides is on, otherwise the tile renders statically until
                // StopSlideShow sets PendingState again.
                PendingState = false;
                if (itemsCount > 0 && this.ShowSlides) {
                    // An index past the end, left from a template with more slides, restarts at
                    // the first slide.
                    if (this.slideIndex >= itemsCount) {
                        this.slideIndex = 0;
                    }
                    this.InSlideShow = true;
                    Slide firstSlide = tpl.Slides[this.slideIndex];
                    InitSlideSpan(tc, firstSlide, ticks);
                    // Registers the tile with the control's slide show; StopSlideShow unregisters
                    // it through the control's StopSlideShow.
                    tc.StartSlideShow(this);
                }
            }
            // handle SlideShow logic
            double offset = 0d;
            // Transition kind, eased progress and the index of the incoming slide; they stay None,
            // 0 and the current index when no switch is due.
            SlideTransition transition = SlideTransition.None;
            int nextItemIndex = this.slideIndex;
            Bitmap[] bitmaps = this.slideBitmaps;
            if (this.InSlideShow) {
                // The cache is allocated lazily with one slot per slide; DisposeSlideBitmaps(true)
                // drops it, so a restart allocates it again for the current slide count.
                if (bitmaps == null) {
                    slideBitmaps = bitmaps = new Bitmap[itemsCount];
                }
                // handle slideshow state
                if (ticks > this.nextSlideTime) {
                    nextItemIndex += 1;
                    if (nextItemIndex == itemsCount) {
                        nextItemIndex = 0;
                    }
                    Slide nextSlide = tpl.Slides[nextItemIndex];
                    // create nextslide if necessary
                    if (bitmaps[nextItemIndex] == null) {
                        var img = new Bitmap(unitWidth, unitHeight, PixelFormat.Format32bppPArgb);
                        using (Graphics gfx = Graphics.FromImage(img)) {
                            tpl.Render(gfx, this, nextSlide);
                        }
                        bitmaps[nextItemIndex] = img;
                    }
                    // update transition and ticks
                    transition = nextSlide.Transition;
                    // Elapsed time is measured from the scheduled switch in the same units as
                    // TransitionDuration, that is ticks divided by 10000.
                    if (transition != SlideTransition.None) {
                        int tsDuration = nextSlide.TransitionDuration;
                        int tsTicks = (int)((ticks - this.nextSlideTime) / 10000L);
                        double tsAcceleration = nextSlide.TransitionAcceleration;
                        // A transition runs while elapsed time is below its duration and the
                        // acceleration is above 0.0001; otherwise it counts as finished and the
                        // switch happens in this call.
                        if (tsTicks < tsDuration && tsAcceleration > 0.0001) {
                            double coeff = (double)tsTicks / (double)tsDuration;
                            // Eased progress from 0 to 1: offset = 1 - (1 - c^a)^(1/a) with c the
                            // elapsed fraction. With a = 1 this is linear, so c = 0.5 gives 0.5;
                            // with a = 2 and c = 0.5 it is 1 - sqrt(0.75), about 0.134, so the
                            // transition starts slowly.
                            offset = 1d - Math.Pow(1d - Math.Pow(coeff, tsAcceleration), 1d / tsAcceleration);
                            this.InTransition = true;
                        }
                        else {
                            transition = SlideTransition.None;
                        }
                    }
                    // advance slides if necessary
                    if (transition == SlideTransition.None) {
                        if (itemsCount > 2) { // dispose unncessary slide
                            // With three or more slides the outgoing image is freed; with one or
                            // two slides it is kept, because it is the next one needed after the
                            // switch.
                            Bitmap img = bitmaps[this.slideIndex];
                            if (img != null) {
                                bitmaps[this.slideIndex] = null;
                                img.Dispose();
                            }
                        }
                        // The incoming slide becomes current, its own delay is scheduled from
                        // these ticks, and any transition ends.
                        this.slideIndex = nextItemIndex;
                        this.InitSlideSpan(tc, nextSlide, ticks);
                        this.InTransition = false;
                    }
                }
                // refill cache if necessary
                if (bitmaps[this.slideIndex] == null) {
                    var img = new Bitmap(unitWidth, unitHeight, PixelFormat.Format32bppPArgb);
                    using (Graphics gfx = Graphics.FromImage(img)) {
                        tpl.Render(gfx, this, tpl.Slides[this.slideIndex]);
                    }
                    bitmaps[this.slideIndex] = img;
                }
            }
            // refill tile
            if (tileBitmap != null) {
                if (lastBitmapWidth != unitWidth || lastBitmapHeight != unitHeight) {
                    // recreate image to filter design-time changes
                    tileBitmap.Dispose();
                    // Size is recorded again below when the replacement bitmap is created.
                    tileBitmap = null;
                }
            }
            if (tileBitmap == null) {
                // A new bitmap uses premultiplied 32-bit ARGB like the slide images and records
                // its size for the comparison above.
                tileBitmap = new Bitmap(unitWidth, unitHeight, PixelFormat.Format32bppPArgb);
                lastBitmapWidth = unitWidth;
                lastBitmapHeight = unitHeight;
            }
            // The flag is set before drawing, so an Invalidate triggered during rendering, for
            // example by a Paint handler changing a property, marks the new image stale again.
            this.ValidBitmap = true;
            using (Graphics gfx = Graphics.FromImage(tileBitmap)) {
                // Three ways to render: the plain template outside a slide show, the cached
                // current slide, or both slides with the transition kind and eased offset.
                if (!this.InSlideShow) {
                    tpl.Render(gfx, this);
                }
                else if (!this.InTransition) {
                    tpl.Render(gfx, this, bitmaps[this.slideIndex]);
                }
                else {
                    tpl.Render(gfx, this, bitmaps[this.slideIndex], bitmaps[nextItemIndex], transition, offset);
                }
                // Paint handlers draw over the template in tile coordinates, before borders and
                // check marks.
                var e = new PaintEventArgs(gfx, new Rectangle(0, 0, unitWidth, unitHeight));
                this.OnPaint(e);
                // A custom check background means the checked state is shown by color, so the thin
                // tile border is still drawn and the thick check frame is not.
                bool customCheckFr = !tc.CheckBackColor.IsEmpty;
                // While CheckedChanging is set, the opposite state is drawn.
                bool visCheck = this.Checked;
                if (this.CheckedChanging) {
                    visCheck = !visCheck;
                }
                if (customCheckFr || !visCheck) {
                    var pen = new Pen(tc.TileBorderColor);
                    // One-pixel border along the bitmap edges; the -1 keeps the right and bottom
                    // lines inside a bitmap of Width by Height.
                    gfx.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                    pen.Dispose();
                }
                if (visCheck) {
                    if (!customCheckFr) {
                        // Check frame of Scale(4) width; the pen is centred on the rectangle's
                        // outline, so the half-width inset keeps the whole stroke inside the
                        // bitmap.
                        int ckframeWidth = TileHelpers.Scale(4);
                        var pen = new Pen(tc.CheckBorderColor, ckframeWidth);
                        gfx.DrawRectangle(pen, ckframeWidth / 2, ckframeWidth / 2, Width - ckframeWidth, Height - ckframeWidth);
                        pen.Dispose();
                    }
                    // The corner image and check mark are drawn only once the check change is
                    // complete.
                    if (!CheckedChanging) {
                        lock (ScrollBarResources.SyncRoot) {
                            Image img;
                            int ckmarkWidth, ckmarkHeight;

                            bool rtl = tc.Rtl;
                            if (!customCheckFr) {
                                // The corner image goes at the top-right, or top-left for
                                // right-to-left, and only without a custom check color.
                                img = tc.GetCheckCornerImage();
                                ckmarkWidth = TileHelpers.Scale(img.Width);
                                ckmarkHeight = TileHelpers.Scale(img.Height);
                                if (!rtl) {
                                    gfx.DrawImage(img, Width - ckmarkWidth, 0, ckmarkWidth, ckmarkHeight);
                                }
                                else {
                                    gfx.DrawImage(img, 0, 0, ckmarkWidth, ckmarkHeight);
                                }
                            }
                            // The check mark sits Scale(4) in from the top and the right edge, or
                            // the left edge for right-to-left.
                            img = tc.GetCheckImageTo();
                            ckmarkWidth = TileHelpers.Scale(img.Width);
                            ckmarkHeight = TileHelpers.Scale(img.Height);
                            int ckOfs = TileHelpers.Scale(4);
                            if (!rtl) {
                                gfx.DrawImage(img, Width - ckmarkWidth - ckOfs, ckOfs, ckmarkWidth, ckmarkHeight);
                            }
                            else {
                                gfx.DrawImage(img, ckOfs, ckOfs, ckmarkWidth, ckmarkHeight);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the tile's bitmap as obsolete.
        /// </summary>
        internal bool ConsumeValidBitmap() {
            // Returns true only on the change from valid to stale, which lets Invalidate act once
            // per rendered bitmap.
            if (this.ValidBitmap) {
                this.ValidBitmap = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Frees tile's underlying bitmap cache.
        /// </summary>
        internal void DisposeBitmap() {
            // Releases the bitmap and marks it stale; the next render creates a new one.
            if (tileBitmap != null) {
                ValidBitmap = false;
                tileBitmap.Dispose();
                tileBitmap = null;
            }
        }

        /// <summary>
        /// Marks the bitmap stale and drops the reference without disposing it, unlike
        /// DisposeBitmap.
        /// </summary>
        internal void ForgetBitmap() {
            ValidBitmap = false;
            tileBitmap = null;
        }

        /// <summary>
        /// Ends a running slide show: clears the state bits, frees all slide images and the cache
        /// array, and unregisters from the control. PendingState is set even when no show was
        /// running, so the next CreateTileBitmap decides again whether to start one.
        /// </summary>
        internal void StopSlideShow() {
            if (InSlideShow) {
                InSlideShow = false;
                InTransition = false;
                this.DisposeSlideBitmaps(true);
                C1TileControl owner = TileControl;
                if (owner != null) {
                    owner.StopSlideShow(this);
                }
            }
            PendingState = true;
        }

        /// <summary>
        /// Frees each cached slide image; clearArray also drops the array. Passing false keeps the
        /// slots for a running slide show to refill, as Invalidate and InvalidateLayout do.
        /// </summary>
        internal void DisposeSlideBitmaps(bool clearArray) {
            Bitmap[] cache = this.slideBitmaps;
            if (cache != null) {
                for (int i = 0; i < cache.Length; i++) {
                    Bitmap img = cache[i];
                    if (img != null) {
                        // The slot is cleared before Dispose, so the cache does not keep a
                        // disposed bitmap.
                        cache[i] = null;
                        img.Dispose();
                    }
                }
                if (clearArray) {
                    slideBitmaps = null;
                }
            }
        }

        /// <summary>
        /// Sets only the back reference; the group's Tiles collection is not touched, so callers
        /// keep the two consistent.
        /// </summary>
        internal void SetOwnerGroup(Group group) {
            this.parent = group;
        }

        #endregion

        #region Layout event helpers

        /// <summary>
        /// For a visible tile, drops slide images and marks the bitmap stale, then refreshes the
        /// group in either layout mode; a hidden tile is left alone.
        /// </summary>
        internal void InvalidateLayout() {
            if (Visible) {
                DisposeSlideBitmaps(false);
                this.ConsumeValidBitmap();
                Group group = this.parent;
                if (group != null) {
                    group.Refresh(true, false);
                }
            }
        }

        /// <summary>
        /// Refreshes the group only for a visible tile in a control whose AutomaticLayout is off.
        /// </summary>
        internal void RelayoutIfManual() {
            if (Visible) {
                Group thisGroup = this.parent;
                if (thisGroup != null) {
                    C1TileControl ctrl = thisGroup.TileControl;
                    if (ctrl != null && !ctrl.AutomaticLayout) {
                        thisGroup.Refresh(true, false);
                    }
                }
            }
        }
        #endregion

        #region Layout results

        /// <summary>
        /// Stores the layout position and marks the tile as laid out, which lets Invalidate request
        /// repaints.
        /// </summary>
        internal void SetLocation(int tlX, int tlY) {
            this.unitX = tlX;
            this.unitY = tlY;
            this.LayoutPassed = true;
        }

        /// <summary>
        /// Stores the pixel size without invalidating; a changed size makes the next
        /// CreateTileBitmap replace the tile bitmap.
        /// </summary>
        internal void SetSize(int w, int h) {
            this.unitWidth = w;
            this.unitHeight = h;
        }
        #endregion

        #region Hit test

        /// <summary>
        /// Classifies a point in control coordinates against the tile: one of eight resize handles
        /// in manual layout, the tile body, or nothing. It expects the tile to have a group with a
        /// control, and a point inside the control's padding gives None.
        /// </summary>
        internal HitArea HitTest(Point p) {
            C1TileControl tc = parent.TileControl;
            // Padding is scaled with the Rtl setting passed along, and the content area is the
            // client rectangle minus that padding.
            Padding tcPadding = TileHelpers.ScalePadding(tc.Padding, tc.Rtl);
            Rectangle maxBounds = tc.ClientRectangle;
            maxBounds.X += tcPadding.Left;
            maxBounds.Y += tcPadding.Top;
            maxBounds.Width -= tcPadding.Horizontal;
            maxBounds.Height -= tcPadding.Vertical;
            if (maxBounds.Contains(p)) {
                // The point is moved into group coordinates by removing the padding.
                p.X -= tcPadding.Left;
                p.Y -= tcPadding.Top;

                int w = unitWidth;
                int h = unitHeight;
                int ofsH = parent.X + unitX;
                int ofsV = parent.Y + unitY;
                if (tc.Horizontal) {
                    ofsH += tc.ScrollOffset;
                }
                else {
                    ofsV += tc.ScrollOffset;
                }
                if (tc.Rtl) {
                    // Right-to-left mirroring uses the hit-test variant of the transform.
                    ofsH = tc.RtlTransformForHitTest(ofsH, w);
                }

                // Handle grid: the origin moves 5 pixels up and left and the size grows by 4, so
                // each 7x7 handle covers a corner or edge midpoint. For a 100-wide tile at x=0,
                // the top handles start at -5, 47 and 99.
                w += 4;
                h += 4;
                ofsH -= 5;
                ofsV -= 5;

                // Handles exist only when the control is not in automatic layout; they are tested
                // before the body, so a handle wins where it overlaps the tile.
                if (!tc.AutomaticLayout) {
                    int marginHalfH = w / 2;
                    int marginHalfV = h / 2;

                    maxBounds = new Rectangle(ofsH, ofsV, 7, 7);
                    if (maxBounds.Contains(p)) {
                        return HitArea.TopLeft;
                    }
                    maxBounds.X = ofsH + marginHalfH;
                    if (maxBounds.Contains(p)) {
                        return HitArea.TopSide;
                    }
                    maxBounds.X = ofsH + w;
                    if (maxBounds.Contains(p)) {
                        return HitArea.TopRight;
                    }
                    maxBounds.X = ofsH;
                    maxBounds.Y = ofsV + marginHalfV;
                    if (maxBounds.Contains(p)) {
                        return HitArea.LeftSide;
                    }
                    maxBounds.X = ofsH + w;
                    if (maxBounds.Contains(p)) {
                        return HitArea.RightSide;
                    }
                    maxBounds.X = ofsH;
                    maxBounds.Y = ofsV + h;
                    if (maxBounds.Contains(p)) {
                        return HitArea.BottomLeft;
                    }
                    maxBounds.X = ofsH + marginHalfH;
                    if (maxBounds.Contains(p)) {
                        return HitArea.BottomSide;
                    }
                    maxBounds.X = ofsH + w;
                    if (maxBounds.Contains(p)) {
                        return HitArea.BottomRight;
                    }
                }

                // The body test uses the laid-out rectangle again: adding back 5 and removing the
                // 4 gives x, y, width and height exactly as placed.
                maxBounds.X = ofsH + 5;
                maxBounds.Y = ofsV + 5;
                maxBounds.Width = w - 4;
                maxBounds.Height = h - 4;
                if (maxBounds.Contains(p)) {
                    return HitArea.CenterPoint;
                }
            }
            return HitArea.None;
        }
        #endregion

        #region Internals

        /// <summary>
        /// Returns the tile's own template, or the control's DefaultTemplate when none is set and
        /// the control is not disposed; a disposed own template gives null rather than the default.
        /// </summary>
        internal Template GetEffectiveTemplate() {
            Template result = this.template;
            if (result == null) {
                C1TileControl ctrl = TileControl;
                if (ctrl != null && !ctrl.IsDisposed) {
                    result = ctrl.DefaultTemplate;
                }
            }
            else if (result.IsDisposed) {
                result = null;
            }
            return result;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Taken from the group; false when the tile has no group.
        /// </summary>
        internal bool Rtl {
            get {
                if (this.parent == null) {
                    return false;
                }
                return this.parent.Rtl;
            }
        }

        private bool ValidBitmap {
            get { return this.GetFlag(fValidBitmap); }
            set { this.SetFlag(fValidBitmap, value); }
        }

        internal bool DesignerHot {
            get { return this.GetFlag(fDesignerHot); }
            set { this.SetFlag(fDesignerHot, value); }
        }

        internal bool DesignerSelected {
            get { return this.GetFlag(fDesignerSelected); }
        }

        internal bool DesignerSizable {
            get { return this.GetFlag(fDesignerSizable); }
        }

        internal bool Hovering {
            get { return this.GetFlag(fHovering); }
            set { this.SetFlag(fHovering, value); }
        }

        internal bool Moving {
            get { return this.GetFlag(fMoving); }
            set { this.SetFlag(fMoving, value); }
        }

        internal bool Focused {
            get { return this.GetFlag(fFocused); }
            set { this.SetFlag(fFocused, value); }
        }

        /// <summary>
        /// A real change repaints, because colors and check decorations are drawn from the opposite
        /// state while it is set.
        /// </summary>
        internal bool CheckedChanging {
            get { return this.GetFlag(fCheckedChanging); }
            set {
                bool changed = SetFlag(fCheckedChanging, value);
                if (changed) {
                    Invalidate();
                }
            }
        }

        internal bool PendingState {
            get { return this.GetFlag(fPendingState); }
            set { this.SetFlag(fPendingState, value); }
        }

        internal bool InSlideShow {
            get { return this.GetFlag(fInSlideShow); }
            set {
                this.SetFlag(fInSlideShow, value);
            }
        }

        internal bool InTransition {
            get { return this.GetFlag(fInTransition); }
            set {
                this.SetFlag(fInTransition, value);
            }
        }

        /// <summary>
        /// A change repaints the group's control without calling Invalidate, so the cached bitmap
        /// stays valid and PaintTile applies the new inflation.
        /// </summary>
        internal int InfDelta {
            get { return visInfDelta; }
            set {
                if (visInfDelta != value) {
                    visInfDelta = value;
                    if (parent != null) {
                        parent.InvalidateControl();
                    }
                }
            }
        }

        /// <summary>
        /// Like InfDelta: the cached bitmap stays valid and the group's control is repainted to
        /// move the tile and show the check hint.
        /// </summary>
        internal int CheckDelta {
            get { return visCheckDelta; }
            set {
                if (visCheckDelta != value) {
                    visCheckDelta = value;
                    if (parent != null) {
                        parent.InvalidateControl();
                    }
                }
            }
        }

        private bool LayoutPassed {
            get { return this.GetFlag(fLayoutPassed); }
            set { this.SetFlag(fLayoutPassed, value); }
        }

        internal bool TextCutOff {
            get { return this.GetFlag(fTextCutOff); }
            set { this.SetFlag(fTextCutOff, value); }
        }

        /// <summary>
        /// True only when every bit of the mask is set; with the single-bit masks above it reads
        /// one flag.
        /// </summary>
        private bool GetFlag(uint mask) {
            return (this.flags & mask) == mask;
        }

        /// <summary>
        /// Returns true only when the bit actually changes, which callers use to skip repeated
        /// work; setting a flag that is already set, or clearing one that is already clear, returns
        /// false.
        /// </summary>
        private bool SetFlag(uint mask, bool value) {
            if (value) {
                if ((this.flags & mask) != mask) {
                    this.flags |= mask;
                    return true;
                }
            }
            else {
                if ((this.flags & mask) != 0) {
                    this.flags &= ~mask;
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
