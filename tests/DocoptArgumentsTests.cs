/*
 * Checks DocoptArguments, built from an argv array, through its typed properties: a command with
 * three positionals and options, a gathered file list, and command lines that must be refused.
 */
using System;
using System.Linq;
using Xunit;

namespace RandomPasswords.Tests
{
    public class DocoptArgumentsTests
    {
        [Fact]
        public void CommandTakesArgumentsAndOptions()
        {
            // -s x and --long=y cover both value forms; OptSwitch stays false because no switch is
            // given.
            var args = new DocoptArguments("command a b c -o -s x --long=y".Split(' '));
            Assert.True(args.CmdCommand);
            Assert.Equal("a", args.ArgArg);
            Assert.Equal("b", args.ArgMyArg);
            Assert.Equal("c", args.ArgOptionalArg);
            Assert.True(args.OptO);
            Assert.Equal("x", args.OptS);
            Assert.Equal("y", args.OptLong);
            Assert.False(args.OptSwitch);
        }

        [Fact]
        public void FilesGathersEveryFile()
        {
            var args = new DocoptArguments(new[] { "files", "f1", "f2" });
            Assert.True(args.CmdFiles);
            Assert.Equal(new[] { "f1", "f2" }, args.ArgFiles.Cast<string>());
        }

        [Fact]
        public void CommandLinesThatDoNotFitThrow()
        {
            // Each of these lines is refused with ArgumentException from the constructor instead
            // of yielding values.
            foreach (var line in new[] { "files", "command a", "command a b --long", "bogus" })
            {
                Assert.Throws<ArgumentException>(() => new DocoptArguments(line.Split(' ')));
            }
        }
    }
}
