// Stand-in for the Rhino host API (RhinoCommon): the application object and the command line.
// Typed input is one stream of words: a word that names a command runs it, and the command's
// prompts take the words after it, as Rhino's scripted input does. RhinoApp.RunScript feeds its
// script the same way. Rhino's own commands get their plainest working form in BuiltInCommands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Rhino.Commands;

namespace Rhino
{
    public static partial class RhinoApp
    {
        public static void WriteLine(string message) => Console.WriteLine(message);
        public static void WriteLine(string format, params object[] args) => Console.WriteLine(format, args);
        public static void Write(string message) => Console.Write(message);
        public static bool RunScript(string script, bool echo) => Runtime.ScriptEngine.RunScript(script, echo);
        public static bool RunScript(string script, string mruDisplayString, bool echo) => RunScript(script, echo);
        /// <summary>Lets pending window messages run, as Rhino's Wait does.</summary>
        public static void Wait() => System.Windows.Forms.Application.DoEvents();
        public static string ExeVersion => "7.0";
        public static System.Windows.Forms.IWin32Window MainWindow() => null;
    }
}

namespace Rhino.Runtime
{
    public static partial class ScriptEngine
    {
        private class Token
        {
            public string Text;
            public bool EndOfLine;
        }

        private static readonly Stack<Queue<Token>> scripts = new Stack<Queue<Token>>();
        private static readonly Queue<Token> typed = new Queue<Token>();
        private static bool lastWordEndedLine;

        /// <summary>Where typed input comes from: the host sets standard input.</summary>
        public static TextReader Input { get; set; } = TextReader.Null;

        internal static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line)
            {
                if (c == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) { words.Add(sb.ToString()); sb.Clear(); any = false; }
                    continue;
                }
                sb.Append(c); any = true;
            }
            if (any) words.Add(sb.ToString());
            return words;
        }

        private static Queue<Token> Tokens(string text)
        {
            var q = new Queue<Token>();
            foreach (var line in text.Replace("\r", "").Split('\n'))
            {
                var words = Split(line);
                for (int i = 0; i < words.Count; i++)
                    q.Enqueue(new Token { Text = words[i], EndOfLine = i == words.Count - 1 });
            }
            return q;
        }

        private static Queue<Token> Current()
        {
            foreach (var q in scripts)
                if (q.Count > 0) return q;
            while (typed.Count == 0)
            {
                var line = Input.ReadLine();
                if (line == null) return null;
                foreach (var t in Tokens(line)) typed.Enqueue(t);
            }
            return typed;
        }

        /// <summary>The next word of input for a prompt, or null when input has ended.</summary>
        public static string NextWord() => NextWord(out _);

        internal static string NextWord(out bool endOfLine)
        {
            var q = Current();
            endOfLine = true;
            if (q == null) return null;
            var t = q.Dequeue();
            endOfLine = t.EndOfLine;
            lastWordEndedLine = q == typed && t.EndOfLine;
            return t.Text;
        }

        /// <summary>The rest of the current line (or script), up to and including a word Enter.</summary>
        internal static List<string> RestOfLine()
        {
            var words = new List<string>();
            if (lastWordEndedLine && !scripts.Any(s => s.Count > 0)) return words;
            var q = Current();
            if (q == null) return words;
            while (q.Count > 0)
            {
                var t = q.Dequeue();
                if (IsEnter(t.Text)) break;
                words.Add(t.Text);
                if (t.EndOfLine && q == typed) break;
            }
            return words;
        }

        internal static string Clean(string word) => word.TrimStart('-', '_', '!', '\'').TrimStart('-', '_');
        public static bool IsEnter(string word) => word != null && string.Equals(Clean(word), "Enter", StringComparison.OrdinalIgnoreCase);
        public static bool IsCancel(string word) => word == null || string.Equals(Clean(word), "Cancel", StringComparison.OrdinalIgnoreCase)
            || string.Equals(Clean(word), "Escape", StringComparison.OrdinalIgnoreCase);

        private static int commandDepth;
        /// <summary>Whether a command (plug-in or Rhino's own) is running.</summary>
        internal static bool InCommand => commandDepth > 0;

        /// <summary>
        /// Runs one command by name: a plug-in command or one of Rhino's own. An error in either is
        /// reported and the command fails; the program goes on.
        /// </summary>
        public static Result RunCommand(string name)
        {
            var doc = RhinoDoc.ActiveDoc ?? RhinoDoc.New();
            var clean = Clean(name);
            var cmd = Command.Find(clean);
            var mode = scripts.Any(q => q.Count > 0) ? RunMode.Scripted : RunMode.Interactive;
            if (cmd != null) commandDepth++;
            try
            {
                if (cmd != null)
                {
                    var result = cmd.Run(doc, mode);
                    Console.WriteLine("Command " + cmd.EnglishName + ": " + result);
                    return result;
                }
                if (BuiltInCommands.TryRun(clean, doc, out var builtIn)) return builtIn;
                if (!IsEnter(name)) Console.WriteLine("Unknown command: " + name);
                return Result.UnknownCommand;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Command " + (cmd?.EnglishName ?? clean) + " failed: " + ex);
                return Result.Failure;
            }
            finally { if (cmd != null && --commandDepth == 0) DocObjects.RhinoObject.DropUncommittedEdits(); }
        }

        /// <summary>
        /// Runs the commands of a script; prompts of those commands read the script's words first.
        /// False when a command of the script is cancelled or fails, as in Rhino.
        /// </summary>
        public static bool RunScript(string script, bool echo)
        {
            var q = Tokens(script);
            bool ok = true;
            scripts.Push(q);
            try
            {
                while (q.Count > 0)
                {
                    var word = q.Dequeue().Text;
                    lastWordEndedLine = false;
                    if (echo) Console.WriteLine("Command: " + word);
                    var result = RunCommand(word);
                    if (result == Result.Cancel || result == Result.Failure) ok = false;
                }
            }
            finally { scripts.Pop(); }
            return ok;
        }

        /// <summary>Runs typed commands until input ends.</summary>
        public static void RunTyped()
        {
            string word;
            while ((word = NextWord()) != null)
                RunCommand(word);
        }
    }
}
