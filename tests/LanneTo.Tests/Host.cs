using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Runtime;
using SqlServerReplacement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanneTo.Tests
{
    /// <summary>Starts the plug-in once through the host program, as the start command does.</summary>
    public static class Host
    {
        private static bool loaded;

        /// <summary>
        /// A new active document holding the model text, with the plug-in loaded for company 1 and
        /// the three databases made anew from the schema.
        /// </summary>
        public static RhinoDoc Open(string model = "")
        {
            FreshDatabases();
            Ui.StopWaiting();
            Properties.Settings.Default.Reset();
            csDbConfig.CompanyID = 1;
            if (!loaded)
            {
                RhinoDoc.New();
                RhinoHost.Program.LoadPlugIn(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LanneTo.dll"));
                loaded = true;
            }
            var path = Path.GetTempFileName();
            File.WriteAllText(path, model);
            ScriptEngine.RunScript("_-Open \"" + path + "\" _Enter", false);
            File.Delete(path);
            return RhinoDoc.ActiveDoc;
        }

        public static void FreshDatabases()
        {
            var schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "db");
            SqliteDatabases.Create("lanneto-test-data/drafting.sqlite", Path.Combine(schema, "draftingEntities.sql"));
            SqliteDatabases.Create("lanneto-test-data/steeler.sqlite", Path.Combine(schema, "steelerEntities.sql"));
            SqliteDatabases.Create("lanneto-test-data/general.sqlite", Path.Combine(schema, "generalEntities.sql"));
        }
    }

    /// <summary>Acts on a modal form once it shows, as a user would, from a timer of its message loop.</summary>
    public static class Ui
    {
        public static void WhenShown<T>(Action<T> act) where T : Form => WhenShown(f => f is T, f => act((T)f));

        /// <summary>Closes the next message box, keeping its caption in the list given.</summary>
        public static void CloseMessageBox(System.Collections.Generic.List<string> captions = null) =>
            WhenShown(f => f.GetType().Assembly == typeof(Form).Assembly, f => { captions?.Add(f.Text); f.Close(); });

        /// <summary>The text of a message box (Mono keeps it in a field of its message box form).</summary>
        public static string MessageText(Form box) =>
            box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(box) as string ?? box.Text;

        private static readonly System.Collections.Generic.List<Timer> waiting = new System.Collections.Generic.List<Timer>();

        /// <summary>Drops the waits a previous test left, so they can't act on this test's forms.</summary>
        public static void StopWaiting()
        {
            foreach (var t in waiting) { t.Stop(); t.Dispose(); }
            waiting.Clear();
        }

        public static void WhenShown(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new Timer { Interval = 50 };
            waiting.Add(timer);
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                waiting.Remove(timer);
                act(form);
            };
            timer.Start();
        }

        public static TControl Find<TControl>(Control form, string name) where TControl : Control =>
            (TControl)form.Controls.Find(name, true).Single();

        public static void Type(Control form, string name, string text) => Find<Control>(form, name).Text = text;

        public static void Click(Control form, string name) => Find<Button>(form, name).PerformClick();
    }

    /// <summary>Data that several jobs' tests put in the databases.</summary>
    public static class TestData
    {
        /// <summary>A stand-in object as the Serialized table stores it (BinaryFormatter).</summary>
        public static byte[] Serialize(object o)
        {
            using (var ms = new MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, o);
                return ms.ToArray();
            }
        }

        /// <summary>The Valvivel standard the scale diagram draws with, at scale 1/25.</summary>
        public static void AddStandards()
        {
            using (var db = new draftingEntities())
            {
                void add(string type, string name, object o) => db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = type, Name = name, Data = Serialize(o) });
                foreach (var linetype in new[] { "Continuous", "Center 1/25", "Hidden 1/25", "Center 1/50" })
                    add("LineType", linetype, new Rhino.DocObjects.Linetype());
                foreach (var layer in new[] { "NTL_REFERENCE", "NTL_CENTER", "NTL_TEXTS", "NTL_FRAMES" })
                    add("Layer", layer, new Rhino.DocObjects.Layer { Name = layer });
                add("DimensionStyle", "", new Rhino.DocObjects.DimensionStyle { Name = "NTL-DIM-1/25", TextHeight = 2.5, DimensionScale = 25 });
                add("DimensionStyle", "", new Rhino.DocObjects.DimensionStyle { Name = "NTL-DIM-1/50", TextHeight = 2.5, DimensionScale = 50 });
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Company 1's selected project Hull 7 with the given drawing systems and, when blocks are
        /// given, its steeler project with those blocks; returns its ID.
        /// </summary>
        public static int AddProject((string name, string code)[] systems, params string[] blocks)
        {
            int projectId;
            using (var db = new draftingEntities())
            {
                db.DraftingCompany.Add(new DraftingCompany { ID = 1, Name = "Yard Co" });
                foreach (var (name, code) in systems)
                    db.DrawingSystem.Add(new DrawingSystem { Name = name, Code = code, AddedBy = 1 });
                var p = db.DraftingProject.Add(new DraftingProject { Name = "Hull_7", UiName = "Hull 7", AddedBy = 1, Length = 1, Beam = 1, Draught = 1, Mastori = 1, zMin = 0 });
                db.SaveChanges();
                projectId = p.ID;
            }
            if (blocks.Length > 0)
                using (var db = new steelerEntities())
                {
                    var c = db.SteelerCompany.Add(new SteelerCompany { Name = "Yard Co" });
                    db.SaveChanges();
                    var p = db.ProjectList.Add(new ProjectList { ProjectName = "Hull_7", CompanyID = c.ID });
                    db.SaveChanges();
                    foreach (var block in blocks)
                        db.nsBlock.Add(new nsBlock { Name = block, ProjectID = p.ID });
                    db.SaveChanges();
                }
            var s = Properties.Settings.Default;
            s.projectDbID = projectId;
            s.projectUiName = "Hull 7";
            s.projectName = "Hull_7";
            return projectId;
        }
    }
}
