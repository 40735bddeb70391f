// Stand-in for the Rhino host program. Loads a plug-in assembly, creates its PlugIn subclass
// (its OnLoad runs) and one instance of each public Command subclass, as Rhino does, opens the
// model file if one is given, then runs the commands typed on standard input. Before that it
// creates the plug-in's SQLite databases that are missing (SQL Server replacement).
// Usage: Rhino.exe <plug-in .dll> [model file]
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Rhino;
using Rhino.Commands;
using Rhino.PlugIns;
using Rhino.Runtime;
using SqlServerReplacement;

namespace RhinoHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Rhino.exe <plug-in .dll> [model file]");
                return 2;
            }
            // As in Rhino, an exception in a window's event handler is reported and the window stays.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += (sender, e) => Console.WriteLine("Error: " + e.Exception);
            RhinoDoc.New();
            SqliteDatabases.CreateMissing(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(args[0])), "db"));
            LoadPlugIn(args[0]);
            if (args.Length > 1)
                ScriptEngine.RunScript("_-Open \"" + Path.GetFullPath(args[1]) + "\" _Enter", false);
            ScriptEngine.Input = new PumpingReader(Console.In);
            ScriptEngine.RunTyped();
            // As Rhino stays open, windows left open (modeless forms) keep working until closed.
            while (Application.OpenForms.Count > 0)
                PumpingReader.Pump();
            return 0;
        }

        /// <summary>
        /// Reads typed lines on a thread of its own, so that windows (modeless forms) keep
        /// working while the host waits for the next line, as in Rhino's message loop.
        /// </summary>
        private class PumpingReader : TextReader
        {
            private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

            public PumpingReader(TextReader input)
            {
                new Thread(() =>
                {
                    string line;
                    while ((line = input.ReadLine()) != null) lines.Add(line);
                    lines.CompleteAdding();
                }) { IsBackground = true }.Start();
            }

            public static void Pump()
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            public override string ReadLine()
            {
                string line;
                while (!lines.TryTake(out line))
                {
                    if (lines.IsCompleted) return null;
                    Pump();
                }
                return line;
            }
        }

        /// <summary>Creates the plug-in and its commands; returns the plug-in.</summary>
        public static PlugIn LoadPlugIn(string path)
        {
            // As Rhino does, a plug-in's dependencies resolve from the plug-in's own folder, whatever
            // version is asked for.
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                var file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            var assembly = Assembly.LoadFrom(Path.GetFullPath(path));
            var types = assembly.GetTypes();
            var plugInType = types.FirstOrDefault(t => typeof(PlugIn).IsAssignableFrom(t) && !t.IsAbstract);
            if (plugInType == null) throw new InvalidOperationException("No PlugIn subclass in " + path);
            var plugIn = (PlugIn)Activator.CreateInstance(plugInType);
            var commands = types.Where(t => t.IsPublic && typeof(Command).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                                .Select(t => (Command)Activator.CreateInstance(t)).ToList();
            foreach (var t in types.Where(t => typeof(ApplicationSettingsBase).IsAssignableFrom(t)))
                KeepSettingsOnSave(t.GetProperty("Default", BindingFlags.Static | BindingFlags.Public)?.GetValue(null) as ApplicationSettingsBase);
            string message = "";
            var loaded = plugIn.Load(ref message);
            if (!string.IsNullOrEmpty(message)) RhinoApp.WriteLine(message);
            RhinoApp.WriteLine("Loaded " + plugIn.Name + " (" + loaded + "), commands: " + string.Join(", ", commands.Select(c => c.EnglishName).OrderBy(n => n)));
            return plugIn;
        }

        /// <summary>
        /// The host config's appSettings "class.setting" give the defaults of the plug-in's user
        /// settings that the user hasn't changed. (Mono's provider never saves the user's value of a
        /// setting that the config lists under userSettings, as .NET would have it.)
        /// </summary>
        private static void ApplyConfigDefaults(ApplicationSettingsBase settings)
        {
            var prefix = settings.GetType().FullName + ".";
            foreach (var key in ConfigurationManager.AppSettings.AllKeys.Where(k => k.StartsWith(prefix)))
            {
                var property = settings.Properties[key.Substring(prefix.Length)];
                if (property != null && Equals(Convert.ToString(settings[property.Name]), property.DefaultValue))
                    settings[property.Name] = Convert.ChangeType(ConfigurationManager.AppSettings[key], property.PropertyType);
            }
        }

        /// <summary>
        /// Mono's settings provider writes a setting on Save as empty text unless its value was
        /// set in this run; every setting is set to its own value just before saving.
        /// </summary>
        private static void KeepSettingsOnSave(ApplicationSettingsBase settings)
        {
            if (settings == null) return;
            ApplyConfigDefaults(settings);
            settings.SettingsSaving += (sender, e) =>
            {
                foreach (SettingsProperty property in settings.Properties)
                    settings[property.Name] = settings[property.Name];
            };
        }
    }
}
