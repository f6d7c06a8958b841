/*
 * Holds PDF viewer options and writes them through a PdfWriterBase in two steps.
 * WriteViewerPreferences goes first: when any of the four flags is set, it emits a separate
 * ViewerPreferences object and keeps its object number. WritePageLayoutAndMode then writes
 * PageLayout and PageMode names into the store's current dictionary, plus a reference to that
 * object when one was written.
 */
using System;

namespace C1.TorveRex
{
    internal class CatalogSettings
    {
        PdfEncryption m_pageLayout;
        PdfZoom m_pageMode;
        bool bHideToolbar;
        bool bHideMenubar;
        bool bFitWindow;
        bool bCenterWindow;
        /// <summary>
        /// Is -1 when no ViewerPreferences object was written; otherwise it holds the number
        /// returned by BeginObject, which WritePageLayoutAndMode turns into a reference.
        /// </summary>
        private int viewerPreferences_wroteBack=-1;

        internal CatalogSettings()
        {
            // With Option0, no PageLayout entry is written, and PageMode becomes UseOutlines only
            // if outlines exist.
            m_pageLayout = PdfEncryption.Option0;
            m_pageMode = PdfZoom.Option0;
        }

        public PdfZoom PageMode
        {
            get { return m_pageMode; }
            set { m_pageMode = value; }
        }

        public PdfEncryption PageLayout
        {
            get { return m_pageLayout; }
            set { m_pageLayout = value; }
        }

        public bool HideToolbar
        {
            get { return bHideToolbar; }
            set { bHideToolbar = value; }
        }

        public bool HideMenubar
        {
            get { return bHideMenubar; }
            set { bHideMenubar = value; }
        }

        public bool FitWindow
        {
            get { return bFitWindow; }
            set { bFitWindow = value; }
        }

        public bool CenterWindow
        {
            get { return bCenterWindow; }
            set { bCenterWindow = value; }
        }

        internal void WriteViewerPreferences(PdfWriterBase objs)
        {
            bool needViewerPreferences = 
                HideToolbar||
                HideMenubar||
                FitWindow||
                CenterWindow;

            if (!needViewerPreferences)
            {
                // Resetting here stops a later WritePageLayoutAndMode call from referencing an
                // object left over from an earlier write.
                viewerPreferences_wroteBack = -1;
                return;
            }

            // Only flags that are set get written; with just FitWindow set, the dictionary holds
            // Type and FitWindow true.
            viewerPreferences_wroteBack=objs.BeginObject("ViewerPreferences");
            objs.BeginDictionary();
            objs.WriteObject("Type","/ViewerPreferences");
            if (HideToolbar)
                objs.WriteObject("HideToolbar", "true");
            if (HideMenubar)
                objs.WriteObject("HideMenubar", "true");
            if (FitWindow)
                objs.WriteObject("FitWindow", "true");
            if (CenterWindow)
                objs.WriteObject("CenterWindow", "true");

            objs.EndDictionary();
            objs.EndObject();
        }

        internal void WritePageLayoutAndMode(PdfWriterBase store)
        {
            // set PageLayout
            string strPageLayout = string.Empty;
            // Option0 and any unlisted value leave the string empty, so no PageLayout entry is
            // written.
            switch (PageLayout)
            {
                case PdfEncryption.Option1:
                    strPageLayout = "/SinglePage";
                    break;
                case PdfEncryption.Option2:
                    strPageLayout = "/OneColumn";
                    break;
                case PdfEncryption.Option3:
                    strPageLayout = "/TwoColumnLeft";
                    break;
                case PdfEncryption.Option4:
                    strPageLayout = "/TwoColumnRight";
                    break;
            }
            if (strPageLayout.Length > 0)
            {
                store.WriteObject("PageLayout", strPageLayout);
            }

            // set PageMode
            string strPageMode = string.Empty;
            // Option1 and any unlisted value write no PageMode entry.
            switch (PageMode)
            {
                case PdfZoom.Option0:
                    // Under the default mode, the outline panel opens only when the outline tree
                    // has at least one kid.
                    if (store.m_Outlines.Kids.Count > 0)
                    {
                        strPageMode = "/UseOutlines";
                    }
                    break;
                case PdfZoom.Option4:
                    strPageMode = "/FullScreen";
                    break;
                case PdfZoom.Option2:
                    strPageMode = "/UseOutlines";
                    break;
                case PdfZoom.Option3:
                    strPageMode = "/UseThumbs";
                    break;
            }
            if (strPageMode.Length > 0)
            {
                store.WriteObject("PageMode", strPageMode);
            }

			// add viewer preferences
			if (viewerPreferences_wroteBack>-1)
				store.WriteObject("ViewerPreferences", store.GetObjRef(viewerPreferences_wroteBack));
        }
    }
}
