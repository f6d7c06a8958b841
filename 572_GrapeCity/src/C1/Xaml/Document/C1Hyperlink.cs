using System.Linq;
using System.Security.Cryptography;

namespace C1.Xaml.Document
{
    ///<summary>
    ///  Represents a hypertext link.
    ///</summary>
    public class C1Hyperlink
    {
        /// <summary>
        /// Matches the value of a state field that has never been set only if Normal is the enum's
        /// zero value.
        /// </summary>
        internal const C1HyperlinkStateEnum c_DefState = C1HyperlinkStateEnum.Normal;

        private string _statusText;
        private C1LinkTargetBase _linkTarget;
        private object _tag;

        /// <summary>
        /// Not set by any constructor, so it holds the enum's zero value until State is assigned or
        /// copied by AssignFrom.
        /// </summary>
        C1HyperlinkStateEnum _state;

        ///<summary>
        ///  Initializes a new instance of the <see cref="C1Hyperlink"/> class.
        ///</summary>
        public C1Hyperlink()
        {
        }

        ///<summary>
        ///  Initializes a new instance of the <see cref="C1Hyperlink"/> class with the specified target.
        ///</summary>
        ///<param name="linkTarget">The target of the hyperlink.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget)
        {
            _linkTarget = linkTarget;
        }

        ///<summary>
        ///  Initializes a new instance of the <see cref="C1Hyperlink"/> class with the specified target and status text.
        ///</summary>
        ///<param name="linkTarget">The target of the hyperlink.</param>
        ///<param name="statusText">The description of the target.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText)
        {
            _linkTarget = linkTarget;
            _statusText = statusText;
        }

        ///<summary>
        ///  Initializes a new instance of the <see cref="C1Hyperlink"/> class with the specified target, status text and an object for binding.
        ///</summary>
        ///<param name="linkTarget">The target of the hyperlink.</param>
        ///<param name="statusText">The description of the target.</param>
        ///<param name="tag">The object used for binding.</param>
        public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText, object tag)
        {
            _linkTarget = linkTarget;
            _statusText = statusText;
            _tag = tag;
        }

        ///<summary>
        /// Copies values of all own properties from the given source.
        /// Note that values of properties of the objects referenced by the given source properties are not copied.
        ///</summary>
        ///<param name="source">The source of the copied values.</param>
        public void AssignFrom(C1Hyperlink source)
        {
            // A shallow copy: the link target and tag are shared with the source, so changing the
            // target through either hyperlink affects both.
            _statusText = source._statusText;
            _linkTarget = source._linkTarget;
            _tag = source._tag;
            // The internal state is copied too, so a clone starts in whatever state the source
            // currently has.
            _state = source._state;
        }

        ///<summary>
        /// Creates a copy of this object. Note that the copy references the same object as the hyperlink.
        ///</summary>
        public C1Hyperlink Clone()
        {
            // Built with the parameterless constructor and then overwritten, so every field, state
            // included, comes from this instance.
            var clone = new C1Hyperlink();
            clone.AssignFrom(this);
            return clone;
        }

        ///<summary>
        ///  Gets or sets the description of the target.
        ///</summary>
        public string StatusText
        {
            get { return _statusText; }
            set
            {
                _statusText = value;
            }
        }
        ///<summary>
        ///  Gets or sets the target of the hyperlink.
        ///</summary>
        public C1LinkTargetBase LinkTarget
        {
            get { return _linkTarget; }
            set
            {
                // Accepts null; nothing here checks the target or notifies anyone of the change.
                _linkTarget = value;
            }
        }
        ///<summary>
        ///  Gets or sets the object used for binding.
        ///</summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }


        ///<summary>
        ///  Gets or sets the the current state of the hyperlink.
        ///</summary>
        internal C1HyperlinkStateEnum State { get { return _state; } set { _state = value; } }
    }
}
