/*
 * Carries theme name lists and their captions across the data pipe. A response is built either
 * from values, with null checks, or from a reader. WriteProperties stores each property under its
 * own name, and ReadProperties reads the same names back. UserThemes is the only property allowed
 * to be null. Adding a property means updating the constructor, ReadProperties and WriteProperties
 * together, or it will not survive a round trip.
 */
using System;
using Microsoft.DotNet.DesignTools.Protocol;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace C1.Win.Design.Protocol.Endpoints.Themes
{
    /// <summary>
    /// Response to the GetThemeNamesRequest
    /// </summary>
    public class GetThemeNamesResponse : Response
    {
        /// <summary>
        /// Built-in theme names.
        /// </summary>
        public string[] BuiltinThemes { get; private set; }
        /// <summary>
        /// User theme names.
        /// </summary>
        public string[] UserThemes { get; private set; }
        /// <summary>
        /// No theme name.
        /// </summary>
        public string NoThemeName { get; private set; }
        /// <summary>
        /// Default theme name.
        /// </summary>
        public string DefaultThemeName { get; private set; }
        /// <summary>
        /// Built-in theme caption.
        /// </summary>
        public string BuiltinThemeCaption { get; private set; }
        /// <summary>
        /// User theme caption.
        /// </summary>
        public string UserThemeCaption { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetThemeNamesResponse"/> class.
        /// </summary>
        public GetThemeNamesResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetThemeNamesResponse"/> class.
        /// </summary>
        public GetThemeNamesResponse(
            string[] builtinThemes,
            string[] userThemes,
            string noThemeName,
            string defaultThemeName,
            string builtinThemeCaption,
            string userThemeCaption)
        {
            // Every argument except userThemes must be non-null. Each is checked in parameter
            // order, so the first null one is named in the ArgumentNullException.
            this.BuiltinThemes = builtinThemes ?? throw new System.ArgumentNullException(nameof(builtinThemes));
            // UserThemes may be null. WriteArrayIfNotNull skips it and ReadArrayOrNull turns its
            // absence back into null, so readers of this property must handle null.
            this.UserThemes = userThemes;
            this.NoThemeName = noThemeName ?? throw new System.ArgumentNullException(nameof(noThemeName));
            this.DefaultThemeName = defaultThemeName ?? throw new System.ArgumentNullException(nameof(defaultThemeName));
            this.BuiltinThemeCaption = builtinThemeCaption ?? throw new System.ArgumentNullException(nameof(builtinThemeCaption));
            this.UserThemeCaption = userThemeCaption ?? throw new System.ArgumentNullException(nameof(userThemeCaption));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GetThemeNamesResponse"/> class.
        /// </summary>
        public GetThemeNamesResponse(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader) : base(reader) { }

        /// <inherits/>
        protected override void ReadProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeReader reader)
        {
            // BuiltinThemes is read as a required array in which each element is read as a string,
            // matching the per-element Write in WriteProperties.
            this.BuiltinThemes = reader.ReadArray("BuiltinThemes", (r) => r.ReadString());
            // The OrNull read pairs with the IfNotNull write below, and keeps a null UserThemes
            // null after the round trip.
            this.UserThemes = reader.ReadArrayOrNull("UserThemes", (r) => r.ReadString());
            this.NoThemeName = reader.ReadString("NoThemeName");
            this.DefaultThemeName = reader.ReadString("DefaultThemeName");
            this.BuiltinThemeCaption = reader.ReadString("BuiltinThemeCaption");
            this.UserThemeCaption = reader.ReadString("UserThemeCaption");
        }

        /// <inherits/>
        protected override void WriteProperties(Microsoft.DotNet.DesignTools.Protocol.DataPipe.IDataPipeWriter writer)
        {
            // The writes use the same property names as the reads in ReadProperties. A name
            // changed on one side only leaves that property unread.
            writer.WriteArray("BuiltinThemes", this.BuiltinThemes, (w, v) => w.Write(v));
            // When UserThemes is null, nothing is written under this name.
            writer.WriteArrayIfNotNull("UserThemes", this.UserThemes, (w, v) => w.Write(v));
            writer.Write("NoThemeName", this.NoThemeName);
            writer.Write("DefaultThemeName", this.DefaultThemeName);
            writer.Write("BuiltinThemeCaption", this.BuiltinThemeCaption);
            writer.Write("UserThemeCaption", this.UserThemeCaption);
        }
    }
}
