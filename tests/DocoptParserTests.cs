/*
 * Exercises DocoptParser.Apply on one small usage text: argv forms, the choice among usage lines,
 * optionsFirst, help and version, the Quit event and malformed usage.
 */
using System;
using System.Linq;
using Parsing;
using Xunit;

namespace RandomPasswords.Tests
{
    public class DocoptParserTests
    {
        /// <summary>
        /// The blank line ends the usage section, so More. is never parsed; -s and --long take
        /// values and B repeats.
        /// </summary>
        private const string Doc = "Usage:\n  prog A\n  prog [-s=<s> --long=L] A B...\n\nMore.";

        [Fact]
        public void ReadsArgvFormsAndTakesTheLineThatLeavesTheLeastInput()
        {
            // Only the second usage line consumes all four items, so it wins; after -- the token
            // -s is positional and lands in B.
            var values = new DocoptParser().Apply(Doc, "-stext --long v a -- -s".Split(' '));
            Assert.Equal("text", values["-s"].ToString());
            Assert.Equal("v", values["--long"].ToString());
            Assert.Equal(new[] { "-s" }, values["B"].Collection.Cast<string>());
            // With optionsFirst, once a is read the later -s is positional too.
            Assert.Equal(new[] { "-s", "b" }, new DocoptParser().Apply(Doc, new[] { "a", "-s", "b" }, optionsFirst: true)["B"].Collection.Cast<string>());
        }

        [Fact]
        public void HelpVersionAndExitEndTheParse()
        {
            Assert.Equal(Doc, Assert.Throws<ArgumentException>(() => new DocoptParser().Apply(Doc, new[] { "-h" })).Message);
            Assert.Equal("1.0", Assert.Throws<ArgumentException>(() => new DocoptParser().Apply(Doc, new[] { "--version" }, version: "1.0")).Message);
            var parser = new DocoptParser();
            string message = null;
            parser.Quit += (sender, e) => message = e.Message;
            // Empty argv fits no line, so Quit receives the usage section and Apply returns null.
            Assert.Null(parser.Apply(Doc, new string[0], exit: true));
            Assert.StartsWith("Usage:", message);
            // A missing usage section and an unclosed [ raise FormatException even with exit set.
            Assert.Throws<FormatException>(() => parser.Apply("prog A", new string[0], exit: true));
            Assert.Throws<FormatException>(() => parser.Apply("Usage: prog [A", new string[0], exit: true));
        }
    }
}
