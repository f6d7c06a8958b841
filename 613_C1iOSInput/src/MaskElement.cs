/*
 * Describes one mask position, either a wildcard slot or a fixed literal character, with its
 * optional flag and case rule.
 */
using Foundation;

namespace C1.iOS.Input
{
    /// <summary>
    /// Represent an input character from the MaskTextField control.
    /// </summary>
    class MaskElement : NSObject
    {
        /// <summary>
        /// Fills whichever of Wildcard or Literal is unused, so only one holds the mask character.
        /// </summary>
        private const char MASK_ELEMENT_NONE = '\0';

        internal char Wildcard { get; set; }
        internal MaskCharCaseType CharCase { get; set; }
        internal char Literal { get; set; }
        internal bool IsOptional { get; set; }
        internal bool IsVague { get; set; }

        internal MaskElement(char maskChar, bool isWildcard, bool isOptional, MaskCharCaseType caseType)
        {
            // For example, ('9', true, …) gives Wildcard '9' and Literal '\0'.
            if (isWildcard)
            {
                Wildcard = maskChar;
                Literal = MASK_ELEMENT_NONE;
            }
            else
            {
                Wildcard = MASK_ELEMENT_NONE;
                Literal = maskChar;
            }
            IsOptional = isOptional;
            CharCase = caseType;
            IsVague = false;
        }
    }
}
