// In no part: written from its implementers (018's C1PrintDocument, 017's UserCellGroup, 519's IndexEntry,
// 155's report utilities) and its caller, the style (015's Style.cs) that reads its owner's properties.
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>An object that owns a style: the style asks it for the values of its properties, the ambient
    /// ones through the owner's parent chain.</summary>
    public interface IStyleOwner
    {
        /// <summary>The owner's own value of the style property <paramref name="propKey"/>, or null.</summary>
        object GetProp(int propKey, IScriptContext context);

        /// <summary>The value an ambient property takes from the owner's surroundings, or null.</summary>
        object GetAmbientPropValue(int propKey, IScriptContext context);

        /// <summary>The value a non-ambient property takes from the owner's surroundings, or null.</summary>
        object GetNonAmbientPropValue(int propKey, IScriptContext context);

        /// <summary>The owner's style.</summary>
        Style Style { get; }

        /// <summary>Whether the owner has made its style (reading Style may create it).</summary>
        bool HasStyle { get; }

        /// <summary>The owner ambient properties are inherited from, or null.</summary>
        IStyleOwner AmbientParent { get; }

        /// <summary>The document's dictionary that style images and icons are named in.</summary>
        Dictionary Dictionary { get; }

        /// <summary>The document's embedded fonts that style fonts are looked up in.</summary>
        EmbeddedFontCollection EmbeddedFonts { get; }
    }
}
