/*
 * One node of the tree UniTextParser builds: a source line's raw text in Value, its Index in the
 * source, its Parent and its ordered Children. Every other text property is computed from Value on
 * each read, and the Key and KeyValue setters rewrite Value, so later reads see the new text. Key
 * is the text before the first ':', '|' or ';'; KeyValue is the text after the first colon, where
 * quoted strings and nested angle groups are stepped over so that ';' and '|' inside them are not
 * taken as comment starts. ValidateFormat reads KeyValue as a parameter with an optional timeout
 * and stores the parts in Parameter, HasTimeOut and TimeOut. Serialize writes a subtree back as
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TestRunner.Parsers;

namespace TestRunner.Views
{
    public class UniTextLine : IComparable<UniTextLine>
    {
        private UniTextLine FParent;
        private string FValue;
        private List<UniTextLine> FChildren;
        private int FIndex;
        private bool FHasTimeOut;
        private string FTimeOut;
        private string FParameter;
        public UniTextLine Parent { get { return FParent; } set { FParent = value; } }
        public string Value { get { return FValue; } set { FValue = value; } }
        public List<UniTextLine> Children { get { return FChildren; } set { FChildren = value; } }
        public int Index { get { return FIndex; } set { FIndex = value; } }
        /// <summary>
        /// Value stays null, as for the parser's root; Key, KeyValue and IdentSize treat that as
        /// empty text.
        /// </summary>
        public UniTextLine(int index)
        {
            Children = new List<UniTextLine>();
            Index = index;
        }

        /// <summary>
        /// Indents data two spaces deeper than parent, e.g. a parent with IdentSize 2 gives a Value
        /// starting with 4 spaces; Parent is not set here, so the caller links the node into the
        /// tree.
        /// </summary>
        public UniTextLine(UniTextLine parent, string data)
        {
            Children = new List<UniTextLine>();
            Index = 0;
            Value = new string(' ', parent.IdentSize + 2) + data;
        }

        public UniTextLine(int index, string data)
        {
            Children = new List<UniTextLine>();
            Index = index;
            Value = data;
        }

        /// <summary>
        /// True when the trimmed key parses as an int, e.g. "12 : x"; int.TryParse also accepts a
        /// leading sign.
        /// </summary>
        public bool IsNumericKey
        {
            get
            {
                int t;
                return int.TryParse(Key, out t);
            }
        }

        /// <summary>
        /// Number of leading spaces, the same measure UniTextParser uses for indentation.
        /// </summary>
        public int Start
        {
            get
            {
                var len = Value.Length;
                var i = 0;
                while (i < len && Value[i] == ' ')
                {
                    i++;
                }
                return i;
            }
        }

        /// <summary>
        /// A colon at index 0 is treated as absent, giving Value.Length. The search ignores quotes,
        /// so the first colon counts even inside a quoted value.
        /// </summary>
        public int DividerPosition
        {
            get
            {
                var i = Value.IndexOf(":", StringComparison.Ordinal);
                if (i > 0) return i;
                return Value.Length;
            }
        }

        /// <summary>
        /// Where the value text starts, just past the colon and the spaces after it: for "Key:  v"
        /// the divider is 3 and the result is 6.
        /// </summary>
        public int KeyPosition
        {
            get
            {
                var i = DividerPosition;
                if (i > 0)
                {
                    i++;
                    while (i < Value.Length && Value[i] == ' ') i++;
                }
                return i;
            }
        }

        /// <summary>
        /// Counts leading characters at or below ' ', so tabs and control characters count too, and
        /// gives 0 for a null or empty Value; for "\tA" it is 1 where Start is 0.
        /// </summary>
        public int IdentSize
        {
            get
            {
                if (string.IsNullOrEmpty(Value)) return 0;
                var i = 0;
                while (i < Value.Length && Value[i] <= ' ')
                {
                    i++;
                }
                return i;
            }
        }

        public int Length
        {
            get
            {
                return Value.Length;
            }
        }

        /// <summary>
        /// Извлекает ключ
        /// </summary>
        public string Key
        {
            // A marker at index 0 is treated as absent, so the cut falls at the earliest ':', '|'
            // or ';' after the first character, or at the end. Example: "  Send : x ; c" gives
            // "Send", and a line with no marker gives its whole trimmed text.
            get
            {
                var s = Value;
                if (string.IsNullOrEmpty(s)) return "";
                var i = s.IndexOf(":", StringComparison.Ordinal);
                var j = s.IndexOf("|", StringComparison.Ordinal);
                var k = s.IndexOf(";", StringComparison.Ordinal);
                if (i <= 0) i = s.Length;
                if (j <= 0) j = s.Length;
                if (k <= 0) k = s.Length;
                i = Math.Min(i, j);
                i = Math.Min(i, k);
                if (i > 0)
                {
                    var t = s.Substring(0, i);
                    return t.Trim();
                }
                return s.Trim();
            }
            // Replaces the text before the earliest marker, keeping its leading spaces and
            // everything from the marker on, while spaces between the old key and the marker are
            // dropped. Example: "  Old : v" set to "New" becomes "  New: v". A null or empty Value
            // is replaced by the key alone.
            set
            {
                var s = Value;
                if (string.IsNullOrEmpty(s))
                {
                    Value = value;
                    return;
                }
                var i = s.IndexOf(":", StringComparison.Ordinal);
                var j = s.IndexOf("|", StringComparison.Ordinal);
                var k = s.IndexOf(";", StringComparison.Ordinal);
                if (i <= 0) i = s.Length;
                if (j <= 0) j = s.Length;
                if (k <= 0) k = s.Length;
                i = Math.Min(i, j);
                i = Math.Min(i, k);
                if (i > 0)
                {
                    var tok = s.Substring(0, i);
                    var t = tok.TrimStart();
                    var delta = tok.Length - t.Length;
                    var rest = s.Substring(i);
                    Value = new string(' ', delta) + value + rest;
                }
                else
                {
                    var tok = s.Substring(0, i);
                    var t = tok.TrimStart();
                    var delta = tok.Length - t.Length;
                    Value = new string(' ', delta) + value;
                }
            }
        }

        /// <summary>
        /// Извлекает значение
        /// </summary>
        public string KeyValue
        {
            // RemoveComments cuts trailing comments first; then, in the part after the colon,
            // leading whitespace, quoted strings (adjacent ones in a row, a backslash-preceded
            // quote not closing one) and angle groups are stepped over before the search for ';'
            // or '|'. Example: Send : "a;b" ; note gives "a;b" with its quotes. Without a colon at
            // index 1 or later the result is empty.
            get
            {
                if (string.IsNullOrEmpty(Value)) return "";
                var s = RemoveComments(Value);
                var i = s.IndexOf(":", StringComparison.Ordinal);
                if (i > 0)
                {
                    var t = s.Substring(i + 1);
                    var k = 0;
                    while (k < t.Length && t[k] <= ' ') k++;
                    while (k < t.Length && t[k] == '\"')
                    {
                        k++;
                        var sk = 1;
                        while (k < t.Length && sk > 0)
                        {
                            if (t[k - 1] != '\\' && t[k] == '"') sk--;
                            k++;
                        }
                    }

                    // Angle groups nest, and quoted strings inside them are skipped whole so that
                    // brackets inside quotes don't count. The beforeQuotes check steps one
                    // character forward when no quote was consumed, which guarantees progress.
                    while (k < t.Length && t[k] == '<')
                    {
                        k++;
                        var kp = 1;
                        while (k < t.Length && kp > 0)
                        {
                            if (t[k - 1] != '\\' && t[k] == '>') kp--;
                            if (t[k - 1] != '\\' && t[k] == '<') kp++;
                            var beforeQuotes = k;
                            while (k < t.Length && t[k] == '\"')
                            {
                                k++;
                                var psk = 1;
                                while (k < t.Length && psk > 0)
                                {
                                    if (t[k - 1] != '\\' && t[k] == '"') psk--;
                                    k++;
                                }
                            }
                            if (beforeQuotes == k) k++;
                        }
                    }

                    i = t.IndexOf(";", k, StringComparison.Ordinal);
                    if (i > 0)
                        t = t.Substring(0, i);
                    i = t.IndexOf("|", k, StringComparison.Ordinal);
                    if (i > 0)
                        t = t.Substring(0, i);
                    return t.Trim();
                }
                return "";
            }
            // Rebuilds Value from the comment-free text as everything before the colon plus ": "
            // and the new value, so a comment is dropped. An empty or null value removes the colon
            // and the old value; without a colon the line only loses trailing whitespace.
            set
            {
                var s = RemoveComments(Value);
                var i = s.IndexOf(":", StringComparison.Ordinal);
                if (string.IsNullOrEmpty(value))
                {
                    if (i > 0)
                    {
                        Value = s.Substring(0, i);
                    }
                    else Value = Value.TrimEnd();
                    return;
                }

                if (i > 0)
                {
                    Value = s.Substring(0, i) + ": " + value;
                }
                else Value = Value.TrimEnd() + " : " + value;
            }
        }

        /// <summary>
        /// Cuts s at the first ';' or '|' that starts a comment. Without a colon the first such
        /// character anywhere ends the text; with one, the search starts after the value's leading
        /// quoted strings and angle groups, stepped over by the same rules as KeyValue, so markers
        /// inside them survive. Unlike Key, a colon at index 0 counts here.
        /// </summary>
        private static string RemoveComments(string s)
        {
            var i = s.IndexOf(":", StringComparison.Ordinal);
            if (i < 0)
            {
                var p = s.IndexOf(";", StringComparison.Ordinal);
                if (p < 0) p = s.Length;
                var q = s.IndexOf("|", StringComparison.Ordinal);
                if (q < 0) q = s.Length;
                var r = Math.Min(p, q);
                return s.Substring(0, r);
            }
            else
            {
                i++;
                while (i < s.Length && s[i] <= ' ') i++;

                while (i < s.Length && s[i] == '\"')
                {
                    i++;
                    var sk = 1;
                    while (i < s.Length && sk > 0)
                    {
                        if (s[i - 1] != '\\' && s[i] == '"') sk--;
                        i++;
                    }
                }


                while (i < s.Length && s[i] == '<')
                {
                    i++;
                    var kp = 1;
                    while (i < s.Length && kp > 0)
                    {
                        if (s[i - 1] != '\\' && s[i] == '>') kp--;
                        if (s[i - 1] != '\\' && s[i] == '<') kp++;
                        var beforeQuotes = i;
                        while (i < s.Length && s[i] == '\"')
                        {
                            i++;
                            var psk = 1;
                            while (i < s.Length && psk > 0)
                            {
                                if (s[i - 1] != '\\' && s[i] == '"') psk--;
                                i++;
                            }
                        }
                        if (beforeQuotes == i) i++;

                    }
                }

                var p = s.IndexOf(";", i, StringComparison.Ordinal);
                if (p < 0) p = s.Length;
                var q = s.IndexOf("|", i, StringComparison.Ordinal);
                if (q < 0) q = s.Length;
                var r = Math.Min(p, q);
                return s.Substring(0, r);
            }
        }

        /// <summary>
        /// Returns the first direct child whose Key equals p ordinally and case-sensitively, or
        /// null; grandchildren are not searched.
        /// </summary>
        internal UniTextLine FindChildren(string p)
        {
            foreach (var uniTextLine in Children)
            {
                if (uniTextLine.Key == p) return uniTextLine;
            }
            return null;
        }

        /// <summary>
        /// Является ли данный ключ контейнером ключей времени ожидания.
        /// </summary>
        public bool HasTimeOut { get { return FHasTimeOut; } set { FHasTimeOut = value; } }

        /// <summary>
        /// Значение в контейнере событий времени ожидания.
        /// </summary>
        public string TimeOut { get { return FTimeOut; } set { FTimeOut = value; } }

        /// <summary>
        /// Значение ключа. 
        /// <example>Для ключа &lt;Параметр&gt; будет содержать Параметр</example>
        /// </summary>
        public string Parameter { get { return FParameter; } set { FParameter = value; } }

        /// <summary>
        /// Accepts a KeyValue of the form &lt;P&gt;, "&lt;P&gt;, timeout" or "&lt;P&gt; :
        /// &lt;Q&gt;", or text with neither brackets nor a comma, and sets Parameter, HasTimeOut
        /// and TimeOut as it goes, even when it then returns false. A timeout must be an integer or
        /// a bracketed name. Examples: "&lt;P&gt;" sets Parameter "P" and returns true; "&lt;P&gt;,
        /// 30" also sets TimeOut "30" and returns true; "&lt;P&gt;, x", "&lt;P&gt; y", "&lt;P" and
        /// "a, b" return false.
        /// </summary>
        internal bool ValidateFormat()
        {
            var value = KeyValue;
            var i = value.IndexOf("<", StringComparison.Ordinal);
            var j = value.IndexOf(">", i + 1, StringComparison.Ordinal);
            var k = value.IndexOf(",", StringComparison.Ordinal);
            if (i < 0)
            {
                if (j < 0 && k >= 0)
                {
                    return false;
                }
            }
            
            if (j >= 0)
            {
                Parameter = value.Substring(i + 1, j - i - 1);
                value = value.Substring(j + 1);
                k = value.IndexOf(",", StringComparison.Ordinal);
                if (k >= 0)
                {
                    // Only ever set to true here, never cleared, so a later call keeps an earlier
                    // true.
                    HasTimeOut = true;
                    if (value.Substring(0, k).Trim() != "")
                    {
                        return false;
                    }

                    var tm = value.Substring(k+1).Trim();
                    TimeOut = tm;
                    if (!tm.StartsWith("<") || !tm.EndsWith(">"))
                    {
                        int w;
                        if (!int.TryParse(tm, out w))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    value = value.Trim();
                    // допустим вставленный вариант с двоеточием
                    if (value.StartsWith(":"))
                    {
                        value = value.Substring(1).Trim();
                        return (value.StartsWith("<") && value.EndsWith(">"));
                    }

                    return string.IsNullOrEmpty(value.Trim());
                }
            }
            if (i >= 0)
            {
                return j >= 0;
            }
            return j < 0;
        }

        /// <summary>
        /// Returns the text from the first '&lt;' through the first '&gt;' after it, so
        /// "x &lt;P&gt; y" gives "&lt;P&gt;". Returns an empty string when either bracket is missing.
        /// </summary>
        internal string GetAlias()
        {
            var value = KeyValue;
            var i = value.IndexOf("<", StringComparison.Ordinal);
            var j = value.IndexOf(">", i + 1, StringComparison.Ordinal);
            if (i > -1 && j > -1)
                return value.Substring(i, j - i + 1).Trim();
            return "";
        }

        /// <summary>
        /// Writes indent plus Key, then " : " and KeyValue when there is one, a newline, and each
        /// child two spaces further in; original spacing and comments are lost, so "  A:  x ; c"
        /// under indent "" becomes "A : x". A node with a null Value, like the parser's root,
        /// writes an empty line and does not indent its children, and neither does one whose Key is
        /// "&lt;root&gt;".
        /// </summary>
        internal string Serialize(string indent)
        {
            var s = indent;
            var decorate = "";
            if (Value != null)
            {
                if (string.IsNullOrEmpty(KeyValue))
                    s += Key;
                else
                    s = s + Key + " : " + KeyValue;
                decorate = Key != "<root>" ? "  " : "";
            }

            s += Environment.NewLine;

            foreach (var child in Children)
            {
                s += child.Serialize(indent + decorate);
            }
            return s;
        }

        /// <summary>
        /// The text from the last '|' to the end, '|' included and trimmed, e.g. "| doc" for "Send
        /// : x | doc"; no '|' or one only at index 0 gives an empty string. Quotes are not
        /// considered.
        /// </summary>
        public string Documentation
        {
            get
            {
                var s = Value;
                var i = s.LastIndexOf("|");
                if (i > 0)
                    return s.Substring(i).Trim();
                return "";
            }
        }

        /// <summary>
        /// Orders lines by Key with culture-sensitive string.Compare, which is what List.Sort uses
        /// for this type.
        /// </summary>
        public int CompareTo(UniTextLine other)
        {
            return string.Compare(Key, other.Key);
        }

        /// <summary>
        /// Plain substring replacement over the whole Value, comments included, on this line and
        /// recursively on every descendant.
        /// </summary>
        internal void Replace(string token, string value)
        {
            Value = Value.Replace(token, value);
            foreach (var child in Children) child.Replace(token, value);
        }

        /// <summary>
        /// Removes only the first direct child whose Key matches p.
        /// </summary>
        internal void RemoveChildren(string p)
        {
            var n = FindChildren(p);
            if (n != null) Children.Remove(n);
        }

        /// <summary>
        /// The child gets p as its whole Value with no indentation added, Index 0, and this node as
        /// Parent.
        /// </summary>
        internal UniTextLine AddChildren(string p)
        {
            var c = new UniTextLine(0, p);
            Children.Add(c);
            c.Parent = this;
            return c;
        }
    }

    public enum ControlPointKind
    {
        Syntax,
        Marker,
        Region
    }
}
