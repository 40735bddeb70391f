// Stand-in for the Rhino host API (RhinoCommon): commands, the application object and the
// plug-in base class. Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Commands
{
    public enum Result { Success = 0, Cancel = 1, Nothing = 2, Failure = 3, UnknownCommand = 4, CancelModelessDialog = 5, ExitRhino = 0x0FFFFFFF }
    public enum RunMode { Interactive = 0, Scripted = 1 }

    [Flags]
    public enum Style { None = 0, Hidden = 1, ScriptRunner = 2, Transparent = 4, DoNotRepeat = 8, NotUndoable = 16 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class CommandStyleAttribute : Attribute
    {
        public CommandStyleAttribute(Style styles) { Styles = styles; }
        public Style Styles { get; }
    }

    /// <summary>A command; every instance made is registered under its EnglishName, as Rhino does when it loads a plug-in.</summary>
    public abstract partial class Command
    {
        private static readonly List<Command> registered = new List<Command>();
        protected Command() { registered.Add(this); }
        public abstract string EnglishName { get; }
        public virtual string LocalName => EnglishName;
        public Guid Id { get; } = Guid.NewGuid();
        protected abstract Result RunCommand(RhinoDoc doc, RunMode mode);
        internal Result Run(RhinoDoc doc, RunMode mode) => RunCommand(doc, mode);
        public static IEnumerable<Command> GetCommands() => registered.ToList();
        public static Command Find(string englishName) =>
            registered.LastOrDefault(c => string.Equals(c.EnglishName, englishName, StringComparison.OrdinalIgnoreCase));
        public static bool IsCommand(string name) => Find(name) != null;
    }
}

namespace Rhino.PlugIns
{
    public enum LoadReturnCode { Success = 1, ErrorShowDialog = 0, ErrorNoDialog = -1 }
    public enum PlugInLoadTime { Disabled = 0, AtStartup = 1, WhenNeeded = 2 }

    public abstract partial class PlugIn
    {
        protected PlugIn() { }
        public virtual PlugInLoadTime LoadTime => PlugInLoadTime.WhenNeeded;
        protected virtual LoadReturnCode OnLoad(ref string errorMessage) => LoadReturnCode.Success;
        /// <summary>Runs OnLoad, as Rhino does once after creating the plug-in.</summary>
        public LoadReturnCode Load(ref string errorMessage) => OnLoad(ref errorMessage);
        public string Name => GetType().Assembly.GetName().Name;
        public string Version => GetType().Assembly.GetName().Version.ToString();
    }
}
