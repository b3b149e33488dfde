/*
 * Runs the program's entry point in-process against a local password service and checks what it
 * prints on standard output and standard error.
 */
using System;
using System.IO;
using Xunit;

namespace RandomPasswords.Tests
{
    public class ProgramTests
    {
        private const string ServiceUri = "http://localhost:5081/";

        static ProgramTests()
        {
            // Runs once before the first test of the class, and the service address is put in
            // PASSWORDS_SERVICE_URI.
            PasswordService.Program.Start(ServiceUri);
            Environment.SetEnvironmentVariable("PASSWORDS_SERVICE_URI", ServiceUri);
        }

        private static (string Output, string Error) Run(string line)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            // Console output and error go to fresh writers on each run and are not restored
            // afterwards.
            Console.SetOut(output);
            Console.SetError(error);
            // The entry point receives the line split on spaces as its args.
            typeof(PasswordGenerator).Assembly.EntryPoint.Invoke(null, new object[] { line.Split(' ') });
            return (output.ToString().Trim(), error.ToString());
        }

        /// <summary>
        /// Twelve alphanumeric characters, twenty digits, and sixteen characters containing a
        /// period.
        /// </summary>
        [Theory]
        [InlineData("12", "^[A-Za-z0-9]{12}$")]
        [InlineData("20 --charset=numeric", "^[0-9]{20}$")]
        [InlineData("16 --pronounceable --wordSeparator=period", @"^(?=.*\.).{16}$")]
        public void PrintsAPassword(string line, string pattern)
        {
            Assert.Matches(pattern, Run(line).Output);
        }

        /// <summary>
        /// A wrong charset, a length below the range and a separator combined with a random type
        /// each write their message to standard error.
        /// </summary>
        [Fact]
        public void ReportsMistakesOnStandardError()
        {
            Assert.Contains("--charset options are", Run("12 --charset=bogus").Error);
            Assert.Contains("Length must be between 8 and 64.", Run("4").Error);
            Assert.Contains("--wordSeparator is only valid", Run("12 --pronounceable --wordSeparator=period --type=random").Error);
        }
    }
}
