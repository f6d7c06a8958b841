/*
 * Models hyperlinks, the targets they point to, and a bit-flag drawing attribute. A C1Hyperlink
 * holds a target, status text, a tag and a state. Every target derives from C1LinkTargetBase,
 * whose Equals and GetHashCode compare the document location and action, and each subclass adds
 * its own field to both. C1LinkTargetFile turns its file name into an absolute URI and hands it to
 * the system launcher, blocking until the launch completes. DrawAttrs packs boolean options into
 * one integer.
 */
using System;
using System.ComponentModel;
using Windows.System;

namespace C1.Xaml.Document
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract partial class C1LinkTargetBase
    {
        /// <exclude/>
        public override bool Equals(object obj)
        {
            // The as-cast makes null, and any object that is not a link target, unequal.
            var linkTarget = obj as C1LinkTargetBase;
            if (linkTarget != null)
            {
                // Locations are compared through BeldaTorLocation.Equals and actions through the
                // static two-argument Equals, so two null actions count as equal.
                return BeldaTorLocation.Equals(DocumentLocation, linkTarget.DocumentLocation) && Equals(DocumentAction, linkTarget.DocumentAction);
            }
            return false;
        }

        /// <exclude/>
        public override int GetHashCode()
        {
            // Only the location feeds the hash, and a null location gives 0; subclasses XOR their
            // own field's hash onto this value.
            return DocumentLocation != null ? DocumentLocation.GetHashCode() : 0;
        }

        /// <exclude/>
        public virtual BeldaTorLocation DocumentLocation
        {
            // The base has no location, so a target that does not override this compares and
            // hashes as if its location were null.
            get { return null; }
        }
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1RenderObjectLinkTarget : C1LinkTargetBase
    {
        /// <exclude/>
        public C1RenderObjectLinkTarget(RenderObject renderObject)
        {
            _renderObject = renderObject;
        }

        /// <exclude/>
        public override bool Equals(object obj)
        {
            // The type check and the base comparison must both pass before the render objects are
            // compared.
            var linkTarget = obj as C1RenderObjectLinkTarget;
            if (linkTarget != null && base.Equals(linkTarget))
            {
                // Render objects are matched with ==, which compares references unless
                // RenderObject overloads the operator.
                return _renderObject == linkTarget._renderObject;
            }
            return false;
        }

        /// <exclude/>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ (_renderObject != null ? _renderObject.GetHashCode() : 0);
        }

        /// <exclude/>
        public RenderObject RenderObject { get { return _renderObject; } }

        RenderObject _renderObject;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1LinkTarget : C1LinkTargetBase
    {
        /// <exclude/>
        public C1LinkTarget(BeldaTorLocation documentLocation, string bookmark)
        {
            _documentLocation = documentLocation;
            _bookmark = bookmark;
        }

        /// <exclude/>
        public override bool Equals(object obj)
        {
            var linkTarget = obj as C1LinkTarget;
            if (linkTarget != null && base.Equals(linkTarget))
            {
                // String == compares bookmarks by value, ordinally and case-sensitively, and two
                // null bookmarks are equal.
                return _bookmark == linkTarget._bookmark;
            }
            return false;
        }

        /// <exclude/>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ (_bookmark != null ? _bookmark.GetHashCode() : 0);
        }

        /// <exclude/>
        public override BeldaTorLocation DocumentLocation { get { return _documentLocation; } }

        /// <exclude/>
        public string Bookmark { get { return _bookmark; } }

        BeldaTorLocation _documentLocation;
        string _bookmark;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1LinkTargetFile : C1LinkTargetBase
    {
        /// <exclude/>
        public C1LinkTargetFile()
        {
        }

        /// <exclude/>
        public C1LinkTargetFile(string fileName)
        {
            _fileName = fileName;
        }

        /// <exclude/>
        public C1LinkTargetFile(string fileName, string command)
        {
            _fileName = fileName;
            _command = command;
        }

        /// <exclude/>
        public C1LinkTargetFile(string fileName, string command, string parameters, string directory)
        {
            _fileName = fileName;
            _command = command;
            _parameters = parameters;
            _directory = directory;
        }

        /// <exclude/>
        public void Open()
        {
            // A FileName that Uri.TryCreate rejects, null included, makes Open do nothing.
            Uri uri;
            if (Uri.TryCreate(FileName, UriKind.RelativeOrAbsolute, out uri))
            {
                // A relative name such as reports\a.pdf is expanded against the process's current
                // directory, and that full path becomes an absolute file URI.
                if (!uri.IsAbsoluteUri)
                    uri = new Uri(System.IO.Path.GetFullPath(FileName));
                // WaitResult blocks the calling thread until the launch operation completes.
                Launcher.LaunchUriAsync(uri).WaitResult();
            }
        }

        /// <exclude/>
        public string FileName { get { return _fileName; } }
        /// <exclude/>
        public string Command { get { return _command ?? "open"; } }
        /// <exclude/>
        public string Parameters { get { return _parameters; } }
        /// <exclude/>
        public string Directory { get { return _directory; } }

        string _fileName;
        string _command;
        string _parameters;
        string _directory;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1Hyperlink
    {
        /// <summary>
        /// The state that new hyperlinks start with, because _state is initialised to this value.
        /// </summary>
        internal const C1HyperlinkStateEnum c_DefState = C1HyperlinkStateEnum.Normal;

        /// <exclude/>
        public C1Hyperlink()
        {
        }

        /// <exclude/>
        public C1Hyperlink(C1LinkTargetBase linkTarget)
        {
            _linkTarget = linkTarget;
        }

        /// <exclude/>
        public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText)
        {
            _linkTarget = linkTarget;
            _statusText = statusText;
        }

        /// <exclude/>
        public C1Hyperlink(C1LinkTargetBase linkTarget, string statusText, object tag)
        {
            _linkTarget = linkTarget;
            _statusText = statusText;
            _tag = tag;
        }

        /// <exclude/>
        public void AssignFrom(C1Hyperlink source)
        {
            // Copies all four fields; the target and the tag are references, so the source and
            // this object then share them.
            _statusText = source._statusText;
            _linkTarget = source._linkTarget;
            _tag = source._tag;
            _state = source._state;
        }

        /// <exclude/>
        public C1Hyperlink Clone()
        {
            // Clone is built on AssignFrom, so it copies exactly the fields AssignFrom copies and
            // leaves every other field at its default.
            var hyperlink = new C1Hyperlink();
            hyperlink.AssignFrom(this);
            return hyperlink;
        }

        /// <exclude/>
        public string StatusText { get { return _statusText; } set { _statusText = value; } }
        /// <exclude/>
        public C1LinkTargetBase LinkTarget { get { return _linkTarget; } set { _linkTarget = value; } }
        /// <exclude/>
        public object Tag { get { return _tag; } set { _tag = value; } }
        /// <exclude/>
        public C1HyperlinkStateEnum State { get { return _state; } set { _state = value; } }

        string _statusText;
        C1LinkTargetBase _linkTarget;
        object _tag;
        C1HyperlinkStateEnum _state = c_DefState;
    }

    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial struct DrawAttrs
    {
        /// <exclude/>
        public static readonly DrawAttrs Default = new DrawAttrs();

        /// <summary>
        /// The Whiten option's bit inside _flags; any further option needs a different bit.
        /// </summary>
        const int c_flgWhiten = 0x01;

        int _flags;

        /// <exclude/>
        public bool Whiten
        {
            // Reads and writes bit 0x01 of _flags through the Utils flag helpers. Default has
            // every bit clear, so its Whiten is false. Because DrawAttrs is a struct, setting
            // Whiten on a copy leaves the original unchanged.
            get { return Utils.GetFlag(_flags, c_flgWhiten); }
            set { Utils.SetFlag(ref _flags, c_flgWhiten, value); }
        }

    }
}
