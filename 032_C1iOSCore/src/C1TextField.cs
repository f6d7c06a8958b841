/*
 * Text field that keeps its text inside Insets and reports Enter, Up, Down, and Left or Right at
 * the ends of the text through KeyDown. Keyboard commands from KeyCommands route through the
 * shared selector to OnKeyDown, which raises the event with the command that fired.
 */
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using System;
using System.Collections.Generic;
using System.Linq;
using UIKit;

namespace C1.iOS.Core
{
    public class C1TextField : UITextField
    {
        public C1TextField()
        {
        }

        public C1TextField(IntPtr handle)
            : base(handle)
        {
        }

        public C1TextField(CGRect frame)
            : base(frame)
        {
        }

        /// <summary>
        /// Used by both TextRect and EditingRect, so the text stays in the same place while
        /// editing.
        /// </summary>
        public UIEdgeInsets Insets { get; set; }

        /// <summary>
        /// Shrinks the bounds by Insets on all sides. Example: bounds 100x30 with insets 5 all
        /// round gives 90x20 at (5, 5).
        /// </summary>
        public override CGRect TextRect(CGRect forBounds)
        {
            return new CGRect(
                forBounds.X + Insets.Left,
                forBounds.Y + Insets.Top,
                forBounds.Width - (Insets.Left + Insets.Right),
                forBounds.Height - (Insets.Top + Insets.Bottom));
        }

        public override CGRect EditingRect(CGRect forBounds)
        {
            return new CGRect(
                forBounds.X + Insets.Left,
                forBounds.Y + Insets.Top,
                forBounds.Width - (Insets.Left + Insets.Right),
                forBounds.Height - (Insets.Top + Insets.Bottom));
        }

        /// <summary>
        /// All five commands share this selector; OnKeyDown is exported under the same name so the
        /// runtime finds it.
        /// </summary>
        protected static Selector selector = new Selector("OnKeyDown:");
        protected static UIKeyCommand CommandLeft = UIKeyCommand.Create(KeyboardEx.Left, (UIKeyModifierFlags)0, selector, (NSString)"Left");
        protected static UIKeyCommand CommandRight = UIKeyCommand.Create(KeyboardEx.Right, (UIKeyModifierFlags)0, selector, (NSString)"Right");
        protected static UIKeyCommand CommandUp = UIKeyCommand.Create(KeyboardEx.Up, (UIKeyModifierFlags)0, selector, (NSString)"Up");
        protected static UIKeyCommand CommandDown = UIKeyCommand.Create(KeyboardEx.Down, (UIKeyModifierFlags)0, selector, (NSString)"Down");
        protected static UIKeyCommand CommandEnter = UIKeyCommand.Create(KeyboardEx.Enter, (UIKeyModifierFlags)0, selector, (NSString)"Enter");

        public event EventHandler<UIKeyCommand> KeyDown;

        /// <summary>
        /// Rebuilt on every query because the Left and Right entries depend on the current caret
        /// position.
        /// </summary>
        public override UIKeyCommand[] KeyCommands
        {
            get
            {
                var commands = new List<UIKeyCommand>();

                commands.Add(CommandEnter);
                commands.Add(CommandUp);
                commands.Add(CommandDown);

                // Only a caret (empty selection) is checked; with text selected no Left or Right
                // command is offered.
                if (SelectedTextRange?.IsEmpty == true)
                {
                    // SelectedTextRange is non-null here; with no selection range this block is
                    // skipped.
                    if (GetOffsetFromPosition(BeginningOfDocument, SelectedTextRange.Start) == 0)
                    {
                        // Left is claimed only when the caret sits at offset 0, so inside the text
                        // the key still moves the caret.
                        commands.Add(CommandLeft);
                    }

                    // Zero distance from the end of the document means the caret is at the end, so
                    // Right is claimed only there.
                    if (GetOffsetFromPosition(EndOfDocument, SelectedTextRange.End) == 0)
                    {
                        commands.Add(CommandRight);
                    }
                }

                return commands.ToArray();
            }
        }

        /// <summary>
        /// Subscribers tell the keys apart by the command object passed, for example CommandLeft.
        /// </summary>
        [Export("OnKeyDown:")]
        void OnKeyDown(UIKeyCommand cmd)
        {
            KeyDown?.Invoke(this, cmd);
        }
    }
}
