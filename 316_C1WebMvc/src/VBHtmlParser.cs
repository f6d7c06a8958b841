/*
 * Parses one VB Razor helper chain, such as Html.C1().FlexGrid(Of Customer)().Height(300), into an
 * MVCControl. The result holds the control name, model type, first constructor argument and "For"
 * binding, plus one MVCProperty per chained call with its arguments and the raw text they came
 * from. GetControlSetting walks the text one character at a time, using ReadStringItem for names
 * and expressions, ReadParams for argument lists and ReadComplexSettings for Sub or Function
 * lambda bodies. ReadParams and ReadComplexSettings call each other for nested lambdas. All of
 * them share the one Reader, so each call depends on where the previous one stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace C1.Web.Mvc
{
    internal class VBHtmlParser : BaseMvcHtmlParser
    {
        public override MVCControl GetControlSetting(string textHtml)
        {
            // Text that does not start with the helper prefix yields null; otherwise every
            // occurrence of the prefix is removed, not only the leading one.
            if (textHtml.StartsWith("Html.C1()."))
            {
                textHtml = textHtml.Replace("Html.C1().", "");
                MVCControl mvcControl = new MVCControl(BlockCodeType.VB);
                Reader = new StringReader(textHtml);
                bool isControlInit = false;
                // accString holds the last token read; endText collects the raw text since the
                // last call so it can be stored as that property's rendered text.
                string accString = "";
                //the last property or sub block name
                string _preReadString = "";
                //current reader read content items;like Binding(UserInfo.UserName)' items had been 'Binding' and 'UserInfo'
                string endText = "";
                bool firstControlInit = false;
                // Peek returns -1 at the end, which becomes ushort.MaxValue after the cast, so the
                // loop ends there.
                while ((ushort)Reader.Peek() != ushort.MaxValue)
                {
                    char c = (char)Reader.Peek();
                    switch (c)
                    {
                        case '(':
                            if (mvcControl.Name == null)
                            {
                                // A name ending in "For" is a bound control. For
                                // InputNumberFor(Function(m) m.Age) the name becomes
                                // "InputNumber", ReadParams returns a collection with one item
                                // named "m" that holds an "Age" property, and the binding is built
                                // from "m", "Age" and the rendered text.
                                if (accString.EndsWith("For"))
                                {
                                    mvcControl.Name = accString.Substring(0, accString.Length - 3);

                                    _preReadString = accString;
                                    MVCControlCollection collection = ReadParams(ref endText) as MVCControlCollection;
                                    if (collection != null && collection.Items.Count == 1)
                                    {
                                        var tempControl = collection.Items[0];
                                        mvcControl.Binding = new MVCProperty(
                                            tempControl.Name,
                                            (tempControl.Properties.Count > 0 ? tempControl.Properties.Keys.ElementAt(0).ToString() : ""),
                                            endText);
                                    }
                                }
                                else
                                {
                                    // On the first '(' of an unbound control the name is fixed and
                                    // the '(' consumed, so the next token can be "Of" or the first
                                    // argument.
                                    mvcControl.Name = accString;
                                    if (!firstControlInit)
                                    {
                                        mvcControl.ControlValue = string.Empty;
                                        _preReadString = accString;
                                        firstControlInit = true;
                                    }
                                    // isControlInit lets the following space check for an "Of"
                                    // type argument.
                                    isControlInit = true;
                                    Reader.Read();
                                }
                            }
                            else if (accString != "")
                            {
                                _preReadString = accString;
                                //read method refer
                                if (_preReadString.Equals("AddUnboundSheet")
                                    || _preReadString.Equals("AddBoundSheet"))
                                {
                                    object sheetParam = ReadParams(ref endText);
                                    MVCControl sheetControl = new MVCControl(BlockCodeType.VB);
                                    if (sheetParam is Array)
                                    {
                                        Object[] ps = sheetParam as object[];
                                        // Three positional arguments map to Name, RowCount and
                                        // ColumnCount in that order; a string argument keeps its
                                        // quotes, since ReadText includes them.
                                        if (ps.Length == 3)
                                        {
                                            sheetControl.Properties["Name"] = new MVCProperty("Name", ps[0], "");
                                            sheetControl.Properties["RowCount"] = new MVCProperty("RowCount", ps[1], "");
                                            sheetControl.Properties["ColumnCount"] = new MVCProperty("ColumnCount", ps[2], "");
                                        }
                                    }
                                    else if (sheetParam is MVCControlCollection)
                                    {
                                        // A lambda argument arrives as a collection, and its first
                                        // item becomes the sheet.
                                        sheetControl = ((MVCControlCollection)sheetParam).Items[0];
                                    }
                                    sheetControl.Name = _preReadString.Remove(0, 3);

                                    string mvcKey = "AppendedSheets";
                                    MVCControlCollection collection;
                                    if (mvcControl.Properties.ContainsKey(mvcKey))
                                    {
                                        collection = mvcControl.Properties[mvcKey].Value as MVCControlCollection;
                                        // Each sheet call's raw text is appended to the one
                                        // property's rendered text.
                                        mvcControl.Properties[mvcKey].RenderedText += endText;
                                    }
                                    else
                                    {
                                        collection = new MVCControlCollection();
                                        mvcControl.Properties[mvcKey] = new MVCProperty(mvcKey, collection, endText);
                                    }
                                    collection.Items.Add(sheetControl);
                                }
                                else    //read new property or merged properties or add new 
                                {
                                    var result = ReadParams(ref endText);
                                    MVCProperty mvcProperty = new MVCProperty(_preReadString, result, endText);
                                    // Repeating a call replaces the earlier property, so the last
                                    // occurrence wins.
                                    if (mvcControl.Properties.ContainsKey(_preReadString))
                                    {
                                        mvcControl.Properties.Remove(_preReadString);
                                    }
                                    mvcControl.Properties.Add(_preReadString, mvcProperty);
                                }
                            }
                            else
                            {
                                Reader.Read();
                            }
                            // Both buffers restart after each '(' so the next call starts a fresh
                            // rendered text.
                            endText = "";
                            accString = "";
                            break;
                        case ')':
                            // The ')' closing the first argument list stores the token read inside
                            // as ControlValue, e.g. "\"grid1\"" with its quotes for
                            // FlexGrid("grid1").
                            if (firstControlInit)
                            {
                                mvcControl.ControlValue = accString;
                                firstControlInit = false;
                            }
                            Reader.Read();
                            accString = "";
                            break;
                        case '"':
                            // supportConnect is off, so a '+' after the literal is not joined
                            // here.
                            accString = ReadText(false);
                            endText += accString;
                            break;
                        case ' ':
                            // In "FlexGrid(Of Customer)", the text after "Of" up to the closing
                            // ')' is read as the model type "Customer". The init flags are then
                            // cleared so that ')' does not set ControlValue.
                            if (isControlInit && accString.Equals("Of", StringComparison.Ordinal))
                            {
                                accString = ReadStringItem(true);
                                mvcControl.ModelType = accString.Trim();
                                accString = "";
                                endText = "";
                                isControlInit = false;
                                firstControlInit = false;
                            }
                            else
                            {
                                Reader.Read();
                                endText += c;
                            }
                            break;
                        case '_':
                            //vb support multiline,ignore
                            Reader.Read();
                            break;
                        case '\t':
                        case '\n':
                        case '\r':
                            // Line breaks and tabs are skipped without being added to endText,
                            // unlike the single space above.
                            ReadIgnoreCharacter();
                            break;
                        case '.':
                            Reader.Read();
                            endText += c;
                            break;
                        default:
                            accString = ReadStringItem();
                            endText += accString;
                            break;
                    }
                }
                return mvcControl;
            }
            return null;
        }

        /// <summary>
        /// Reads one token and stops, without consuming, at the character that ends it; the result
        /// is trimmed. With supportExpressionParam set, '.', '&lt;' and nested parentheses stay
        /// inside the token, so "m.Age)" gives "m.Age"; without it, "Height(300)" gives "Height".
        /// </summary>
        private string ReadStringItem(bool supportExpressionParam = false)
        {
            StringBuilder result = new StringBuilder();
            char c = (char)this.Reader.Read();
            bool isTextReadOpen = false;
            // Depth of open parentheses within the token; a token that begins with '(' starts at
            // one.
            int isExpressionReadOpen = (c == '(' ? 1 : 0);
            // Read returns -1 at the end, which casts to char.MaxValue and ends the loop.
            while (char.MaxValue != c)
            {
                if (IsStartCommentLine(c))
                {
                    this.Reader.ReadLine();
                    return "";
                }
                result.Append(c);
                // Stop decisions look at the next character, so the terminator stays in the reader
                // for the caller's switch.
                char preC = (char)this.Reader.Peek();

                if (preC == (char)0)
                {
                    throw new FormatException("Invalid setting text is input.");
                }

                switch (preC)
                {
                    case '"':
                        // A quote toggles string mode so spaces and commas inside a literal do not
                        // end the token.
                        isTextReadOpen = !isTextReadOpen;
                        break;
                    case ' ':
                        if (isTextReadOpen || isExpressionReadOpen > 0)
                        {
                            break;
                        }
                        return result.ToString().Trim();
                    case ',':
                        if (isTextReadOpen || isExpressionReadOpen > 0)
                        {
                            break;
                        }
                        return result.ToString().Trim();
                    case '(':
                        // "Sub" and "Function" end before their '(' so ReadParams can see the
                        // lambda and read its parameter.
                        if (supportExpressionParam && !result.ToString().Equals("Sub") && !result.ToString().Equals("Function"))
                        {
                            isExpressionReadOpen++;
                            break;
                        }
                        return result.ToString().Trim();
                    case ')':
                        // The ')' that would take the depth below zero belongs to the caller's
                        // argument list and ends the token.
                        if (--isExpressionReadOpen < 0)
                        {
                            return result.ToString().Trim();
                        }
                        break;
                    case '.':
                    case '<':
                        if (supportExpressionParam)
                        {
                            break;
                        }
                        return result.ToString().Trim();
                    case '>':
                        // A '>' continues the token inside parentheses or right after '=';
                        // elsewhere it ends it.
                        if (c == '=' || isExpressionReadOpen != 0)
                        {
                            break;
                        }
                        return result.ToString().Trim();
                    case '=':
                        // The '=' is consumed to look one character further: for "=>" the token
                        // ends before it and leaves '>' in the reader; otherwise '=' joins the
                        // token.
                        c = (char)this.Reader.Read();
                        preC = (char)this.Reader.Peek();
                        if (preC == '>')
                        {
                            return result.ToString().Trim();
                        }
                        else
                        {
                            result.Append(c);
                        }
                        break;
                    default:
                        break;
                }
                c = (char)this.Reader.Read();
            }
            return result.ToString().Trim();
        }

        /// <summary>
        /// Reads an argument list from its '(' through the matching ')', appending what it consumes
        /// to originText. Each ',' or closing ')' converts the pending text with TryGetCorrectType.
        /// So "(1, 2)" returns an object[] of 1.0 and 2.0, a single argument returns that value
        /// alone, and "()" returns null.
        /// </summary>
        private object ReadParams(ref string originText)
        {
            List<object> values = new List<object>();
            string val = string.Empty;
            // Parenthesis depth; the list is complete when a ')' brings it back to zero.
            int openParamCount = 0;
            bool isParamRead = false;
            do
            {
                char c = (char)Reader.Peek();
                switch (c)
                {
                    case '(':
                        {
                            openParamCount++;
                            if (openParamCount > 1)
                            {
                                // A nested '(' after Sub or Function opens a lambda: its parameter
                                // name is read and ReadComplexSettings parses the body.
                                if (val.Equals("Sub") || val.Equals("Function"))
                                {
                                    Reader.Read();
                                    originText += c.ToString();
                                    val = ReadStringItem(true);
                                    originText += val;
                                    Reader.Read();
                                    originText += ")";
                                    openParamCount--;
                                    values.Add(ReadComplexSettings(val, ref originText));
                                    val = "";
                                    // ReadComplexSettings stops at the ')' that closes the
                                    // enclosing argument list; it is consumed here and may finish
                                    // the list.
                                    Reader.Read();
                                    originText += ")";
                                    isParamRead = (--openParamCount == 0);
                                    break;
                                }
                            }
                            Reader.Read();
                            originText += c.ToString();
                            break;
                        }
                    case '"':
                        {
                            val = ReadText(false);
                            originText += val;
                            break;
                        }
                    case ')':
                    case ',':
                        if (val != "")
                        {
                            // A quoted literal reaches TryGetCorrectType with its quotes and so
                            // stays a string.
                            values.Add(TryGetCorrectType(val));
                        }

                        Reader.Read();
                        originText += c.ToString();
                        if (c == ',')
                        {
                            val = "";
                        }
                        else
                        {
                            isParamRead = (--openParamCount == 0);
                        }
                        break;
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                        // Whitespace is skipped without being added to originText.
                        ReadIgnoreCharacter();
                        break;
                    default:
                        {
                            val = ReadStringItem(true);
                            originText += val;
                            break;
                        }
                }
            } while (!isParamRead && Reader.Peek() >= 0);
            if (values.Count == 0)
            {
                return null;
            }
            else if (values.Count == 1)
            {
                return values[0];
            }
            else
            {
                return values.ToArray();
            }
        }

        /// <summary>
        /// Parses a Sub lambda body such as "x.Add().Prop(1)"; each chain that starts with the
        /// variable name becomes one item. Returns when the lambda's closing ')' takes the depth
        /// below zero, or at the end of the text.
        /// </summary>
        private MVCControlCollection ReadComplexSettings(String variableName, ref string originText)
        {
            string val = string.Empty;
            MVCControlCollection collection = new MVCControlCollection();
            MVCControl currentItem = null;
            collection.VarialbeName = variableName;
            string preMethodName = string.Empty;
            // Counts parentheses opened inside the body; the ')' that takes it below zero closes
            // the enclosing list and is left for the caller to consume.
            int openParamCount = 0;
            string endText = "";

            while (Reader.Peek() >= 0)
            {
                char c = (char)Reader.Peek();
                switch (c)
                {
                    case '(':
                        {
                            openParamCount++;
                            //reader method
                            if (!string.IsNullOrWhiteSpace(val))
                            {
                                // A token followed by '(' is a call on the current item;
                                // ReadParams consumes the whole argument list itself, so the
                                // counter is put back afterwards.
                                preMethodName = val;

                                var ret = ReadParams(ref endText);
                                // "Add" with a lambda argument pushes that lambda's first item
                                // into this collection; "Add" with no arguments adds nothing, so
                                // later calls go to the current item.
                                if (preMethodName.Equals("Add", StringComparison.Ordinal))
                                {
                                    MVCControlCollection retCollection = ret as MVCControlCollection;
                                    if (retCollection != null)
                                    {
                                        collection.Items.Add(retCollection.Items[0]);
                                        currentItem = null;
                                    }
                                    else if (ret != null)
                                    {
                                        MVCProperty property = new MVCProperty(preMethodName, ret, endText);
                                        if (currentItem.Properties.ContainsKey(preMethodName))
                                        {
                                            currentItem.Properties.Remove(preMethodName);
                                        }
                                        currentItem.Properties.Add(preMethodName, property);
                                    }
                                }
                                else
                                {
                                    // Other calls become properties of the current item, replacing
                                    // one of the same name.
                                    MVCProperty property = new MVCProperty(preMethodName, ret, endText);
                                    if (currentItem.Properties.ContainsKey(preMethodName))
                                    {
                                        currentItem.Properties.Remove(preMethodName);
                                    }
                                    currentItem.Properties.Add(preMethodName, property);
                                }
                                originText += endText;
                                endText = "";
                                openParamCount--;
                                break;
                            }
                            Reader.Read();
                            endText += c;
                            break;
                        }
                    case ')':
                        {
                            openParamCount--;
                            if (openParamCount < 0)
                            {
                                if (currentItem != null)
                                {
                                    // A trailing token with no argument list, such as "Age" in
                                    // "m.Age", is stored as a property with a null value. The
                                    // ContainsKey check skips the name of a call already stored,
                                    // since val still holds it.
                                    if (!string.IsNullOrWhiteSpace(val)
                                        && !val.Equals("Sub") && !currentItem.Properties.ContainsKey(val))
                                    {
                                        currentItem.Properties.Add(val, new MVCProperty(val, null, endText));
                                    }
                                    collection.Items.Add(currentItem);
                                }
                                originText += endText;
                                return collection;
                            }
                            else
                            {
                                Reader.Read();
                                endText += c;
                            }
                            break;
                        }
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                    case '_':
                        //vb support multi line
                        Reader.Read();
                        endText += c;
                        break;
                    case '.':
                        {
                            // A '.' right after the lambda variable starts a new item named after
                            // the variable and pushes the previous one.
                            if (val.Equals(variableName))
                            {
                                if (currentItem != null)
                                {
                                    collection.Items.Add(currentItem);
                                    currentItem = null;
                                }
                                val = "";
                                currentItem = new MVCControl(BlockCodeType.VB);
                                currentItem.Name = variableName;
                            }
                            Reader.Read();
                            // The raw text so far is flushed to originText, and endText restarts
                            // with the '.'.
                            originText += endText;
                            endText = c.ToString();
                            break;
                        }
                    default:
                        // Plain tokens stop at '.', '(' and spaces, so each member name arrives
                        // separately.
                        val = ReadStringItem();
                        endText += val;
                        break;
                }
            }
            // At the end of the text the pending item is still added.
            if (currentItem != null)
            {
                collection.Items.Add(currentItem);
            }
            originText += endText;
            return collection;
        }

        protected override bool IsStartCommentLine(char c)
        {
            // VB comments start with an apostrophe; ReadText and ReadStringItem drop the rest of
            // the line on seeing it.
            return c == '\'';
        }

        protected override bool TryGetBoolean(string value, out bool boolValue)
        {

            // Matching is case-sensitive, so only "True" and "False" become booleans; "true" stays
            // a string.
            if (value.Equals("True", StringComparison.Ordinal))
            {
                boolValue = true;
                return true;
            }
            else if (value.Equals("False", StringComparison.Ordinal))
            {
                boolValue = false;
                return true;
            }
            else
            {
                boolValue = false;
                return false;
            }
        }
    }
}
