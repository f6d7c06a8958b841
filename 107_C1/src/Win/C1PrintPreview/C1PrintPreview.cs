namespace C1.Win.C1PrintPreview {
    /// <summary>
    /// Internal display state of a link. Normal (0) is the zero default.
    /// </summary>
    internal enum LinkState : int {
        Normal = 0,
        Hot = 1,
        Visited = 2,
        // the states in which the page hyperlinks (ClassPage.cs, another version's LinkState) read a metafile's
        // records: outside a link, in a link, in a link that a begin comment opened (up to its end comment)
        Idle = 3,
        Hyperlink = 4,
        Anchor = 5,
    }

    /// <summary>
    /// Raised for preview toolbar button clicks. The event args carry which button was clicked.
    /// </summary>
    public delegate void PreviewToolBarButtonClickEventHandler(
        object sender,
        PreviewToolBarButtonClickEventArgs e);

    /// <summary>
    /// Public and numbered, so the numbers must stay stable for compiled callers. Custom (7) sits
    /// last, after the built-in sets.
    /// </summary>
    public enum ToolBarImageSetEnum : int {
        RegularCool = 0,
        HighCool = 1,
        RegularColor = 2,
        HighColor = 3,
        RegularGray = 4,
        HighGray = 5,
        XpStyle16 = 6,
        Custom = 7,
    }

    public delegate void PageChangedHandler(object sender, PageChangedArgs e);

    public delegate void PageAddedHandler(object sender, PageAddedArgs e);

    public delegate void PageInsertedHandler(object sender, PageInsertedArgs e);

    /// <summary>
    /// Removal passes only an index (PageIdxArgs), since the page itself is gone.
    /// </summary>
    public delegate void PageRemovedHandler(object sender, PageIdxArgs e);

    public delegate void PageSettingsChangedHandler(
        object sender,
        PageSettingsChangedArgs e);

    /// <summary>
    /// Choice of whether changing page setup reflows the document. Ask (2) defers the decision to
    /// the user.
    /// </summary>
    public enum ReflowOnPageSetupEnum : int {
        Never = 0,
        Always = 1,
        Ask = 2,
    }

    public delegate void FormsUserActionEventHandler(object sender, FormsUserActionEventArgs e);
}
