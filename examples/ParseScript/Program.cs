/*
 * Parses one script file, runs the key-name check over the parsed tree and prints the tree as
 * indented key/value lines. Main gives a single ConsoleReporter to both UniTextParser.ParseFile
 * and ValidateKeyNames, so parse diagnostics print first and key-name errors follow, all before
 * the tree. The reporter turns each callback into one console line, adding one to the zero-based
 * line numbers it receives and appending the quick fix label when there is one.
 */
using System;
using TestRunner.Parsers;
using TestRunner.Views;

namespace ParseScript
{
    /// <summary>
    /// The caller's reporter: prints each diagnostic with its quick fix, and each region and
    /// marker. Lines are printed one-based.
    /// </summary>
    public class ConsoleReporter : IUnitextParserErrorReporter
    {
        /// <summary>
        /// Returns an empty suffix when no fix comes with the diagnostic, so every Register method
        /// can append the result without a null check.
        /// </summary>
        private static string Fix(IQuickFixAction action)
        {
            return action == null ? "" : " (quick fix: " + action.Name + ")";
        }

        public void RegisterError(int line, int symbol, string error, IQuickFixAction quickFix = null)
        {
            Console.WriteLine("error, line " + (line + 1) + ", position " + symbol + ": " + error + Fix(quickFix));
        }

        public void RegisterError(UniTextSelectionMode mode, UniTextLine l, string message, IQuickFixAction action = null)
        {
            Console.WriteLine("error, line " + (l.Index + 1) + " (" + mode + "): " + message + Fix(action));
        }

        public void RegisterError(int i, int from, int to, string message, IQuickFixAction action = null)
        {
            Console.WriteLine("error, line " + (i + 1) + ", " + from + "-" + to + ": " + message + Fix(action));
        }

        public void RegisterWarning(UniTextSelectionMode mode, UniTextLine l, string message, IQuickFixAction action = null)
        {
            Console.WriteLine("warning, line " + (l.Index + 1) + " (" + mode + "): " + message + Fix(action));
        }

        public void RegisterWarning(int i, int from, int to, string message, IQuickFixAction action = null)
        {
            Console.WriteLine("warning, line " + (i + 1) + ", " + from + "-" + to + ": " + message + Fix(action));
        }

        public void RegisterWarning(string message, IQuickFixAction action = null)
        {
            Console.WriteLine("warning: " + message + Fix(action));
        }

        public void RegisterError(string message, IQuickFixAction action = null)
        {
            Console.WriteLine("error: " + message + Fix(action));
        }

        public void RegisterMarker(int line, string message)
        {
            // No space is added after the colon because marker and region texts arrive untrimmed,
            // so "| Marker: x" already brings its own leading space.
            Console.WriteLine("marker, line " + (line + 1) + ":" + message);
        }

        public void RegisterRegion(int line, string message)
        {
            Console.WriteLine("region, line " + (line + 1) + ":" + message);
        }

        public void RegisterControlPoint(ControlPoint p)
        {
            Console.WriteLine("control point, line " + (p.Line + 1) + " (" + p.Kind + "):" + p.Text);
        }
    }

    public static class Program
    {
        /// <summary>
        /// Parses the script file named by the only argument, checks its keys and prints its tree.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ParseScript <script file>");
                return 2;
            }
            var reporter = new ConsoleReporter();
            // A null result means the file could not be read, while an empty file gives a root
            // with no children, which prints only the heading.
            var root = UniTextParser.ParseFile(args[0], reporter);
            if (root == null)
            {
                Console.Error.WriteLine("The file " + args[0] + " could not be read.");
                return 1;
            }
            // Runs on the finished tree, because repeated keys are only known once all siblings
            // are parsed.
            UniTextParser.ValidateKeyNames(root, reporter);
            Console.WriteLine("tree:");
            Print(root, "  ");
            return 0;
        }

        /// <summary>
        /// The node passed in is not printed itself, so the root that holds the top-level lines
        /// never shows. Each child prints before its subtree, which is indented two more spaces.
        /// </summary>
        private static void Print(UniTextLine node, string indent)
        {
            foreach (var child in node.Children)
            {
                var value = child.KeyValue;
                // A line with an empty value, such as one with no divider, prints as its key
                // alone.
                Console.WriteLine(indent + child.Key + (value == "" ? "" : " = " + value));
                Print(child, indent + "  ");
            }
        }
    }
}
