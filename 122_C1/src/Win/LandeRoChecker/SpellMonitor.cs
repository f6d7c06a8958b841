/*
 * Keeps spelling errors in a live editor marked while the user types by hooking the editor
 * control's events and, as a NativeWindow, its window messages. Most triggers only set m_recheck
 * through CheckAll(bool). The private CheckAll() then runs on the next Application.Idle or timer
 * tick, checks the whole text, keeps the resulting CharRangeList and paints a wavy brush under
 * each visible error straight onto the control. These marks are drawn outside the control's own
 * painting, so every WM_PAINT schedules another check to bring them back. The stored list also
 * lets a right-click or the Apps key open a SpellContextMenu for the error at that spot, and typed
 * separators trigger replacements from the checker's AutoReplaceList.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace C1.Win.LandeRoChecker
{
    internal class SpellMonitor : NativeWindow, ISpellMonitor
    {
        #region Fields

        ISpellCheckableRichEditor m_editor;
        LandeRoChecker m_spell;
        /// <summary>
        /// Result of the last full check. It is null before the first check and after Clear;
        /// callers go through HasErrors, so null and empty are treated alike.
        /// </summary>
        CharRangeList m_errorList;

        /// <summary>
        /// True only while CheckAll() runs; WndProc reads it so that messages arriving during a
        /// check schedule no further work.
        /// </summary>
        bool m_monitoring;
        /// <summary>
        /// Set when an error ends exactly at the caret of a focused editor. That word is left
        /// unmarked, and caret moves then force a re-check so it gets its mark once the caret
        /// leaves.
        /// </summary>
        bool m_wordAtCaret;
        /// <summary>
        /// Set by Esc so that the next typed separator skips auto-replace; any other key clears it.
        /// </summary>
        bool m_escapePressed;
        /// <summary>
        /// Client position of character 0 at the last paint, used to notice that a multiline box
        /// has scrolled.
        /// </summary>
        Point m_lastPos;
        /// <summary>
        /// Pending-check flag; set by CheckAll(bool) and consumed by the idle handler or the timer
        /// tick.
        /// </summary>
        bool m_recheck;
        /// <summary>
        /// Makes the next check invalidate the whole control so stale marks are erased. A typed
        /// space and vertical scrolling set it; each scheduled check clears it.
        /// </summary>
        bool m_spaceKeyPressed;
        /// <summary>
        /// Started on text changes; its tick runs the pending check if no idle event has done so
        /// first.
        /// </summary>
        Timer timer;

        private const int WM_PAINT = 0xF;
        private const int WM_HSCROLL = 0x114;
        private const int WM_VSCROLL = 0x115;
        private const int WM_LBUTTONDOWN = 0x201;
        private const int WM_LBUTTONUP = 0x202;
        private const int WM_LBUTTONDBLCLK = 0x203;
        private const int WM_RBUTTONDOWN = 0x204;
        private const int WM_RBUTTONUP = 0x205;
        private const int WM_RBUTTONDBLCLK = 0x206;

        #endregion

        #region Initialize

        public SpellMonitor(LandeRoChecker spell, ISpellCheckableRichEditor editor)
        {
            m_spell = spell;
            m_editor = editor;
            Control c = m_editor.Control;
            c.TextChanged += o_TextChanged;
            c.MouseDown += o_MouseDown;
            c.MouseMove += o_MouseMove;
            c.MouseUp += o_MouseUp;
            c.KeyUp += o_KeyUp;
            c.LostFocus += o_LostFocus;
            c.KeyPress += o_KeyPress;
            c.VisibleChanged += o_VisibleChanged;
            // Without a handle there is nothing to subclass, so assignment waits for
            // HandleCreated.
            if (!c.IsHandleCreated)
            {
                c.HandleCreated += o_HandleCreated;
            }
            else
            {
                AssignHandle(c.Handle);
            }
            // Idle is raised once the message queue is empty, which is where the deferred check
            // normally runs.
            Application.Idle += o_Idle;

            timer = new Timer();
            timer.Interval = 350;
            timer.Tick += new EventHandler(timer_Tick);
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Undoes the constructor's subscriptions and releases the subclassed handle; afterwards
        /// m_editor and m_spell are null and the monitor cannot be used again.
        /// </summary>
        public void Dispose()
        {
            Application.Idle -= o_Idle;
            if (m_editor != null)
            {
                Control c = m_editor.Control;
                c.TextChanged -= o_TextChanged;
                c.MouseDown -= o_MouseDown;
                c.MouseMove -= o_MouseMove;
                c.MouseUp -= o_MouseUp;
                c.KeyUp -= o_KeyUp;
                c.LostFocus -= o_LostFocus;
                c.KeyPress -= o_KeyPress;
                c.VisibleChanged -= o_VisibleChanged;
            }
            timer.Stop();
            timer.Dispose();
            timer = null;
            ReleaseHandle();
            m_editor = null;
            m_spell = null;
        }

        public ISpellCheckableEditor Editor
        {
            get
            {
                return m_editor;
            }
        }

        public LandeRoChecker SpellChecker
        {
            get
            {
                return m_spell;
            }
        }


        /// <summary>
        /// Always true, so the menu paths depend only on ActiveSpellingEnabled and HasErrors.
        /// </summary>
        public bool SpellContextMenu
        {
            get { return true; }
        }

        /// <summary>
        /// Dropping the list makes HasErrors false, and the invalidation repaints the text without
        /// marks.
        /// </summary>
        public void Clear()
        {
            m_errorList = null;
            m_editor.Control.Invalidate();
        }

        public bool HasErrors()
        {
            return (m_errorList != null) && (m_errorList.Count > 0);
        }
        /// <summary>
        /// Schedules a spell check of the entire text body
        /// </summary>
        public void CheckAll(bool checkSpelling)
        {
            // The argument is ignored; calls only mark a check as pending, so several calls before
            // the next idle collapse into one check.
            m_recheck = true;
        }

        void ISpellMonitor.Start(bool checkSpelling) { CheckAll(checkSpelling); }

        void ISpellMonitor.Stop() { Clear(); }

        #endregion

        #region Handles

        /// <summary>
        /// Runs a pending check and clears both flags, exactly like the idle handler.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (m_recheck)
            {
                CheckAll();
                m_recheck = false;
                m_spaceKeyPressed = false;
            }
        }
        void o_Idle(object sender, EventArgs e)
        {
            // CheckAll() also stops the timer, so a check scheduled by a text change runs once,
            // whichever trigger comes first.
            timer.Stop();
            if (m_recheck)
            {
                CheckAll();
                m_recheck = false;
                m_spaceKeyPressed = false;
            }
        }

        void o_HandleCreated(object sender, EventArgs e)
        {
            AssignHandle(((Control)sender).Handle);
        }

        void o_TextChanged(object sender, EventArgs e)
        {
            timer.Start();
            CheckAll(true);
        }

        void o_VisibleChanged(object sender, EventArgs e)
        {
            Control c = sender as Control;
            if (c != null && c.Visible)
            {
                CheckAll(true);
            }
        }

        /// <summary>
        /// KeyPress arrives before the character is inserted, so DoAutoReplace sees the text only
        /// up to the caret. A separator here is any character that is neither a letter nor a digit.
        /// </summary>
        void o_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                m_escapePressed = true;
            }
            else
            {
                if (!m_escapePressed && !char.IsLetterOrDigit(e.KeyChar) &&
                    m_spell.AutoReplaceList.Count > 0 && m_spell.Options.ActiveSpellingEnabled)
                {
                    DoAutoReplace(e.KeyChar);
                }
                m_escapePressed = false;
            }

            // A space ends a word, so the next check repaints fully to clear marks that no longer
            // fit the text.
            if (e.KeyChar == ' ')
            {
                m_spaceKeyPressed = true;
            }
        }

        void o_KeyUp(object sender, KeyEventArgs e)
        {
            if (!m_spell.Options.ActiveSpellingEnabled)
            {
                return;
            }
            switch (e.KeyCode)
            {
                // Caret movement can take the caret away from a word skipped at its end, so that
                // word now needs its mark.
                case Keys.Home:
                case Keys.End:
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    {
                        if (m_wordAtCaret || HasErrors())
                        {
                            CheckAll(false);
                        }
                        break;
                    }
                // The Apps key opens the error menu at the caret, not at the pointer.
                case Keys.Apps:
                    {
                        if (m_editor.Control.Focused)
                        {
                            DoContextMenu(sender);
                        }
                        break;
                    }

                case Keys.Return:
                    // Repaints immediately; the resulting WM_PAINT schedules a check that redraws
                    // marks on the shifted lines.
                    m_editor.Control.Invalidate();
                    m_editor.Control.Update();
                    break;
            }
        }

        /// <summary>
        /// Shows the menu only when the caret lies inside a known error (index -1 means it does
        /// not) and the control's ContextMenuStrip is not already a SpellContextMenu.
        /// </summary>
        void DoContextMenu(object sender)
        {
            if (!m_spell.Options.ActiveSpellingEnabled)
            {
                return;
            }
            if (SpellContextMenu && HasErrors())
            {
                int selStart = m_editor.SelectionStart;
                int index = m_errorList.GetRangeIndexFromPosition(selStart);
                if (index > -1 && !(m_editor.Control.ContextMenuStrip is SpellContextMenu))
                {
                    ContextMenuStrip subMenu = new SpellContextMenu(this, m_errorList, index);

                    // The menu items are localized from the named XML resource for any culture
                    // other than empty or "en".
                    string lang = m_spell.Options.DialogCultureString;
                    if (!string.IsNullOrEmpty(lang) && lang != "en")
                    {
                        C1.Util.Localization.XmlLocalizer.LocalizeToolStripItems(subMenu.Items, "LandeRoMenu.Localize.xml", lang);
                    }
                    m_spell.OnContextMenuCreated(new ContextMenuEventArgs(subMenu));

                    // Turns the caret's character index into control coordinates so the menu opens
                    // at the caret.
                    Point pos = m_editor.GetPositionFromCharIndex(selStart);
                    subMenu.Show(m_editor.Control, pos);
                }
            }
        }

        void o_LostFocus(object sender, EventArgs e)
        {
            // Losing focus changes the at-caret test in CheckAll(), so a word skipped at the caret
            // can get its mark now.
            if (m_editor.HideSelection && HasErrors())
            {
                CheckAll(false);
            }
        }

        void o_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag with the left button changes the selection over the text, so the marks are
            // redrawn.
            if (m_spell.Options.ActiveSpellingEnabled && HasErrors() && (e.Button & MouseButtons.Left) != 0)
            {
                CheckAll(false);
            }
        }

        /// <summary>
        /// Finds the error under the pointer and installs a SpellContextMenu as the control's
        /// ContextMenuStrip, raising ContextMenuCreated after assigning it; the menu is not shown
        /// here.
        /// </summary>
        void o_MouseDown(object sender, MouseEventArgs e)
        {
            if (!m_spell.Options.ActiveSpellingEnabled)
            {
                return;
            }
            if (e.Button == MouseButtons.Right && SpellContextMenu && HasErrors())
            {
                int charIndex = m_editor.GetCharIndexFromPosition(new Point(e.X, e.Y));
                int index = m_errorList.GetRangeIndexFromPosition(charIndex);
                if (index > -1 && !(m_editor.Control.ContextMenuStrip is SpellContextMenu))
                {
                    ContextMenuStrip subMenu = new SpellContextMenu(this, m_errorList, index);
                    string lang = m_spell.Options.DialogCultureString;
                    if (!string.IsNullOrEmpty(lang) && lang != "en")
                    {
                        C1.Util.Localization.XmlLocalizer.LocalizeToolStripItems(subMenu.Items, "LandeRoMenu.Localize.xml", lang);
                    }
                    m_editor.Control.ContextMenuStrip = subMenu;
                    m_spell.OnContextMenuCreated(new ContextMenuEventArgs(subMenu));
                }
            }
        }

        void o_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_spell.Options.ActiveSpellingEnabled)
            {
                if (m_wordAtCaret || HasErrors())
                {
                    CheckAll(false);
                }
            }
        }
        #endregion

        #region Private Members

        void CheckAll()
        {
            timer.Stop();
            // Returns without touching m_errorList when active spelling is off or the control is
            // missing, disposed or hidden.
            if (!m_spell.Options.ActiveSpellingEnabled || m_editor == null)
            {
                return;
            }
            Control control = m_editor.Control;
            if (control == null || control.IsDisposed || !control.Visible)
            {
                return;
            }

            m_editor.BeginSpell();
            m_monitoring = true;
            m_wordAtCaret = false;

            // If the count drops, the marks of fixed words would stay on screen, so the control is
            // invalidated. Its repaint schedules another check, which finds equal counts with the
            // space flag cleared and only draws.
            int oldSum = (m_errorList == null) ? 0 : m_errorList.Count;
            m_errorList = SpellChecker.CheckText(m_editor.Text);
            int newSum = (m_errorList == null) ? 0 : m_errorList.Count;

            if (m_spaceKeyPressed || newSum < oldSum)
            {
                control.Invalidate();
            }

            bool focus = m_editor.Control.Focused;

            if (m_errorList != null && m_errorList.Count > 0)
            {
                TextureBrush br = m_spell.Options.GetWigglyBrush();
                Rectangle clientRect = control.ClientRectangle;
                // The caret index is used only when nothing is selected; -1 never matches a range
                // end.
                int selStart = (m_editor.SelectionLength == 0) ? m_editor.SelectionStart : -1;
                int txtLen = m_editor.Text.Length;
                using (Graphics g = control.CreateGraphics())
                {
                    // The character at the client area's top-left corner is the first visible one,
                    // and errors ending before it have scrolled out of view.
                    int firstVsbCharIndex = m_editor.GetCharIndexFromPosition(Point.Empty);
                    foreach (CharRange range in m_errorList)
                    {
                        if (range.Start + range.Length < firstVsbCharIndex)
                        {
                            continue;
                        }
                        if (range.End == selStart && focus)
                        {
                            m_wordAtCaret = true;
                            continue;
                        }
                        // An error directly followed by a letter is not marked.
                        if (range.End < txtLen && char.IsLetter(m_editor.Text, range.End))
                        {
                            continue;
                        }
                        // BadWordFound handlers can cancel the mark for this range.
                        BadWordEventArgs args = new BadWordEventArgs(null, m_editor.Control, range, m_errorList);
                        m_spell.OnBadWordFound(args);
                        if (args.Cancel)
                        {
                            continue;
                        }

                        Point point = m_editor.GetPositionFromCharIndex(range.Start);
                        Point point2 = m_editor.GetPositionFromCharIndex(range.End);
                        // For a range that wraps, say starting at Y=10 and ending at Y=26, the
                        // loop walks from Start until the first character on a lower line, leaving
                        // point2 at the last character still on the first line, so only that part
                        // is underlined.
                        if (point2.Y > point.Y)
                        {
                            for (int j = range.Start; j <= range.End; j++)
                            {
                                Point point3 = m_editor.GetPositionFromCharIndex(j);
                                if (point3.Y > point.Y)
                                {
                                    break;
                                }
                                point2 = point3;
                            }
                        }
                        // The strip is as tall as the brush image and runs from the left edge of
                        // the first character to point2.
                        Size size = new Size(point2.X - point.X, br.Image.Height);
                        Rectangle rect = new Rectangle(point, size);
                        // The baseline offset moves the strip from the top of the line to below
                        // the text.
                        int offset = m_editor.GetBaselineOffset(range);
                        rect.Offset(0, offset);

                        // Drawing stops at the first mark lying below the client area; later
                        // ranges get no mark in this pass.
                        if((rect.Top > clientRect.Bottom)){
                            break;
                        }
                        
                        // A mark cut by the top edge is skipped rather than drawn in part.
                        if (rect.Bottom > clientRect.Top && rect.Top < clientRect.Top)
                        {
                            continue;
                        }

                        if (rect.IntersectsWith(clientRect))
                        {
                            // Moving the brush origin to the rectangle's corner starts the wave
                            // pattern at each word's left edge; the shift is undone because the
                            // same brush is reused for the next range.
                            br.TranslateTransform(rect.X, rect.Y);
                            g.FillRectangle(br, rect);
                            br.TranslateTransform(-rect.X, -rect.Y);
                        }
                        else if (rect.Y >= clientRect.Bottom)
                        {
                            break;
                        }
                    }
                }
            }
            m_editor.EndSpell();
            m_monitoring = false;
        }

        /// <summary>
        /// Looks back from the caret for an AutoReplaceList key that ends there and starts at a
        /// word boundary. With text "teh", caret 3 and key "teh", j is 0, the substring matches and
        /// it is replaced by the mapped value.
        /// </summary>
        void DoAutoReplace(char sig)
        {
            string text = m_editor.Text;
            int pos = m_editor.SelectionStart;
            // In multiline text, new lines before the caret are ignored.
            if (sig == '\r' || sig == '\n')
            {
                // On Enter the caret may already follow line-break characters, so the search
                // position steps back over them to the end of the word.
                while (pos > 0 && (pos - 1 < text.Length && (text[pos - 1] == '\r' || text[pos - 1] == '\n')))
                {
                    pos--;
                }
            }

            // The first matching key wins, and string comparison is ordinal and case-sensitive.
            foreach (string key in m_spell.AutoReplaceList.Keys)
            {
                int j = pos - key.Length;
                if (j >= 0)
                {
                    // For "xteh" with key "teh", j is 1 and text[0] is a letter, so the key is
                    // only part of a longer word and is skipped.
                    if (j > 0 && char.IsLetterOrDigit(text, j - 1))
                    {
                        continue;
                    }
                    string word = text.Substring(j, key.Length);
                    if (word != key)
                    {
                        continue;
                    }
                    string rep = m_spell.AutoReplaceList[key];
                    AutoReplaceEventArgs args = new AutoReplaceEventArgs(m_editor.Control, word, rep, j);
                    m_spell.OnAutoReplace(args);
                    // Cancel ends the whole search, and a replacement equal to the word leaves the
                    // text as it is.
                    if (args.Cancel)
                    {
                        break;
                    }
                    if (args.Replace == word)
                    {
                        return;
                    }
                    
                    // Replacing through the selection leaves the caret right after the new text.
                    m_editor.SelectionStart = j;
                    m_editor.SelectionLength = word.Length;
                    m_editor.SelectedText = args.Replace;
                    // With Enter the caret was moved back before the line break, so it steps
                    // forward one character past it.
                    if (sig == '\r')
                    {
                        m_editor.SelectionStart++;
                    }
                    return;
                }
            }
        }

        #endregion

        #region WndProc

        /// <summary>
        /// Watches selected window messages of the editor and schedules a re-check of the spelling
        /// or a repaint of the error marks where needed.
        /// </summary>
        /// <remarks>
        /// Keep as few checks as possible here because this is a high frequency event.
        /// </remarks>
        protected override void WndProc(ref Message m)
        {
            // Evaluated before base processing; it is false while there are no errors or a check
            // is running, so most messages pass straight through.
            bool monitoring = (m_editor != null) && !m_monitoring && m_errorList != null && m_errorList.Count > 0;
            // Single-line text boxes are repainted when clicked.
            if (m.Msg == WM_LBUTTONDOWN && monitoring)
            {
                // A click in a single-line box repaints it, and that paint schedules a redraw of
                // the marks.
                TextBoxBase rb = m_editor.Control as TextBoxBase;
                if (rb != null && !rb.Multiline)
                {
                    rb.Invalidate();
                }
            }
            // Detect scrolling of multiline text boxes by the position of the first character.
            else if (m.Msg == WM_PAINT && monitoring)
            {
                TextBoxBase rb = m_editor.Control as TextBoxBase;
                if (rb != null && rb.Multiline)
                {
                    // Scrolling moves character 0, so a changed position means the visible marks
                    // are stale.
                    Point pt = rb.GetPositionFromCharIndex(0);
                    if (pt != m_lastPos)
                    {
                        m_lastPos = pt;
                        CheckAll(false);
                    }
                }
            }
            else if (m.Msg == WM_VSCROLL && monitoring)
            {
                // The next check will then invalidate the whole control and clear marks left at
                // the old scroll offset.
                m_spaceKeyPressed = true; // trick into Forcing repaint
            }

            base.WndProc(ref m);

            // The base call has just painted over the marks, so a check is queued to draw them
            // again.
            if (m.Msg == WM_PAINT && monitoring)
            {
                CheckAll(false);
            }

        }
        #endregion
    }
}
