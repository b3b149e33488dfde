/*
 * Reads command-line arguments, asks a remote password web service for a password and prints it.
 * Main parses argv against a usage string built from the enum names, turns option values into enum
 * members case-insensitively, and passes them to PasswordGenerator. The four-argument
 * GeneratePassword checks the length, encodes the options as a query on ServiceUri, downloads the
 * response and decodes it as ASCII. DocoptArguments is a separate wrapper that parses argv against
 * its own fixed sample usage text and exposes the results as typed properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Parsing;

namespace RandomPasswords
{
    /// <summary>
    /// Each shorter overload fills in one default and delegates, so every call ends in the
    /// four-argument form, the only one that touches the network.
    /// </summary>
    public class PasswordGenerator
    {
        public PasswordGenerator()
        {
            // The address is read once, at construction, and falls back to the literal when the
            // variable is unset; assigning ServiceUri later overrides it.
            ServiceUri = new Uri(Environment.GetEnvironmentVariable("PASSWORDS_SERVICE_URI") ?? "https://passwords.example/");
        }
        public string GeneratePassword(int length)
        {
            return GeneratePassword(length, PasswordCharset.MixedCaseAlphaNumeric);
        }
        public string GeneratePassword(int length, PasswordCharset charset)
        {
            return GeneratePassword(length, charset, PasswordType.Random);
        }
        public string GeneratePassword(int length, PasswordCharset charset, PasswordType type)
        {
            return GeneratePassword(length, charset, type, PasswordSeparator.Hyphen);
        }
        public string GeneratePassword(int length, PasswordCharset charset, PasswordType type, PasswordSeparator separator)
        {
            using (var client = new WebClient())
            {
                // Parsing an empty string gives a writable collection whose ToString emits
                // URL-encoded key=value pairs joined by ampersands.
                var query = HttpUtility.ParseQueryString(string.Empty);
                // Both bounds are inclusive and are checked before any request is made: 8 and 64
                // pass, 7 and 65 throw.
                if (length < 8 || length > 64)
                    throw new ArgumentOutOfRangeException("length", length, string.Format("Length must be between {0} and {1}.", 8, 64));
                query.Add("length", length.ToString());
                // The member name is the wire value: charset is sent upper-case (MixedCaseAlpha
                // becomes MIXEDCASEALPHA), while type and separator are sent lower-case
                // (Pronounceable becomes pronounceable).
                query.Add("charset", Enum.GetName(typeof(PasswordCharset), charset).ToUpper());
                query.Add("type", Enum.GetName(typeof(PasswordType), type).ToLower());
                // The separator is sent only for pronounceable passwords; for Random it is
                // ignored.
                if (type == PasswordType.Pronounceable)
                    query.Add("separator", Enum.GetName(typeof(PasswordSeparator), separator).ToLower());
                var builder = new UriBuilder(ServiceUri);
                // Setting Query replaces any query string already present in ServiceUri.
                builder.Query = query.ToString();
                var data = client.DownloadData(builder.Uri);
                // ASCII decoding turns any byte above 127 in the response into a question mark.
                return Encoding.ASCII.GetString(data);
            }
        }
        public Uri ServiceUri { get; set; }
        /// <summary>
        /// Renaming a member changes both the value sent to the service and the name accepted on
        /// the command line.
        /// </summary>
        public enum PasswordCharset
        {
            MixedCaseAlphaNumeric,
            UpperCaseAlphaNumeric,
            LowerCaseAlphaNumeric,
            MixedCaseAlpha,
            UpperCaseAlpha,
            LowerCaseAlpha,
            Numeric
        }
        public enum PasswordType
        {
            Random,
            Pronounceable
        }
        public enum PasswordSeparator
        {
            Hyphen,
            Period,
            Exclamation,
            Question
        }
    }
    class Program
    {
        static void Main(string[] argv)
        {
// LENGTH goes through int.Parse, so a non-number throws here. The type starts from the
// --pronounceable flag, but an explicit --type replaces it. --wordSeparator is rejected unless the
// final type is Pronounceable. For example, --charset=numeric matches Numeric because TryParse
// ignores case. Every failure, including a failed request, ends in the catch, which writes only
// the message to standard error.
try{var docopt=new DocoptParser();docopt.Quit+=HandleCliExit;var args=docopt.Apply(Usage(),argv,false,null,false,true);var length=int.Parse(args["LENGTH"].ToString());var chars=PasswordGenerator.PasswordCharset.MixedCaseAlphaNumeric;if(args["--charset"]!=null) if(!Enum.TryParse(args["--charset"].ToString(),true,out chars))
   throw new System.ArgumentException(String.Format("--charset options are {{{0}}}",GetNames(typeof(PasswordGenerator.PasswordCharset))));var type=args["--pronounceable"].True?PasswordGenerator.PasswordType.Pronounceable:PasswordGenerator.PasswordType.Random;if(args["--type"]!=null) if(!Enum.TryParse(args["--type"].ToString(),true,out type))
   throw new System.ArgumentException(String.Format("--type options are {{{0}}}",GetNames(typeof(PasswordGenerator.PasswordType))));var wordSeparator=PasswordGenerator.PasswordSeparator.Hyphen;if(args["--wordSeparator"]!=null)
{if(type!=PasswordGenerator.PasswordType.Pronounceable)
   throw new System.ArgumentException(String.Format("--wordSeparator is only valid on --type={0}",GetNames(typeof(PasswordGenerator.PasswordType))));if(!Enum.TryParse(args["--wordSeparator"].ToString(),true,out wordSeparator))
   throw new System.ArgumentException(String.Format("--wordSeparator options are {{{0}}}",GetNames(typeof(PasswordGenerator.PasswordSeparator))));}var pwdGen=new PasswordGenerator();Console.WriteLine(pwdGen.GeneratePassword(length,chars,type,wordSeparator));}
catch(Exception e){Console.Error.WriteLine(e.Message);}
        }
        /// <summary>
        /// Runs when the parser raises Quit; it prints the version block and then the usage text,
        /// and exits with code 0.
        /// </summary>
        static void HandleCliExit(object sender,ParseEventArgs e){
Console.WriteLine(AssemblyInfo());Console.WriteLine(Usage());Environment.Exit(0);
        }
        static string AssemblyInfo()
        {
          var asmCurrent=System.Reflection.Assembly.GetEntryAssembly();var ver=System.Diagnostics.FileVersionInfo.GetVersionInfo(asmCurrent.Location);var sb=new StringBuilder();sb.AppendFormat("{0} v{1}",ver.ProductName,ver.ProductVersion);sb.AppendLine();sb.AppendFormat("{0}",ver.LegalCopyright);return sb.ToString();
        }
        static string Usage()
        {
// Doubled braces emit literal braces around each name list, so the CHARSET line reads like
// {mixedcasealphanumeric|...|numeric}.
return string.Format("Usage:\r\n  {0} LENGTH [-s | --pronounceable [--wordSeparator=WORDSEPARATOR]] [--charset=CHARSET] [--type=TYPE]\r\n\r\nCHARSET: {{{1}}}\r\nTYPE: {{{2}}}\r\nWORDSEPARATOR: {{{3}}}\r\n",System.AppDomain.CurrentDomain.FriendlyName,GetNames(typeof(PasswordGenerator.PasswordCharset)),GetNames(typeof(PasswordGenerator.PasswordType)),GetNames(typeof(PasswordGenerator.PasswordSeparator)));
        }
        static string GetNames(Type @enum)
        {
// For PasswordType this yields random|pronounceable.
return string.Join("|",Enum.GetNames(@enum)).ToLower();
        }
    }
    public class DocoptArguments
    {
        /// <summary>
        /// The parser reads this text, so the keys used by the properties below must match its
        /// tokens exactly.
        /// </summary>
        public const string UsageText=@"Example usage for T4 Docopt.NET

Usage:
  prog command ARG <myarg> [OPTIONALARG] [-o -s=<arg> --long=ARG --switch]
  prog files FILE...

Options:
 -o           Short switch.
 -s=<arg>     Short option with arg.
 --long=ARG   Long option with arg.
 --swith      Long switch.

Explanation:
 This is an example usage file that needs to be customized.
 Every time you change this file, run the Custom Tool command
 on T4DocoptNet.tt to re-generate the MainArgs class
 (defined in T4DocoptNet.cs).
 You can then use the MainArgs classed as follows:

    class Program
    {

       static void DoStuff(string arg, bool flagO, string longValue)
       {
         // ...
       }

        static void Main(string[] argv)
        {
            // Automatically exit(1) if invalid arguments
            var args = new MainArgs(argv, exit: true);
            if (args.CmdCommand)
            {
                Console.WriteLine(""First command"");
                DoStuff(args.ArgArg, args.OptO, args.OptLong);
            }
        }
    }

";
        private readonly IDictionary<string, ParsedValue> _arguments;
        /// <summary>
        /// Parsing happens once, here; the remaining parameters are passed unchanged to Apply.
        /// </summary>
        public DocoptArguments(ICollection<string> argv, bool exit = true, object help = null, bool optionsFirst = false, bool stdoutOnHelp = false)
        {
_arguments=new DocoptParser().Apply(UsageText, argv, exit, help, optionsFirst,stdoutOnHelp);
        }
    public                                               IDictionary <string,ParsedValue> ParsedValues                            {get{return _arguments;}}
    /// <summary>
    /// Commands and switches read the True flag, single arguments and options use ToString, and the
    /// repeated FILE argument returns its collection.
    /// </summary>
    public                                               System.Boolean            CmdCommand                                    {get{return _arguments["command"].True;}}
public string ArgOptionalArg {get{return _arguments["OPTIONALARG"].ToString();}}
public string ArgArg {get{return _arguments["ARG"].ToString();}}
public string OptLong {get{return _arguments["--long"].ToString();}}
public System.Boolean OptSwitch {get{return _arguments["--switch"].True;}}
public string OptS {get{return _arguments["-s"].ToString();}}
public string ArgMyArg {get{return _arguments["<myarg>"].ToString();}}
public System.Boolean OptO {get{return _arguments["-o"].True;}}
public System.Boolean CmdFiles {get{return _arguments["files"].True;}}
        public System.Collections.ArrayList ArgFiles     {get{return _arguments["FILE"].Collection;}}
    }
}
