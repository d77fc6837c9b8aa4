/*
 * Checks two Refactor helpers. Clone must copy a node's subtree deeply while keeping the copy
 * attached to the original parent, and MakeVariableName must add angle brackets only once.
 */
using aldadex;
using TestRunner.Parsers;
using Xunit;

namespace UniText.Tests
{
    public class RefactorTests
    {
        [Fact]
        public void CloneCopiesSubtreeDeeply()
        {
            var root = UniTextParser.Parse("A: 1\n  B: 2\n    C: 3", null);
            root.Children[0].HasTimeOut = true;
            root.Children[0].TimeOut = "30";
            root.Children[0].Parameter = "P";
            var copy = Refactor.Clone(root.Children[0]);
            Assert.Same(root, copy.Parent);
            Assert.Same(copy, copy.Children[0].Parent);
            Assert.Equal(1, copy.Children[0].Index);
            Assert.True(copy.HasTimeOut);
            Assert.Equal("30", copy.TimeOut);
            Assert.Equal("P", copy.Parameter);
            // Editing the copy's grandchild and clearing its child list must leave the original's
            // third-level value "3" untouched.
            copy.Children[0].Children[0].Value = "    C: 4";
            copy.Children[0].Children.Clear();

            Assert.Equal("A: 1", copy.Value);
            Assert.Equal("B", copy.Children[0].Key);
            Assert.Equal("3", root.Children[0].Children[0].Children[0].KeyValue);
        }

        [Fact]
        public void MakeVariableNameWrapsOnce()
        {
            Assert.Equal("<x>", Refactor.MakeVariableName("x"));
            Assert.Equal("<x>", Refactor.MakeVariableName("<x>"));
            Assert.Equal("?a", Refactor.MakeVariableName("?a"));
        }
    }
}
