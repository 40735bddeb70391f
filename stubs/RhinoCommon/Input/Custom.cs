// Stand-in for the Rhino host API (RhinoCommon): prompts that read the typed words of the
// command line (Runtime.ScriptEngine), one word an answer:
//   Enter -> Nothing; Cancel or end of input -> Cancel; Name or Name=Value -> an option;
//   x,y,z -> a point; a number -> a number; any other word -> a string, or for object prompts
//   the objects it picks: "all", an object id, an object name, or a layer name or full path.
// Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Runtime;

namespace Rhino.Input.Custom
{
    public partial class CommandLineOption
    {
        internal CommandLineOption(int index, string name) { Index = index; EnglishName = name; }
        public int Index { get; }
        public string EnglishName { get; }
        /// <summary>
        /// Always the English name in this stub, unlike Rhino, where LocalName is the option name
        /// in the user's language.
        /// </summary>
        public string LocalName => EnglishName;
        internal List<string> listValues;
        internal string value;
        public int CurrentListOptionIndex { get; internal set; } = -1;
        public string StringOptionValue => value;
    }

    public partial class OptionToggle
    {
        public OptionToggle(bool initialValue, string offValue, string onValue) { CurrentValue = initialValue; OffValue = offValue; OnValue = onValue; }
        public bool CurrentValue { get; set; }
        internal string OffValue, OnValue;
    }

    public partial class OptionDouble
    {
        public OptionDouble(double initialValue) { CurrentValue = initialValue; }
        public double CurrentValue { get; set; }
    }

    public partial class OptionInteger
    {
        public OptionInteger(int initialValue) { CurrentValue = initialValue; }
        public int CurrentValue { get; set; }
    }

    public abstract partial class GetBaseClass : IDisposable
    {
        private readonly List<CommandLineOption> options = new List<CommandLineOption>();
        private readonly Dictionary<int, object> optionValues = new Dictionary<int, object>();
        private CommandLineOption option;
        protected string prompt = "";
        protected string promptDefault;
        protected bool acceptNothing, acceptNumber, acceptString, acceptPoint;
        protected double number = RhinoMath.UnsetValue;
        protected string stringResult;
        protected Point3d point = Point3d.Unset;
        protected GetResult result = GetResult.NoResult;

        public void SetCommandPrompt(string prompt) { this.prompt = prompt; }
        public void SetCommandPromptDefault(string defaultValue) { promptDefault = defaultValue; }
        public void AcceptNothing(bool enable) { acceptNothing = enable; }
        /// <summary>
        /// The acceptZero argument is ignored, so a typed 0 is taken like any other number, unlike
        /// Rhino, where zero can be refused when acceptZero is false.
        /// </summary>
        public void AcceptNumber(bool enable, bool acceptZero) { acceptNumber = enable; }
        public void AcceptString(bool enable) { acceptString = enable; }
        public void AcceptPoint(bool enable) { acceptPoint = enable; }
        public void ClearCommandOptions() { options.Clear(); optionValues.Clear(); }

        private int Add(string name)
        {
            var o = new CommandLineOption(options.Count + 1, name);
            options.Add(o);
            return o.Index;
        }
        public int AddOption(string englishOption) => Add(englishOption);
        public int AddOption(string englishOption, string englishOptionValue) { int i = Add(englishOption); options[i - 1].value = englishOptionValue; return i; }
        /// <summary>
        /// The hidden flag is ignored, so the value still shows after the option name in the prompt
        /// that Ask prints, unlike Rhino, which leaves a hidden option value out of the prompt.
        /// </summary>
        public int AddOption(string englishOption, string englishOptionValue, bool hiddenOptionValue) => AddOption(englishOption, englishOptionValue);
        public int AddOptionList(string englishOptionName, IEnumerable<string> listValues, int listCurrentIndex)
        {
            int i = Add(englishOptionName);
            options[i - 1].listValues = listValues.ToList();
            options[i - 1].CurrentListOptionIndex = listCurrentIndex;
            return i;
        }
        public int AddOptionToggle(string englishName, ref OptionToggle toggleValue) { int i = Add(englishName); optionValues[i] = toggleValue; return i; }
        public int AddOptionDouble(string englishName, ref OptionDouble numberValue) { int i = Add(englishName); optionValues[i] = numberValue; return i; }
        public int AddOptionInteger(string englishName, ref OptionInteger intValue) { int i = Add(englishName); optionValues[i] = intValue; return i; }

        public CommandLineOption Option() => option;
        public int OptionIndex() => option == null ? -1 : option.Index;
        public double Number() => number;
        public string StringResult() => stringResult;
        public Point3d Point() => point;
        public GetResult Result() => result;
        public Commands.Result CommandResult()
        {
            switch (result)
            {
                case GetResult.Cancel: return Commands.Result.Cancel;
                case GetResult.Nothing: return Commands.Result.Nothing;
                default: return Commands.Result.Success;
            }
        }

        /// <summary>Prints the prompt and reads one word.</summary>
        protected string Ask()
        {
            var names = options.Select(o => o.EnglishName + (o.listValues != null ? "=" + (o.CurrentListOptionIndex >= 0 && o.CurrentListOptionIndex < o.listValues.Count ? o.listValues[o.CurrentListOptionIndex] : "") : o.value != null ? "=" + o.value : ""));
            var word = ScriptEngine.NextWord();
            RhinoApp.WriteLine(prompt + (options.Count > 0 ? " ( " + string.Join(" ", names) + " )" : "") + ": " + (word ?? "<end of input>"));
            return word;
        }

        /// <summary>Reads the answers that every prompt shares: cancel, Enter, an option.</summary>
        protected bool TryCommon(string word)
        {
            option = null;
            if (ScriptEngine.IsCancel(word)) { result = GetResult.Cancel; return true; }
            if (ScriptEngine.IsEnter(word))
            {
                if (promptDefault != null) { stringResult = promptDefault; result = GetResult.String; }
                else result = GetResult.Nothing;
                return true;
            }
            var w = word.TrimStart('_', '-');
            int eq = w.IndexOf('=');
            var name = eq > 0 ? w.Substring(0, eq) : w;
            var value = eq > 0 ? w.Substring(eq + 1) : null;
            var o = options.FirstOrDefault(x => string.Equals(x.EnglishName, name, StringComparison.OrdinalIgnoreCase));
            if (o == null) return false;
            option = o;
            if (o.listValues != null && value != null)
            {
                int li = o.listValues.FindIndex(v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));
                if (li < 0 && int.TryParse(value, out int n)) li = n;
                if (li >= 0) o.CurrentListOptionIndex = li;
            }
            else if (value != null) o.value = value;
            if (optionValues.TryGetValue(o.Index, out var ov))
            {
                switch (ov)
                {
                    case OptionToggle t: t.CurrentValue = value == null ? !t.CurrentValue : string.Equals(value, t.OnValue, StringComparison.OrdinalIgnoreCase); break;
                    case OptionDouble d when value != null: d.CurrentValue = double.Parse(value, CultureInfo.InvariantCulture); break;
                    case OptionInteger i when value != null: i.CurrentValue = int.Parse(value, CultureInfo.InvariantCulture); break;
                }
            }
            result = GetResult.Option;
            return true;
        }

        protected static bool TryNumber(string word, out double value) => double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        public void Dispose() { }
    }

    public partial class GetString : GetBaseClass
    {
        public void SetDefaultString(string defaultValue) { promptDefault = defaultValue; }
        public GetResult Get() => GetLiteralString();
        public GetResult GetLiteralString()
        {
            var word = Ask();
            if (TryCommon(word)) return result;
            stringResult = word;
            return result = GetResult.String;
        }
    }

    public partial class GetOption : GetBaseClass
    {
        public GetResult Get()
        {
            var word = Ask();
            if (TryCommon(word)) return result;
            if (acceptNumber && TryNumber(word, out number)) return result = GetResult.Number;
            stringResult = word;
            return result = GetResult.String;
        }
    }

    public partial class GetNumber : GetBaseClass
    {
        public void SetDefaultNumber(double defaultNumber) { number = defaultNumber; }
        /// <summary>
        /// Empty, so no lower limit is kept and Get returns any number typed, unlike Rhino, which
        /// refuses a number below the limit.
        /// </summary>
        public void SetLowerLimit(double lowerLimit, bool strictlyGreaterThan) { }
        /// <summary>
        /// Empty, so no upper limit is kept and Get returns any number typed, unlike Rhino, which
        /// refuses a number above the limit.
        /// </summary>
        public void SetUpperLimit(double upperLimit, bool strictlyLessThan) { }
        public GetResult Get()
        {
            var word = Ask();
            if (TryCommon(word)) return result;
            return result = TryNumber(word, out number) ? GetResult.Number : GetResult.Cancel;
        }
    }

    public partial class GetInteger : GetNumber
    {
        public void SetDefaultInteger(int defaultValue) => SetDefaultNumber(defaultValue);
        public int Number() => (int)Math.Round(base.Number());
    }

    public partial class GetPoint : GetBaseClass
    {
        private Line? constraint;
        /// <summary>Typed points are taken to their closest point on the line.</summary>
        public bool Constrain(Line line) { constraint = line; return true; }
        /// <summary>
        /// These two do nothing in this stub, while Rhino uses the base point and start point for
        /// the distance readout and the line drawn while picking.
        /// </summary>
        public void SetBasePoint(Point3d basePoint, bool showDistanceInStatusBar) { }
        public void DrawLineFromPoint(Point3d startPoint, bool showDistanceInStatusBar) { }
        /// <summary>
        /// Handlers added here are dropped and never called, unlike Rhino, which raises DynamicDraw
        /// as the cursor moves during the get.
        /// </summary>
        public event EventHandler<GetPointDrawEventArgs> DynamicDraw { add { } remove { } }
        public GetResult Get() => Get(false);
        public GetResult Get(bool onMouseUp)
        {
            var word = Ask();
            if (TryCommon(word)) return result;
            if (Point3d.TryParse(word, out point))
            {
                if (constraint.HasValue) point = constraint.Value.ClosestPoint(point, false);
                return result = GetResult.Point;
            }
            if (acceptNumber && TryNumber(word, out number)) return result = GetResult.Number;
            if (acceptString) { stringResult = word; return result = GetResult.String; }
            return result = GetResult.Cancel;
        }
    }

    public partial class GetPointDrawEventArgs : EventArgs
    {
        public Point3d CurrentPoint { get; internal set; }
        public Display.DisplayPipeline Display { get; internal set; }
    }

    public delegate bool GetObjectGeometryFilter(RhinoObject rhObject, GeometryBase geometry, ComponentIndex componentIndex);

    public partial class GetObject : GetBaseClass
    {
        private readonly List<ObjRef> picked = new List<ObjRef>();
        public ObjectType GeometryFilter { get; set; } = ObjectType.AnyObject;
        public bool SubObjectSelect { get; set; }
        public bool GroupSelect { get; set; }
        public bool DeselectAllBeforePostSelect { get; set; }
        /// <summary>
        /// Pre-selection settings are ignored, because GetMultiple clears its picks and reads typed
        /// words, so objects already selected are never taken, unlike Rhino, where enabled
        /// pre-selection can answer the prompt.
        /// </summary>
        public bool EnablePreSelect(bool enable, bool ignoreUnacceptablePreselectedObjects) => true;
        public void EnablePostSelect(bool enable) { }
        public void DisablePreSelect() { }
        public void EnableHighlight(bool enable) { }
        public void EnableSelPrevious(bool enable) { }
        public void EnableUnselectObjectsOnExit(bool enable) { }
        public void EnableClearObjectsOnEntry(bool enable) { }
        public GetObjectGeometryFilter CustomGeometryFilter { get; set; }
        public void SetCustomGeometryFilter(GetObjectGeometryFilter filter) => CustomGeometryFilter = filter;
        public int ObjectCount => picked.Count;
        public ObjRef Object(int index) => picked[index];
        public ObjRef[] Objects() => picked.ToArray();

        public GetResult Get() => GetMultiple(1, 1);

        /// <summary>Reads words until Enter (or one word when maximumNumber is 1); each word adds the objects it picks.</summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            picked.Clear();
            while (true)
            {
                var word = Ask();
                if (picked.Count > 0 && ScriptEngine.IsEnter(word)) break;
                if (TryCommon(word)) return result;
                var doc = RhinoDoc.ActiveDoc;
                var found = Pick(doc, word).Where(o => (GeometryFilter & o.ObjectType) != 0
                    && (CustomGeometryFilter == null || CustomGeometryFilter(o, o.Geometry, ComponentIndex.Unset))).ToList();
                if (found.Count == 0) { RhinoApp.WriteLine("No object picked by " + word); continue; }
                foreach (var o in found)
                    if (!picked.Any(p => p.ObjectId == o.Id)) picked.Add(new ObjRef(o));
                if (maximumNumber == 1 || (maximumNumber > 0 && picked.Count >= maximumNumber)) break;
            }
            if (maximumNumber == 1 && picked.Count > 1) picked.RemoveRange(1, picked.Count - 1);
            foreach (var p in picked) RhinoDoc.ActiveDoc.Objects.Select(p.ObjectId, true);
            return result = GetResult.Object;
        }

        /// <summary>The objects a typed word picks: all, an id, an object name, a layer name or full path.</summary>
        internal static IEnumerable<RhinoObject> Pick(RhinoDoc doc, string word)
        {
            var candidates = doc.Objects.FindByFilter(new ObjectEnumeratorSettings { LockedObjects = false });
            if (string.Equals(word, "all", StringComparison.OrdinalIgnoreCase)) return candidates;
            if (Guid.TryParse(word, out var id)) return candidates.Where(o => o.Id == id);
            var byName = candidates.Where(o => string.Equals(o.committedAttributes.Name, word, StringComparison.OrdinalIgnoreCase)).ToList();
            if (byName.Count > 0) return byName;
            return candidates.Where(o => string.Equals(doc.Layers[o.committedAttributes.LayerIndex].FullPath, word, StringComparison.OrdinalIgnoreCase)
                || string.Equals(doc.Layers[o.committedAttributes.LayerIndex].Name, word, StringComparison.OrdinalIgnoreCase));
        }
    }
}

namespace Rhino.Input
{
    public static partial class RhinoGet
    {
        public static Commands.Result GetPoint(string prompt, bool acceptNothing, out Point3d point)
        {
            var gp = new Custom.GetPoint();
            gp.SetCommandPrompt(prompt);
            gp.AcceptNothing(acceptNothing);
            var r = gp.Get();
            point = r == GetResult.Point ? gp.Point() : Point3d.Unset;
            return r == GetResult.Point ? Commands.Result.Success : r == GetResult.Nothing ? Commands.Result.Nothing : Commands.Result.Cancel;
        }

        public static Commands.Result GetLine(out Line line)
        {
            line = Line.Unset;
            var r = GetPoint("Start of line", false, out var from);
            if (r != Commands.Result.Success) return r;
            r = GetPoint("End of line", false, out var to);
            if (r != Commands.Result.Success) return r;
            line = new Line(from, to);
            return Commands.Result.Success;
        }

        public static Commands.Result GetNumber(string prompt, bool acceptNothing, ref double outputNumber)
        {
            var gn = new Custom.GetNumber();
            gn.SetCommandPrompt(prompt);
            gn.AcceptNothing(acceptNothing);
            var r = gn.Get();
            if (r == GetResult.Number) { outputNumber = gn.Number(); return Commands.Result.Success; }
            return r == GetResult.Nothing ? Commands.Result.Nothing : Commands.Result.Cancel;
        }

        public static Commands.Result GetInteger(string prompt, bool acceptNothing, ref int outputNumber)
        {
            double d = outputNumber;
            var r = GetNumber(prompt, acceptNothing, ref d);
            if (r == Commands.Result.Success) outputNumber = (int)Math.Round(d);
            return r;
        }

        public static Commands.Result GetString(string prompt, bool acceptNothing, ref string outputString)
        {
            var gs = new Custom.GetString();
            gs.SetCommandPrompt(prompt);
            gs.AcceptNothing(acceptNothing);
            var r = gs.Get();
            if (r == GetResult.String) { outputString = gs.StringResult(); return Commands.Result.Success; }
            return r == GetResult.Nothing ? Commands.Result.Nothing : Commands.Result.Cancel;
        }

        public static Commands.Result GetOneObject(string prompt, bool acceptNothing, ObjectType filter, out ObjRef rhObject)
        {
            var go = new Custom.GetObject { GeometryFilter = filter };
            go.SetCommandPrompt(prompt);
            go.AcceptNothing(acceptNothing);
            var r = go.Get();
            rhObject = r == GetResult.Object ? go.Object(0) : null;
            return r == GetResult.Object ? Commands.Result.Success : r == GetResult.Nothing ? Commands.Result.Nothing : Commands.Result.Cancel;
        }

        public static Commands.Result GetMultipleObjects(string prompt, bool acceptNothing, ObjectType filter, out ObjRef[] rhObjects)
        {
            var go = new Custom.GetObject { GeometryFilter = filter };
            go.SetCommandPrompt(prompt);
            go.AcceptNothing(acceptNothing);
            var r = go.GetMultiple(1, 0);
            rhObjects = r == GetResult.Object ? go.Objects() : null;
            return r == GetResult.Object ? Commands.Result.Success : r == GetResult.Nothing ? Commands.Result.Nothing : Commands.Result.Cancel;
        }
    }
}
