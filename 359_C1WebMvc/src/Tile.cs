/*
 * Holds the settings shared by tiles, and Initialize sets defaults that match their DefaultValue
 * attributes. Before rendering, CreateContentElement can turn inline markup into a separate
 * element and point Content at it.
 */
using System;
using System.ComponentModel;
using System.IO;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{ 
    public abstract class Tile
    {
        internal string InnerContent { get; set; }

        /// <summary>
        /// Acts only when Content is empty and InnerContent is set. It writes a div with a fresh id
        /// around the markup, then sets Content to that id as a selector, e.g. id "tile1" gives
        /// "#tile1". Because InnerContent is cleared, a second call does nothing.
        /// </summary>
        internal void CreateContentElement(TextWriter sw, Func<string> newUniqueId)
        {
            if (string.IsNullOrEmpty(Content) && !string.IsNullOrEmpty(InnerContent))
            {
                string id = newUniqueId.Invoke();
                sw.WriteLine(string.Format("<div id=\"{0}\" style=\"width: 100 %;height:100%\">{1}</div>",  id, InnerContent));
                this.InnerContent = null;
                this.Content = string.Format("#{0}", id);
            }
        }

        /// <summary>
        /// Internal, so only types in this assembly can derive from Tile.
        /// </summary>
        internal Tile()
        {
            Initialize();
        }

        private void Initialize()
        {
            ShowHeader = true;
            ShowToolbar = true;
            Visible = true;
            AllowDrag = true;
            AllowMaximize = true;
            AllowHide = true;
            MaxResizeWidth = Int32.MaxValue;
            MaxResizeHeight = Int32.MaxValue;
        }

        #region Public members

        public string Content { get; set; }

        public string HeaderText { get; set; }

        [DefaultValue(true)]
        public bool ShowHeader { get; set; }

        [DefaultValue(true)]
        public bool ShowToolbar { get; set; }

        [DefaultValue(true)]
        public bool Visible { get; set; }

        [DefaultValue(true)]
        public bool AllowDrag { get; set; }

        [DefaultValue(true)]
        public bool AllowMaximize { get; set; }

        [DefaultValue(true)]
        public bool AllowHide { get; set; }

        [DefaultValue(Int32.MaxValue)]
        public virtual int MaxResizeWidth { get; set; }

        [DefaultValue(Int32.MaxValue)]
        public virtual int MaxResizeHeight { get; set; }

        #endregion
    }
}
