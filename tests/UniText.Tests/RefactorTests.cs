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
            var copy = Refactor.Clone(root.Children[0]);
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
