/*
 * Exercises UniTextParser on small inline scripts, checking the tree shape through child keys and
 * the exact reporter calls recorded by RecordingReporter. The cases cover comment lines, bad
 * indents with their quick fixes, blank-line gaps, region and marker lines, subtrees skipped under
 * @nonutx, multi-level dedents, files in code page 1251 and repeated keys among siblings.
 */
using System.IO;
using System.Linq;
using TestRunner.Parsers;
using TestRunner.Views;
using Xunit;

namespace UniText.Tests
{
    public class ParserTests
    {
        private static string[] Keys(UniTextLine l)
        {
            return l.Children.Select(c => c.Key).ToArray();
        }

        [Fact]
        public void ParseBuildsTreeWithoutComments()
        {
            var reporter = new RecordingReporter();
            // The comment line "  ; note" makes no node and does not break nesting, so "    Send"
            // still goes under Step and End dedents back to the root.
            var root = UniTextParser.Parse("Script: a\n  Step: 1\n  ; note\n    Send: x\nEnd", reporter);

            Assert.Equal(new[] { "Script", "End" }, Keys(root));
            Assert.Equal(new[] { "Step" }, Keys(root.Children[0]));
            Assert.Equal(new[] { "Send" }, Keys(root.Children[0].Children[0]));
            Assert.Empty(reporter.Calls);
            // With no reporter, the same kind of bad indent and blank line still yield a tree
            // instead of failing.
            Assert.NotNull(UniTextParser.Parse("A\n   B\n\nC", null));
        }

        [Fact]
        public void BadIndentIsReportedWithQuickFixAndDropped()
        {
            var reporter = new RecordingReporter();
            var root = UniTextParser.Parse("A\n   B\n      C\n  D\n    E\n   F\n  G", reporter);

            Assert.Equal(new[] { "E 1,3 E0000001", "E 2,6 E0000002", "E 5,3 E0000001" }, reporter.Calls);
            Assert.All(reporter.Fixes, f => Assert.IsType<QuickFixIdent>(f));
            Assert.Equal(new[] { "D", "G" }, Keys(root.Children[0]));
            Assert.Equal(new[] { "E" }, Keys(root.Children[0].Children[0]));
        }

        [Fact]
        public void BlankGapIsReportedOnceAtLastBlankLine()
        {
            var reporter = new RecordingReporter();
            var root = UniTextParser.Parse("A\n\n \nB\n\n", reporter);

            Assert.Equal(new[] { "E 2,1 E0000007" }, reporter.Calls);
            Assert.Equal(new[] { "A", "B" }, Keys(root));
        }

        [Fact]
        public void RegionAndMarkerTextsArriveUntrimmed()
        {
            var reporter = new RecordingReporter();
            // Region and marker lines make no nodes, and their lines stay zero-based (0 and 2). A
            // space after the bar is still accepted.
            var root = UniTextParser.Parse("|Region: Main\nA\n| Marker:words", reporter);

            Assert.Equal(new[] { "R 0: Main", "M 2:words" }, reporter.Calls);
            Assert.Equal(new[] { "A" }, Keys(root));
        }

        [Fact]
        public void LinesDeeperThanNonutxAreSkipped()
        {
            var reporter = new RecordingReporter();
            // Lines deeper than a @nonutx line (raw, deeper, tail) are skipped without a report
            // even where their indent would otherwise be an error. The suffix stays part of the
            // key because these lines have no divider.
            var root = UniTextParser.Parse("A @nonutx\n  raw\n       deeper\nB\n  C @nonutx\n     tail", reporter);

            Assert.Empty(reporter.Calls);
            Assert.Equal(new[] { "A @nonutx", "B" }, Keys(root));
            Assert.Empty(root.Children[0].Children);
            Assert.Empty(root.Children[1].Children[0].Children);
        }

        [Fact]
        public void ClimbOfSeveralLevelsLandsUnderRightParent()
        {
            // After D at depth 3 comes E at depth 1 and then F at depth 0, so the parser must
            // climb two levels and then one.
            var root = UniTextParser.Parse("A\n  B\n    C\n      D\n  E\nF", null);

            Assert.Equal(new[] { "A", "F" }, Keys(root));
            Assert.Equal(new[] { "B", "E" }, Keys(root.Children[0]));
            Assert.Equal(new[] { "D" }, Keys(root.Children[0].Children[0].Children[0]));
        }

        [Fact]
        public void ParseFileReadsCodePage1251()
        {
            var text = "Сценарий: Тест\n  Шаг: один\n";
            var file = Path.GetTempFileName();
            try
            {
                // Cyrillic А..я is 0xC0..0xFF in code page 1251.
                File.WriteAllBytes(file, text.Select(c => (byte)(c < 128 ? c : c - 'А' + 0xC0)).ToArray());
                var root = UniTextParser.ParseFile(file, null);
                Assert.Equal(new[] { "Сценарий" }, Keys(root));
                Assert.Equal("Тест", root.Children[0].KeyValue);
                Assert.Equal("один", root.Children[0].Children[0].KeyValue);

                File.WriteAllBytes(file, new byte[0]);
                // An empty file still yields a root, with no children.
                Assert.Empty(UniTextParser.ParseFile(file, null).Children);
            }
            finally
            {
                File.Delete(file);
            }
            // The file is gone at this point, and ParseFile returns null instead of throwing.
            Assert.Null(UniTextParser.ParseFile(file, null));
        }

        [Fact]
        public void DuplicateKeysAreReportedAmongSiblingsOnly()
        {
            var reporter = new RecordingReporter();
            var root = UniTextParser.Parse("A\n  Step: 1\n  Step : 2\nB\n  Step: 3\n  C\n    Step: 4\n    Step: 5", null);
            UniTextParser.ValidateKeyNames(root, reporter);

            Assert.Equal(new[] { "E 2,6 E0000032", "E 7,8 E0000032" }, reporter.Calls);
            Assert.All(reporter.Fixes, f => Assert.IsType<QuickFixDeleteLine>(f));
        }
    }
}
