/*
 * Compares a baseline text with later versions of the same text to find one changed span: the
 * length of the common prefix and the number of baseline characters replaced. The old and new
 * changed substrings are derived from those two numbers. Each SetText records a version. When its
 * text differs from the latest, prefix and suffix are rescanned between the baseline and the new
 * text, bounded by the selections and, after the first change, by the previous span, so the span
 * can only widen over successive edits. HasChange stays false until some version's text differs
 * from the baseline's.
 */
using System;
using System.Collections.Generic;

class TextDiffTracker {
    /// <summary>
    /// 変更された文字数
    /// </summary>
    private int changeLength;

    /// <summary>
    /// 更新される前の状態
    /// </summary>
    private TextVersion OldString;

    /// <summary>
    /// 最後に登録された状態
    /// </summary>
    private TextVersion NewString;

    /// <summary>
    /// 先頭で合致した文字数
    /// </summary>
    private int prefixLength = -1;

    private List<TextVersion> Strings = new List<TextVersion>();

    public bool HasChange {
        get {
            // A prefix length of -1 means no differing text has been recorded yet.
            return !(prefixLength == -1);
        }
    }

    public int CommonPrefixLength {
        get {
            return prefixLength;
        }
    }

    public int ChangeLength {
        get {
            return this.changeLength;
        }
    }

    /// <summary>
    /// 更新される前のコントロールのテキスト
    /// </summary>
    public string OldText {
        get {
            return OldString.Text;
        }
    }

    /// <summary>
    /// 更新された後のコントロールのテキスト
    /// </summary>
    public string NewText {
        get {
            if (HasChange) {
                return NewString.Text;
            }
            return string.Empty;
        }
    }

    public string OldChangedText {
        get {
            if (HasChange) {
                return OldText.Substring(CommonPrefixLength, ChangeLength);
            }
            return string.Empty;
        }
    }

    public string NewChangedText {
        get {
            if (HasChange) {
                string before = OldText;
                string after = NewText;
                // The new span is the old span's length plus the growth in total length. Example:
                // baseline "abc" and new "aXYc" with prefix 1 and change 1 give 1 + 4 - 3 = 2
                // characters, "XY".
                return after.Substring(CommonPrefixLength, ChangeLength + after.Length - before.Length);
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The baseline starts as both old and latest version, so HasChange is false and NewText is
    /// empty.
    /// </summary>
    public TextDiffTracker(string str, int start, int len) {
        OldString = new TextVersion(str, start, len);
        NewString = OldString;
        Strings.Add(NewString);
    }

    /// <summary>
    /// 文字列が更新された時に更新先の情報を登録する。
    /// </summary>
    /// <param name="str"></param>
    private void Add(TextVersion str) {
        if (str == null) return;
        // This check compares references, so only the version already recorded as latest is
        // ignored.
        if (NewString == str) return;

        // A version with the same text as the latest only updates the selection and leaves the
        // span unchanged.
        if (str.Text != NewString.Text) {
            String before, after, next;

            // 以前のコントロールの文字列
            before = OldString.Text;
            // 現在に更新作業を行っている文字列
            after = NewString.Text;
            // 更新後の文字列
            next = str.Text;

            int count = 0;

            // 差分を探す。つまりどのくらい先頭の文字が合致しているか
            int max1 = Math.Min(NewString.Start, str.Start);
            {
                // Prefix scanning stops at the selection starts and, after the first change, at
                // the previous prefix, so the prefix can only shrink. Scanning stops at the
                // first mismatch.
                int max = (this.prefixLength == -1 ? max1 : Math.Min(this.prefixLength, max1));
                for (int i = 0; i < max; i++) {
                    if (before[i] == next[i])
                        count++;
                    else
                        break;
                }
            }

            // どのくらい終端の文字が合致しているかを調べる。
            int cnt = 0;
            // The suffix is limited to the text after the selection end in both the latest and
            // incoming versions and, after the first change, to the baseline text after the
            // previous span. Example: baseline "abc" with "b" selected (1, 1), then "aXc" with the
            // caret at 2: prefix 1, suffix 1, change 3 - 1 - 1 = 1.
            int max2 = Math.Min(after.Length - NewString.End, next.Length - str.End);
            {
                int max = (this.prefixLength == -1 ? max2 : Math.Min(before.Length - (this.changeLength + this.prefixLength), max2));
                for (int i = 0; i < max; i++) {
                    if (before[before.Length - 1 - i] == next[next.Length - 1 - i])
                        cnt++;
                    else
                        break;
                }
            }

            // 先頭で合致した文字数
            this.prefixLength = count;

            // 変更
            this.changeLength = before.Length - cnt - count;
        }
        NewString = str;
        Strings.Add(NewString);
    }

    /// <summary>
    /// SetText は対象とのコントロールの文字列が変更された時に
    /// 呼ぶ必要があります。
    /// </summary>
    /// <param name="str"></param>
    /// <param name="start"></param>
    /// <param name="len"></param>
    public void SetText(string str, int start, int len) {
        Add(new TextVersion(str, start, len));
    }

    /// <summary>
    /// One recorded state holds its text, with null stored as empty, plus the selection start and
    /// length; End is the index just past the selection.
    /// </summary>
    private class TextVersion {
        public string Text;
        public int Start;
        public int Length;

        public TextVersion(string text, int start, int length) {
            Text = text ?? string.Empty;
            this.Start = start;
            this.Length = length;
        }

        public int End {
            get {
                return this.Start + this.Length;
            }
        }

        public override bool Equals(object obj) {
            TextVersion other = obj as TextVersion;
            if (other != null && other.Text == Text && other.Start == this.Start && other.Length == this.Length) {
                return true;
            }
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
