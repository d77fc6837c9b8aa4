/*
 * Stands in for the caller's reporter by turning each callback into a compact string in Calls, in
 * call order, so a test can compare a whole sequence in one assertion. Only the line-and-symbol
 * error, region and marker overloads keep their positions. Every other overload records "other"
 * plus its text, so a test expecting none of them fails if one fires.
 */
using System.Collections.Generic;
using TestRunner.Parsers;
using TestRunner.Views;

namespace UniText.Tests
{
    /// <summary>
    /// Plays the caller's reporter: every call is recorded as a short line, and each quick fix
    /// that comes with an error is kept.
    /// </summary>
    public class RecordingReporter : IUnitextParserErrorReporter
    {
        private readonly List<string> FCalls = new List<string>();
        private readonly List<IQuickFixAction> FFixes = new List<IQuickFixAction>();
        public List<string> Calls { get { return FCalls; } }
        public List<IQuickFixAction> Fixes { get { return FFixes; } }

        public void RegisterError(int line, int symbol, string error, IQuickFixAction quickFix = null)
        {
            // Keeps only the first eight characters of the message, the part the expected strings
            // such as "E 1,3 E0000001" compare.
            FCalls.Add("E " + line + "," + symbol + " " + error.Substring(0, 8));
            // Added even when null, so Fixes lines up index by index with the line-and-symbol
            // error entries in Calls.
            FFixes.Add(quickFix);
        }

        public void RegisterError(UniTextSelectionMode mode, UniTextLine l, string message, IQuickFixAction action = null)
        {
            FCalls.Add("other " + message);
        }

        public void RegisterError(int i, int from, int to, string message, IQuickFixAction action = null)
        {
            FCalls.Add("other " + message);
        }

        public void RegisterWarning(UniTextSelectionMode mode, UniTextLine l, string message, IQuickFixAction action = null)
        {
            FCalls.Add("other " + message);
        }

        public void RegisterWarning(int i, int from, int to, string message, IQuickFixAction action = null)
        {
            FCalls.Add("other " + message);
        }

        public void RegisterWarning(string message, IQuickFixAction action = null)
        {
            FCalls.Add("other " + message);
        }

        public void RegisterError(string message, IQuickFixAction action = null)
        {
            FCalls.Add("other " + message);
        }

        public void RegisterMarker(int line, string message)
        {
            // The line stays zero-based and the text is appended as received, so tests see any
            // leading space.
            FCalls.Add("M " + line + ":" + message);
        }

        public void RegisterRegion(int line, string message)
        {
            FCalls.Add("R " + line + ":" + message);
        }

        public void RegisterControlPoint(ControlPoint p)
        {
            FCalls.Add("other " + p.Text);
        }
    }
}
