/*
 * Turns a usage text and an argv list into a dictionary of values keyed by option, argument and
 * command names. Apply reads the options section and each usage line into a tree of matchers by
 * recursive descent over padded tokens through ParseChoice, ParseSequence and ParseAtom, while
 * NewOption records in _takesArgument which options need a value. The argv loop reads that map, so
 * the usage must be parsed first; the resulting items are matched against a Choice of all usage
 * lines, and the result is the pattern's defaults overwritten by the captures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Parsing
{
    // Argv that does not fit throws ArgumentException; a usage text that can't be read, FormatException.
    public class DocoptParser
    {
        /// <summary>
        /// Option name to whether it takes a value; filled from the options section and the usage,
        /// then consulted for every dashed argv token.
        /// </summary>
        private Dictionary<string, bool> _takesArgument;

        /// <summary>
        /// Raised instead of throwing when exit is set and argv does not fit or asks for help or
        /// version; Apply then returns null.
        /// </summary>
        public event EventHandler<ParseEventArgs> Quit;

        public IDictionary<string, ParsedValue> Apply(string doc, ICollection<string> argv, bool help = true, object version = null, bool optionsFirst = false, bool exit = false)
        {
            var usage = Section(doc, "usage:") ?? throw new FormatException("No usage section.");
            // Rebuilt on each call so options learned from an earlier usage text do not carry
            // over.
            _takesArgument = new Dictionary<string, bool>();
            // Only lines whose trimmed text starts with a dash count, and their first
            // space-separated word is the spec, so a line starting --long=X records --long as
            // taking a value.
            foreach (var line in (Section(doc, "options:") ?? "").Split('\n').Where(l => l.Trim().StartsWith("-")))
            {
                NewOption(line.Trim().Split(' ')[0]);
            }

            var lines = new List<Matcher>();
            // Substring(6) drops the six characters of the heading itself.
            foreach (var line in usage.Substring(6).Split('\n').Where(l => l.Trim() != ""))
            {
                // Brackets, bars and ellipses are padded with spaces so they split as their own
                // tokens, and the first word, the program name, is skipped: prog [-s=<s> --long=L]
                // A B... gives [, -s=<s>, --long=L, ], A, B and ....
                var tokens = new Queue<string>(Regex.Replace(line, @"([()\[\]|]|\.\.\.)", " $1 ").Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Skip(1));
                lines.Add(new StrictSequence(ParseChoice(tokens)));
                // A token left here is a closing bracket that had no opener.
                if (tokens.Count > 0)
                {
                    throw new FormatException("Unmatched " + tokens.Peek());
                }
            }

            var pattern = new Choice(lines.ToArray());
            var named = Nodes(pattern).Select(m => m.Name).ToList();
            // Both lists are materialised first because shortcut.Matchers changes inside the loop
            // while Nodes enumerates lazily; every shortcut gets each option of the options
            // section that the usage does not name.
            foreach (var shortcut in Nodes(pattern).OfType<EmptySequence>().ToList())
            {
                foreach (var name in _takesArgument.Keys.Except(named).ToList())
                {
                    // A bare name has no '=', so NewOption keeps whatever takes-argument flag is
                    // already stored for it.
                    shortcut.Matchers.Add(NewOption(name));
                }
            }

            try
            {
                var items = new List<Matcher>();
                var args = argv.ToList();
                var positional = false;
                for (int i = 0; i < args.Count; i++)
                {
                    var arg = args[i];
                    // After --, every token is positional, dashes included.
                    if (!positional && arg == "--")
                    {
                        positional = true;
                    }
                    else if (positional || !arg.StartsWith("-") || arg == "-")
                    {
                        // A lone - also counts as positional; the raw text is kept as the item's
                        // value.
                        items.Add(new DisplayLabel(null, new ParsedValue(arg)));
                        // With optionsFirst the first positional ends option parsing, so a -s b
                        // makes both -s and b positional.
                        positional |= optionsFirst;
                    }
                    else if ((help && (arg == "-h" || arg == "--help")) || (version != null && arg == "--version"))
                    {
                        // Checked before the option table, so help and version work even when the
                        // usage never lists them; the message is the whole doc or the version
                        // text.
                        throw new ArgumentException(arg == "--version" ? version.ToString() : doc);
                    }
                    else
                    {
                        // --name=value, --name value, -s value, -svalue and flags.
                        var isLong = arg.StartsWith("--");
                        // A long name ends at '=', a short one is its first two characters:
                        // --long=y gives --long and y, -stext gives -s and text, and --long alone
                        // gives no value.
                        var name = isLong ? arg.Split('=')[0] : arg.Substring(0, 2);
                        var value = arg.Length > name.Length ? arg.Substring(name.Length + (isLong ? 1 : 0)) : null;
                        // Unknown names and a value glued onto a flag, such as -ofoo, fail with
                        // the usage text as message.
                        if (!_takesArgument.TryGetValue(name, out var takes) || (!takes && value != null))
                        {
                            throw new ArgumentException(usage);
                        }

                        if (takes && value == null)
                        {
                            // The next argv item is consumed as the value even if it starts with a
                            // dash; at the end of argv this fails.
                            value = ++i < args.Count ? args[i] : throw new ArgumentException(usage);
                        }

                        items.Add(new Option(name, new ParsedValue(takes ? value : true)));
                    }
                }

                var result = pattern.Match(items);
                // A partial match fails too: every item must be consumed.
                if (!result.Success || result.Remaining.Count > 0)
                {
                    throw new ArgumentException(usage);
                }

                var values = new Dictionary<string, ParsedValue>();
                // Named pattern nodes come first with their defaults, such as false for commands
                // and flags and null for options taking a value, then captures overwrite them by
                // name, so names absent from argv still appear.
                foreach (var element in Nodes(pattern).OfType<NamedElement>().Concat(result.Captured))
                {
                    values[element.Name] = element.Value;
                }

                return values;
            }
            catch (ArgumentException e) when (exit)
            {
                // Only ArgumentException takes this path; a FormatException from the usage text
                // still propagates.
                Quit?.Invoke(this, new ParseEventArgs(e.Message));
                return null;
            }
        }

        private Matcher[] ParseChoice(Queue<string> tokens)
        {
            // Sequences separated by | become alternatives; a lone sequence is returned as bare
            // atoms so they merge into the enclosing sequence.
            var alternatives = new List<Matcher[]> { ParseSequence(tokens) };
            while (tokens.Count > 0 && tokens.Peek() == "|")
            {
                tokens.Dequeue();
                alternatives.Add(ParseSequence(tokens));
            }

            return alternatives.Count == 1
                ? alternatives[0]
                : new Matcher[] { new Choice(alternatives.Select(a => new StrictSequence(a)).ToArray()) };
        }

        private Matcher[] ParseSequence(Queue<string> tokens)
        {
            var sequence = new List<Matcher>();
            while (tokens.Count > 0 && !"|)]".Contains(tokens.Peek()))
            {
                var atom = ParseAtom(tokens);
                if (tokens.Count > 0 && tokens.Peek() == "...")
                {
                    tokens.Dequeue();
                    // Empty lists mark these arguments as gathering, which NamedElement.Match
                    // reads to collect every value under one name.
                    foreach (var argument in Nodes(atom).OfType<DisplayLabel>())
                    {
                        argument.Value = new ParsedValue(new ArrayList());
                    }

                    atom = new Repetition(atom);
                }

                sequence.Add(atom);
            }

            return sequence.ToArray();
        }

        private Matcher ParseAtom(Queue<string> tokens)
        {
            var token = tokens.Dequeue();
            if (token == "(" || token == "[")
            {
                var inner = ParseChoice(tokens);
                // The closer must match the opener's kind, ) for ( and ] for [; a missing or wrong
                // one fails with Unmatched and the opener.
                if (tokens.Count == 0 || tokens.Dequeue() != (token == "(" ? ")" : "]"))
                {
                    throw new FormatException("Unmatched " + token);
                }

                return token == "(" ? new StrictSequence(inner) : new PermissiveSequence(inner);
            }

            if (token.StartsWith("-"))
            {
                return NewOption(token);
            }

            if (token == "options")
            {
                return new EmptySequence();
            }

            // <name> or an all-uppercase word with a letter, such as FILE or A, is an argument;
            // any other word, like files, is a command defaulting to false.
            return token.StartsWith("<") || (token.Any(char.IsLetter) && token == token.ToUpperInvariant())
                ? new DisplayLabel(token)
                : new Command(token, new ParsedValue(false));
        }

        // Learns from -s, --long or --long=ARG whether the option takes an argument.
        private Option NewOption(string token)
        {
            // -s=<s> stores -s as taking a value, and a later bare -s keeps that mark because the
            // stored flag is or-ed in; the default is then null rather than false.
            var name = token.Split('=')[0];
            _takesArgument[name] = token.Contains('=') || _takesArgument.GetValueOrDefault(name);
            return new Option(name, _takesArgument[name] ? null : new ParsedValue(false));
        }

        private static IEnumerable<Matcher> Nodes(Matcher matcher)
        {
            // Pre-order and lazy: a rule, then its children recursively; any other matcher yields
            // only itself.
            return (matcher as Rule)?.Matchers.SelectMany(Nodes).Prepend(matcher) ?? new[] { matcher };
        }

        private static string Section(string doc, string name)
        {
            // Singleline lets the lazy .*? span lines, and it stops before a newline followed by a
            // blank line or at the end, so for a heading, one usage line, a blank line and More.,
            // only the heading and that line are kept.
            var match = Regex.Match(doc, name + @".*?(?=\n\s*\n|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return match.Success ? match.Value.Trim() : null;
        }
    }
}
