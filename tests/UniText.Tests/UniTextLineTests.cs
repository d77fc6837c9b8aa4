/*
 * Tests UniTextLine on single lines without the parser. It covers reading key, value, positions
 * and documentation, editing in place, sorting by key, and how KeyValue skips quotes and
 * angle-bracket groups but drops comments.
 */
using System.Collections.Generic;
using System.Linq;
using TestRunner.Views;
using Xunit;

namespace UniText.Tests
{
    public class UniTextLineTests
    {
        [Fact]
        public void ReadsAndEditsOneLine()
        {
            // The key starts at 2 and the divider at 7, and KeyPosition 9 is where the value
            // begins. The ';' inside the quotes belongs to the value, while "; note" is a comment.
            var line = new UniTextLine(0, "  Send : \"a;b\" ; note | doc");

            Assert.Equal("Send", line.Key);
            Assert.Equal("\"a;b\"", line.KeyValue);
            Assert.Equal(2, line.Start);
            Assert.Equal(2, line.IdentSize);
            Assert.Equal(7, line.DividerPosition);
            Assert.Equal(9, line.KeyPosition);
            Assert.Equal("| doc", line.Documentation);
            Assert.False(line.IsNumericKey);
            Assert.True(new UniTextLine(0, "  12: x").IsNumericKey);
            Assert.Equal("    Child", new UniTextLine(line, "Child").Value);

            line.Key = "Post";
            Assert.Equal("  Post: \"a;b\" ; note | doc", line.Value);
            // Setting the value replaces the old value together with its comment and
            // documentation, while renaming the key kept them.
            line.KeyValue = "5";
            Assert.Equal("  Post: 5", line.Value);

            var lines = new List<UniTextLine> { new UniTextLine(0, "b: 1"), new UniTextLine(1, "a: 2") };
            lines.Sort();
            Assert.Equal(new[] { "a", "b" }, lines.Select(l => l.Key));
        }

        [Theory]
        [InlineData("Key: \"a|b\" | doc", "\"a|b\"")]
        [InlineData("Key: <\"x>;y\" <b>;c> ; d", "<\"x>;y\" <b>;c>")]
        [InlineData("Key: v ; c: d", "v")]
        [InlineData("Key ; c", "")]
        public void KeyValueSkipsQuotesAndGroupsAndDropsComments(string value, string expected)
        {
            Assert.Equal(expected, new UniTextLine(0, value).KeyValue);
        }

        [Fact]
        public void KeyValueSetterAppendsOrRemoves()
        {
            var line = new UniTextLine(0, "  Key ; c");
            // With no divider, the value is appended after the comment as " : 5". Clearing a value
            // removes the divider, the value and the comment.
            line.KeyValue = "5";
            Assert.Equal("  Key ; c : 5", line.Value);

            line = new UniTextLine(0, "  Key: v ; c");
            line.KeyValue = "";
            Assert.Equal("  Key", line.Value);
        }
    }
}
