/*
 * Builds a tree of UniTextLine nodes from UniText source, where each two spaces of indentation
 * nest a line one level under the line above it. ParseFile decodes a file as code page 1251 and
 * passes the text to Parse(string), which splits it into lines for Parse(IList<string>). That
 * method tracks the current indent and the last added node, reports layout errors through the
 * optional reporter, and returns a root whose Value is null. Lines starting with ';' or '|' stay
 * out of the tree, though '|Region:' and '|Marker:' lines go to the reporter. ValidateKeyNames is
 * a separate pass over a finished tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TestRunner.Views;

namespace TestRunner.Parsers
{
    public static class UniTextParser
    {
        /// <summary>
        /// Code page 1251, which ParseFile reads with, is served only once this provider is
        /// registered.
        /// </summary>
        static UniTextParser()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Returns an empty root, with no Parent set, for an empty file, and null when opening,
        /// decoding or parsing throws any exception.
        /// </summary>
        public static UniTextLine ParseFile(string file, IUnitextParserErrorReporter reporter)
        {
            try
            {
                using (TextReader reader = new StreamReader(File.OpenRead(file), Encoding.GetEncoding(1251)))
                {
                    if (reader.Peek() != -1)
                        return Parse(reader.ReadToEnd(), reporter);
                }
                return new UniTextLine(0);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Разбор файла исходных текстов.
        /// </summary>
        public static UniTextLine Parse(IList<string> data, IUnitextParserErrorReporter reporter)
        {
            //Ошибки
            //E0000001 - Элемент сценария имеет нечетный отступ
            //E0000002 - Неверная иерархия - слишком большой отступ

            var node = new UniTextLine(0);
            // The root is its own parent, so a first line at indent 0 attaches through node.Parent
            // to the root itself, and climbing past the top in the dedent loop stays at the root.
            node.Parent = node;
            var result = node;
            var j = data.Count;
            // i is the indent, in spaces, of node, the last line added to the tree; since it
            // changes only to an accepted even k, it is always even.
            var i = 0;
            // gap marks a blank line. The next content line then reports E0000007 against
            // index - 1, the last blank line, once per blank gap.
            var gap = false;
            for (var index = 0; index < j; index++)
            {
                var value = data[index];
                if (value.Trim() == "")
                {
                    gap = true;
                    continue;
                }
                if (gap && reporter != null)
                    reporter.RegisterError(index - 1, 1, "E0000007 Нарушение формата UniText (разрыв в теле скрипта. Инструкции далее исполняться не будут).");
                gap = false;
                var len = value.Length;
                var k = 0;
                // Only spaces count as indentation; a tab stops the count.
                while (k <  len && value[k] == ' ')
                {
                    k++;
                }

                // проверить коментарий
                var t = value.Trim();
                if (!t.StartsWith(";") && !t.StartsWith("|"))
                {
                    UniTextLine p;
                    // A line may go exactly one level deeper than the previous one. A bigger or
                    // odd jump is reported and the line is left out of the tree with i and node
                    // unchanged, so the next line is measured against the last accepted one.
                    if (k > i)
                    {
                        if (k == i + 2)
                        {
                            i = k;
                            
                            p = new UniTextLine(index, value) { Parent = node };
                            node.Children.Add(p);
                            node = p;
                        }
                        else
                        {
                            if (reporter != null)
                                reporter.RegisterError(index, k,
                                    IsOdd(k)
                                        ? "E0000001 Нарушение формата UniText (нечетный отступ)."
                                        : "E0000002 Нарушение формата UniText (ошибка в иерархии - слишком большой отступ).",
                                    new QuickFixIdent());
                        }
                    }
                    else if (k < i)
                    {
                        if (IsOdd(k) && k != 0)
                        {
                            if (reporter != null)
                                reporter.RegisterError(index, k,
                                    "E0000001 Нарушение формата UniText (нечетный отступ).",
                                    new QuickFixIdent());
                        }
                        else
                        {
                            // Climb one parent per level dropped, plus one more to reach the
                            // parent of the new line. Example: i=4, k=0 gives delta=2, and three
                            // steps from a node at indent 4 pass indents 2 and 0 to reach the
                            // root, which receives the line.
                            var delta = (i - k) / 2;
                            i = k;
                            for (var nesting = 0; nesting <= delta; nesting++) node = node.Parent;
                            p = new UniTextLine(index, value) { Parent = node };
                            node.Children.Add(p);
                            node = p;
                        }
                    }
                    else if (k == i)
                    {
                        p = new UniTextLine(index, value) { Parent = node.Parent };
                        node.Parent.Children.Add(p);
                        node = p;
                    }
                }
                else
                {
                    //region
                    if (t.StartsWith("|Region:") || t.StartsWith("| Region:"))
                    {
                        if (reporter != null)
                            reporter.RegisterRegion(index, t.Substring(t.IndexOf(':') + 1));
                    }
                    if (t.StartsWith("|Marker:") || t.StartsWith("| Marker:"))
                    {
                        if (reporter != null)
                            reporter.RegisterMarker(index, t.Substring(t.IndexOf(':') + 1));
                    }
                }
                // A line ending in @nonutx, whether or not it entered the tree, makes the lines
                // after it that are indented deeper than it be skipped unparsed.
                if (t.EndsWith("@nonutx"))
                {
                    var q = 0;
                    var start = index;
                    if (index + 1 < j)
                    {
                        do
                        {
                            index++;
                            value = data[index];
                            len = value.Length;
                            q = 0;
                            while (q < len && value[q] == ' ')
                            {
                                q++;
                            }
                        } while (index + 1 < j && q > k);
                    }
                    // The first line that is not deeper still has to be parsed, so the index steps
                    // back and the for loop's increment lands on it. Example: a @nonutx line at
                    // indent 2 followed by lines at 4, 4 and 2 skips the two deeper lines and
                    // resumes at the indent-2 line; a blank line counts as indent 0 and also ends
                    // the skip.
                    if (index > start && q <= k) index--; 
                }
            }
            return result;
        }

        public static UniTextLine Parse(string source, IUnitextParserErrorReporter reporter)
        {
            // Only '\n' splits lines, so a preceding '\r' stays at the end of each Value; the
            // blank and comment checks trim it away.
            var data = source.Split(new[] { '\n' });
            return Parse(data, reporter);
        }

        public static bool IsOdd(int value)
        {
            return (value % 2) != 0;
        }

        /// <summary>
        /// Reports E0000032 for each child whose Key equals, ordinally and case-sensitively, that
        /// of an earlier sibling, so a third copy is reported too. Keys are compared only among
        /// children of one node, and each subtree is then checked the same way. The error column is
        /// just past the key's first occurrence in the line.
        /// </summary>
        public static void ValidateKeyNames(UniTextLine i, IUnitextParserErrorReporter reporter)
        {
            var keys = new List<string>();
            foreach (var l in i.Children)
            {
                var key = l.Key;
                if (keys.IndexOf(key) != -1)
                {
                    var pos = l.Value.IndexOf(key, StringComparison.Ordinal);
                    reporter.RegisterError(l.Index, pos + key.Length,
                        "E0000032 Нарушение формата UniText (дублирование ключа \"" + key + "\").",
                        new QuickFixDeleteLine());
                }
                else
                    keys.Add(key);
                ValidateKeyNames(l, reporter);
            }
        }
    }
}
