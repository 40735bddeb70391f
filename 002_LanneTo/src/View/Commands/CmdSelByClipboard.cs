/*
 * Selects every object whose value for a chosen user string key appears in the clipboard text. The
 * key is prompted for with the saved key as default, and a typed key is saved for later runs. The
 * clipboard is then split into single values and matched against each object's user string.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Windows;

namespace LanneTo.View.Commands
{
    public class CmdSelByClipboard : Rhino.Commands.Command
    {
        private static CmdSelByClipboard _instance;
        public CmdSelByClipboard()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdSelByClipboard command.</summary>
        public static CmdSelByClipboard Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndSelByClipboard"; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            GetString userKey = new GetString();

            // Get user input for the user attribute key
            userKey.SetCommandPrompt("Enter user attribute key or press any key..");
            userKey.SetDefaultString(Settings.Default.clipboardUserAttrKey);
            GetResult getResult = userKey.Get();

            // Overwrite user key, if new input was confirmed
            if (getResult == GetResult.String)
            {
                Settings.Default.clipboardUserAttrKey = userKey.StringResult();
                Settings.Default.Save();
            }

            // Select matching objects with clipboard content
            selectMatchingObjs(doc);

            doc.Views.Redraw();
            return Rhino.Commands.Result.Success;
        }

        private void selectMatchingObjs(RhinoDoc doc)
        {
            // Read clipboar content, split words
            string clipboardText = System.Windows.Forms.Clipboard.GetText();
            // Splitting on tab, carriage return and line feed turns copied table cells into
            // separate values; "P1\tP2\r\nP3" yields "P1", "P2", an empty entry, and "P3".
            string[] splitClipboard = clipboardText.Split("\t\r\n".ToCharArray());

            // find matching objects
            List<RhinoObject> matchingObjs = doc.Objects
                .Where(r => splitClipboard.Contains(r.Attributes.GetUserString(Settings.Default.clipboardUserAttrKey)))
                .ToList();

            // Select matching objects
            foreach (RhinoObject rhinoObject in matchingObjs)
                doc.Objects.Select(rhinoObject.Id, true, true);

        }
    }
}
