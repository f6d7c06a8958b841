/*
 * Parses the text of a C# Razor builder chain, such as
 * Html.C1().FlexGrid<Sale>().Id("g").Height(300), into an MVCControl with its name, model type,
 * value and one property per method call. GetControlSetting walks the chain one character at a
 * time, using ReadStringItem for bare tokens and ReadText for literals. For each call it hands the
 * argument list to ReadParams, which turns arguments into typed values and passes lambda bodies to
 * ReadComplexSettings. ReadParams and ReadComplexSettings call each other for nested lambdas, all
 * reading from the one shared Reader, and each property keeps the raw text of its call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace C1.Web.Mvc
{
    internal class CSHtmlParser : BaseMvcHtmlParser
    {
        /// <summary>
        /// Returns null unless the text starts with Html.C1(). Every occurrence of that prefix is
        /// then removed before parsing. lastElement holds the most recent token and tempProcess
        /// collects the raw text of the call being read. The switch below uses the next character
        /// to decide what that token was.
        /// </summary>
        public override MVCControl GetControlSetting(string textHtml)
        {
            if (textHtml.StartsWith("Html.C1()."))
            {
                textHtml = textHtml.Replace("Html.C1().", "");
                MVCControl control = new MVCControl(BlockCodeType.CSharp);
                Reader = new System.IO.StringReader(textHtml);
                // Set while the generic argument of the control name is being read, so that the
                // next '>' stores the model type.
                bool isStandaloneControl = false;
                string lastElement = "";
                string currentProperty = "";
                string currentValue = "";
                string tempProcess = "";
                char currentChar;
                bool needParseAsComplex = false;
                // Set on the first call of the chain when it is not a ...For call, so that the
                // following ')' can store that call's argument as ControlValue.
                bool isManyCharaterControl = false;
                while (Reader.Peek() != -1)
                {
                    currentChar = (char)Reader.Peek();
                    switch (currentChar)
                    {
                        case '<':
                            if (!string.IsNullOrEmpty(lastElement))
                            {
                                // A '<' right after the first token opens a generic control name.
                                // In FlexGrid<Sale>, the name becomes FlexGrid, the '<' is
                                // consumed, and Sale is read next as a token.
                                if (string.IsNullOrEmpty(control.Name))
                                {
                                    isStandaloneControl = true;
                                    control.Name = lastElement;
                                    Reader.Read();
                                }
                                else
                                {
                                    // A '<' after a later call name makes that name a property and
                                    // passes the rest, starting at the '<', to ReadParams. An
                                    // existing property with the same name is replaced.
                                    currentProperty = lastElement;
                                    var value = ReadParams(ref tempProcess);
                                    var mvcProperty = new MVCProperty(currentProperty, value, tempProcess);
                                    if (control.Properties.ContainsKey(currentProperty))
                                    {
                                        control.Properties.Remove(currentProperty);
                                    }
                                    control.Properties.Add(currentProperty, mvcProperty);
                                }

                                lastElement = "";
                                tempProcess = "";
                            }
                            break;
                        case '>':
                            // Closes the generic argument: the token read since '<', such as Sale,
                            // becomes ModelType.
                            if (isStandaloneControl)
                            {
                                control.ModelType = lastElement;
                                lastElement = "";
                                tempProcess = "";
                                isStandaloneControl = false;
                            }
                            Reader.Read();
                            break;
                        case '(':
                            if (control.Name == null)
                            {
                                // A name ending in For is a model-bound control, so FlexChartFor
                                // becomes FlexChart and ReadParams parses its lambda argument. For
                                // x => x.MyCustomer, ReadComplexSettings returns one item named x
                                // with the single key MyCustomer, so Binding becomes name x and
                                // value MyCustomer, together with the raw call text.
                                if (lastElement.EndsWith("For"))
                                {
                                    control.Name = lastElement.Substring(0, lastElement.Length - 3);
                                    currentProperty = lastElement;
                                    var res = ReadParams(ref tempProcess) as MVCControlCollection;
                                    if (res != null && res.Items.Count == 1)
                                    {
                                        var controlTemp = res.Items[0];
                                        /* 示例：
                                        Html.C1().FlexChartFor(class => Model.MyCustomer).Bind(Model.MyCustomer).Series( xx => xx.Add().Binding(class => Model.MyCustomer.CustomerID).Name("P1")) 
                                        class => Model.MyCustomer 表示 x => x.MyCustomer
                                        当前控件为MyCustomer 此时需要标记binding MyCustomer
                                         */   
                                        control.Binding = new MVCProperty(controlTemp.Name,
                                            controlTemp.Properties.Count > 0
                                                ? controlTemp.Properties.Keys.ElementAt(0).ToString()
                                                : "", tempProcess);
                                    }
                                }
                                else
                                {
                                    // Only the first plain call sets currentProperty and the flag.
                                    // The '(' is consumed and the argument is left to the main
                                    // loop, so a literal such as "grid" ends up in ControlValue,
                                    // quotes included, at the ')'.
                                    if (!isManyCharaterControl)
                                    {
                                        currentProperty = lastElement;
                                        isManyCharaterControl = true;
                                    }

                                    control.Name = lastElement;
                                    Reader.Read();
                                }
                            }
                            else
                            {
                                // Once the name is known, a token before '(' is a property call,
                                // and ReadParams reads its arguments up to the matching ')'. A '('
                                // with no token, such as the empty argument list after a generic
                                // name, is simply consumed.
                                if (lastElement != "")
                                {
                                    currentProperty = lastElement;
                                    // The two sheet-adding calls may repeat, so each becomes an
                                    // item of one AppendedSheets collection instead of replacing a
                                    // property. Three plain arguments, as in AddUnboundSheet("S1",
                                    // 10, 5), become Name, RowCount and ColumnCount, while a
                                    // lambda argument supplies its first parsed item. The item
                                    // name drops the three-letter Add prefix, and each call's raw
                                    // text is appended to the collection's RenderedText.
                                    if (currentProperty.Equals("AddUnboundSheet") || currentProperty.Equals("AddBoundSheet"))
                                    {
                                        var value = ReadParams(ref tempProcess);
                                        var mvcProperty = new MVCControl(BlockCodeType.CSharp);
                                        if (value is Array)
                                        {
                                            var valueArray = value as object[];
                                            if (valueArray.Length == 3)
                                            {
                                                mvcProperty.Properties["Name"] = new MVCProperty("Name",
                                                    valueArray[0], "");
                                                mvcProperty.Properties["RowCount"] = new MVCProperty("RowCount",
                                                    valueArray[1], "");
                                                mvcProperty.Properties["ColumnCount"] = new MVCProperty("ColumnCount",
                                                    valueArray[2], "");
                                            }
                                        }
                                        else if (value is MVCControlCollection)
                                        {
                                            mvcProperty = ((MVCControlCollection)value).Items[0];
                                        }

                                        mvcProperty.Name = currentProperty.Remove(0, 3);
                                        var collectionName = "AppendedSheets";
                                        MVCControlCollection collection;
                                        if (control.Properties.ContainsKey(collectionName))
                                        {
                                            collection = control.Properties[collectionName].Value as MVCControlCollection;
                                            control.Properties[collectionName].RenderedText += tempProcess;
                                        }
                                        else
                                        {
                                            collection = new MVCControlCollection();
                                            control.Properties[collectionName] = new MVCProperty(collectionName, collection, tempProcess);
                                        }
                                        collection.Items.Add(mvcProperty); 
                                    }
                                    else
                                    {
                                        // Any other call becomes one property. Removing an
                                        // existing key first means the last call with that name
                                        // wins.
                                        var value = ReadParams(ref tempProcess);
                                        var mvcProperty = new MVCProperty(currentProperty, value, tempProcess);
                                        if (control.Properties.ContainsKey(currentProperty))
                                        {
                                            control.Properties.Remove(currentProperty);
                                        }

                                        control.Properties.Add(currentProperty, mvcProperty);
                                    }
                                }
                                else
                                {
                                    Reader.Read();
                                }
                            }
                            // Reset so that the token and raw text of the next call start empty.
                            // The '.' case adds that call's leading dot to tempProcess.
                            tempProcess = "";
                            lastElement = "";
                            break;
                        case ')':
                            if (lastElement != "")
                            {
                                currentValue = lastElement;
                                // The token becomes ControlValue only while the first-call flag is
                                // set. The flag is then cleared, so later calls cannot overwrite
                                // it.
                                if (!currentProperty.Equals(string.Empty) && !currentValue.Equals(string.Empty))
                                {
                                    if (isManyCharaterControl)
                                    {
                                        control.ControlValue = currentValue;
                                        isManyCharaterControl = false;
                                    }

                                    currentProperty = "";
                                    currentValue = "";
                                }
                            }
                            Reader.Read();
                            tempProcess = "";
                            lastElement = "";
                            break;
                        case '"':
                        case '\'':
                            // ReadText keeps the quotes, so both the token and the raw text carry
                            // them.
                            lastElement = ReadText();
                            tempProcess += lastElement;
                            break;
                        case ' ':
                        case '\r':
                        case '\n':
                        case '\t':
                            this.ReadIgnoreCharacter();
                            break;
                        case '.':
                            Reader.Read();
                            // The dot is kept in tempProcess so that a property's RenderedText
                            // starts with it, as in .Height(300).
                            tempProcess += currentChar.ToString();
                            break;
                        default:
                            // Bare tokens stop before '(', ')', '.', '<', '>', ',' and =>, leaving
                            // that character for the switch to handle.
                            lastElement = ReadStringItem(ref needParseAsComplex);
                            tempProcess += lastElement;
                            break;
                    }
                }
                return control;
            }
            return null;

        }

        /// <summary>
        /// Consumes characters into a token and returns it trimmed once the peeked next character
        /// ends it, leaving that character unread. With supportExpressionParam true, '.', '&lt;'
        /// and parentheses stay inside the token. For example, Url.Action("Read")) returns
        /// Url.Action("Read"): the inner '(' raises the depth to 1, its ')' lowers it to 0, and the
        /// outer ')' takes it to -1 and ends the token. Without that option, Model.Items stops at
        /// Model.
        /// </summary>
        private string ReadStringItem(ref bool needParseAsComplex, bool supportExpressionParam = false)
        {
            var sb = new StringBuilder();
            var parseChar = (char)Reader.Read();
            var isInStringMode = false;
            // A token that begins with '(' already counts as one level deep, so its own closing
            // ')' does not end it.
            var parentCounter = parseChar == '(' ? 1 : 0;
            needParseAsComplex = false;
            // Read returns -1 at end of input, which casts to char 65535.
            while (65535 != parseChar)
            {
                // A // comment ends the token and the rest of that line is skipped. This return is
                // not trimmed.
                if (IsStartCommentLine(parseChar))
                {
                    this.Reader.ReadLine();
                    return sb.ToString();
                }
                sb.Append(parseChar);
                var next = (char)Reader.Peek();
                if (next == '\0')
                {
                    throw new FormatException("Invalid setting text is input.");
                }

                switch (next)
                {
                    case '-':
                    case '+':
                    case '*':
                        break;
                    case '"':
                        // Toggling on each double quote keeps commas inside a quoted argument from
                        // splitting the token.
                        isInStringMode = !isInStringMode;
                        break;
                    case ',':
                        // A comma ends the token only at depth 0 and outside a string, so the
                        // comma in Format(a, b) stays inside.
                        if (isInStringMode || parentCounter != 0) break;
                        return sb.ToString().Trim();
                    // The '=' is consumed here so the code can look one character further ahead.
                    // For x => ..., the token x is returned with the reader left on '>', and
                    // needParseAsComplex tells ReadParams that a lambda body follows. Otherwise
                    // the '=' is kept in the token.
                    case '=':
                        parseChar = (char)Reader.Read();
                        next = (char)Reader.Peek();
                        if (next == '>')
                        {
                            // c => y.x
                            needParseAsComplex = true;
                            return sb.ToString().Trim();
                        }
                        sb.Append(parseChar);
                        break;
                    case '>':
                        // A '>' right after '=' is part of an arrow and does not end the token.
                        if (parseChar == '=' || parentCounter != 0) break;
                        return sb.ToString().Trim();
                    case '(':
                        if (!supportExpressionParam) return sb.ToString().Trim();
                        parentCounter++;
                        break;
                    case ')':
                        // Nested closing parentheses only lower the depth. The ')' that takes the
                        // depth below zero belongs to the enclosing call and ends the token.
                        if ((--parentCounter) >= 0) break;
                        return sb.ToString().Trim();
                    case '.':
                    case '<':
                        if (!supportExpressionParam) return sb.ToString().Trim();
                        break;

                }
                parseChar = (char)Reader.Read();
            }
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Reads one argument list starting at its opening '('. It returns null when there are no
        /// arguments, the single value when there is one, or an object[] for several. Each argument
        /// goes through TryGetCorrectType, while a lambda argument becomes the collection from
        /// ReadComplexSettings. Each time a level closes, the raw text, with whitespace runs
        /// collapsed, is appended to originText. For example, (300) returns int 300 and appends
        /// (300).
        /// </summary>
        private object ReadParams(ref string originText)
        {
            var paramList = new List<object>();
            var txt = string.Empty;
            var parentCounter = 0;
            var enoughParam = false;
            var sb = string.Empty;
            var needParseAsComplex = false;
            do
            {
                var peekChar = (char)Reader.Peek();
                switch (peekChar)
                {
                    case '(':
                        // 内部多层括号
                        parentCounter++;
                        // Only the first '(' is consumed here. A '(' at the start of an argument
                        // is read whole by ReadStringItem, which counts depth up to its matching
                        // ')', so the counter here is put back.
                        if (parentCounter > 1)
                        {
                            // 内部表达式参数 Binding(e => 10)
                            txt = ReadStringItem(ref needParseAsComplex, true);
                            sb += txt;
                            parentCounter--;
                        }
                        else
                        {
                            Reader.Read();
                            sb += peekChar.ToString();
                        }
                        break;
                    case '\'':
                    case '"':
                        // Quoted arguments keep their quotes, so TryGetCorrectType leaves them as
                        // strings.
                        txt = ReadText();
                        sb += txt;
                        break;
                    case ',':
                    case ')':
                        // Each completed token is converted with TryGetCorrectType; an empty one
                        // (as in "()" or two adjacent commas) is dropped. A comma resets the token
                        // and keeps the list open.
                        if (txt != "")
                        {
                            paramList.Add(TryGetCorrectType(txt));
                        }

                        Reader.Read();
                        sb += peekChar.ToString();
                        if (peekChar == ',')
                        {
                            txt = "";
                            break;
                        }

                        originText += sb;
                        sb = "";
                        // The list is finished when the depth returns to zero.
                        enoughParam = (--parentCounter) == 0;
                        break;
                    case '=':
                        // getter=""
                        sb += '=';
                        Reader.Read();
                        break;
                    case ' ':
                    case '\t':
                        // A run of spaces or tabs collapses to its first character in the raw
                        // text, and any line breaks in that run are dropped.
                        this.ReadIgnoreCharacter();
                        sb += peekChar.ToString();
                        break;
                    case '\n':
                    case '\r':
                        this.ReadIgnoreCharacter();
                        // A whitespace run that starts with a line break is written as a single
                        // \r\n, whatever whitespace follows it.
                        sb += "\r\n";
                        break;
                    case '>':
                        Reader.Read();
                        // needParseAsComplex was set when ReadStringItem stopped before =>, with
                        // txt holding the lambda variable. ReadComplexSettings stops at the ')'
                        // that closes this argument list without consuming it, so that ')' is read
                        // here and added to the raw text by hand.
                        if (needParseAsComplex)
                        {
                            // 处理 x => y.z 情况
                            sb += " => ";
                            paramList.Add(ReadComplexSettings(txt, ref sb));
                            txt = "";
                            Reader.Read();
                            // including end of ')'
                            originText += sb + ')';
                            sb = "";
                            enoughParam = (--parentCounter) == 0;
                            needParseAsComplex = false;
                        }
                        else
                        {
                            sb += ">";
                        }
                        break;
                    default:
                        // At end of input, the text read so far is flushed and the loop stops,
                        // even if parentheses are still open.
                        if (Reader.Peek() == -1)
                        {
                            originText += sb;
                            enoughParam = true;
                            break;
                        }
                        txt = ReadStringItem(ref needParseAsComplex, true);
                        sb += txt;
                        break;
                }
            } while (!enoughParam);
            if (paramList.Count == 0)
            {
                return null;
            }

            if (paramList.Count == 1)
            {
                return paramList[0];
            }

            return paramList.ToArray();
        }

        /// <summary>
        /// Parses a lambda body, such as s =&gt; { s.Add().Binding("Sales").Name("P1"); }, into a
        /// collection with one MVCControl per chain that starts with the lambda variable. Calls on
        /// that chain become properties of the current item. A ';', the ')' that closes the
        /// enclosing argument list, or the end of input adds the pending item. The raw body text is
        /// appended to originText, and the closing ')' is left unread for ReadParams.
        /// </summary>
        private MVCControlCollection ReadComplexSettings(string variableName, ref string originText)
        {
            var lastElement = string.Empty;
            var rvl = new MVCControlCollection() { VarialbeName = variableName };
            MVCControl subexpressionControl = null;
            var currentprop = string.Empty;
            // Counts parentheses opened inside the body, so that only a ')' below this level ends
            // the lambda.
            var parentCounter = 0;
            var tempProcess = "";
            var needParseAsComplex = false;
            while (true)
            {
                var peekChar = (char)Reader.Peek();
                switch (peekChar)
                {
                    case '{':
                    case '}':
                        Reader.Read();
                        tempProcess += peekChar.ToString();
                        break;
                    case ';':

                        if (subexpressionControl != null)
                        {
                            rvl.Items.Add(subexpressionControl);
                            subexpressionControl = null;
                        }

                        Reader.Read();
                        originText += tempProcess;
                        originText += peekChar.ToString();
                        tempProcess = "";
                        break;
                    case '(':
                        parentCounter++;
                        if (lastElement != "")
                        {
                            currentprop = lastElement;
                            var value = ReadParams(ref tempProcess);
                            if (subexpressionControl != null)
                            {
                                // An Add call whose argument is itself a lambda adds that inner
                                // lambda's first item directly to the result and drops the current
                                // item. An Add with a plain argument is stored as a property
                                // instead, and an empty Add() changes nothing.
                                if (currentprop.Equals("Add"))
                                {
                                    if (value is MVCControlCollection collection)
                                    {
                                        rvl.Items.Add(collection.Items[0]);
                                        subexpressionControl = null;
                                    }
                                    else if (value != null)
                                    {
                                        var mvcProperty = new MVCProperty(currentprop, value, tempProcess);
                                        if (subexpressionControl.Properties.ContainsKey(currentprop))
                                        {
                                            subexpressionControl.Properties.Remove(currentprop);
                                        }

                                        subexpressionControl.Properties.Add(currentprop, mvcProperty);
                                    }
                                }
                                else
                                {
                                    // Other calls on the chain become properties, with the last
                                    // call of a given name winning. Calls made before any chain
                                    // starts are kept only in the raw text.
                                    var mvcProperty = new MVCProperty(currentprop, value, tempProcess);
                                    if (subexpressionControl.Properties.ContainsKey(currentprop))
                                    {
                                        subexpressionControl.Properties.Remove(currentprop);
                                    }

                                    subexpressionControl.Properties.Add(currentprop, mvcProperty);
                                }
                            }

                            originText += tempProcess;
                            tempProcess = "";
                            parentCounter--;
                        }
                        else
                        {
                            Reader.Read();
                            tempProcess += peekChar.ToString();
                        }
                        break;
                    case ')':
                        parentCounter--;
                        if (parentCounter < 0)
                        {
                            // A trailing bare member, as in x => x.MyCustomer, is recorded as a
                            // property with a null value so the member name is not lost.
                            if (subexpressionControl != null)
                            {
                                if (!string.IsNullOrEmpty(lastElement))
                                {
                                    if (!subexpressionControl.Properties.ContainsKey(lastElement))
                                    {
                                        subexpressionControl.Properties.Add(lastElement, new MVCProperty(lastElement, null, tempProcess));
                                    }
                                }

                                rvl.Items.Add(subexpressionControl);
                            }
                            
                            originText += tempProcess;
                             
                            return rvl;
                        }

                        Reader.Read();
                        tempProcess += peekChar.ToString();
                        break;
                    case '.':
                        // A dot right after the lambda variable starts a new item named after that
                        // variable. Dots later in the chain do not.
                        if (lastElement.Equals(variableName))
                        {
                            lastElement = "";
                            subexpressionControl = new MVCControl() { Name = variableName };
                        }

                        Reader.Read();
                        // Each dot flushes the text gathered so far into originText and starts the
                        // next segment with the dot.
                        originText += tempProcess;
                        tempProcess = peekChar.ToString() ?? "";
                        break;
                    case '\t':
                    case '\n':
                    case '\r':
                    case ' ':
                        ReadIgnoreCharacter();
                        break;
                    default:
                        if (Reader.Peek() == -1)
                        {
                            if (subexpressionControl != null)
                            {
                                rvl.Items.Add(subexpressionControl);
                            }

                            originText += tempProcess;
                            return rvl;
                        }
                        // Tokens are read without expression support, so each one stops at the
                        // next '.', '(' or ')'.
                        lastElement = ReadStringItem(ref needParseAsComplex);
                        tempProcess += lastElement;
                        break;

                }
            }
        }
    }
}
