using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using LanneTo.Logic;
using LanneTo.Logic.Objects;
using LanneTo.View.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.FileIO;
using System.IO;
using System.Windows;
using System.Runtime.Remoting.Messaging;
using LanneTo.Logic.Handlers;

namespace LanneTo.View.Commands
{
    /// <summary>
    /// ScriptRunner style lets the command open and work with other documents while it runs.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdUpdateDrawings : Rhino.Commands.Command
    {
        public CmdUpdateDrawings() { Instance = this; }
        public static CmdUpdateDrawings Instance { get; private set; }
        public override string EnglishName => "ndUpdateDrawings";

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Form to select the path and the drawing files to be updated
            FormSelectDrawings frmSelectDrawings = new FormSelectDrawings();
            frmSelectDrawings.BringToFront();
            frmSelectDrawings.TopMost = true;
            // Modal dialog: the path and the chosen files are read only after it closes.
            frmSelectDrawings.ShowDialog();

            // Assing Path and checked vals
            string folderPath = FormSelectDrawings.Path;
            List<string> selectedFiles = FormSelectDrawings.checkedVals;

            foreach (string fileName in selectedFiles) // Run the update drawing code for each file
            {
                try
                {
                    // Read .3dm file
                    File3dm my3dm = Rhino.FileIO.File3dm.Read(folderPath + fileName);

                    // Read drawing data from the notes section of the .3dm file
                    string allNote = my3dm.Notes.Notes;
                    string noteDrawingData;

                    // Drawing data sits between start and end markers within the notes. With
                    // repeated markers the last block wins. Without markers, all of the notes are
                    // read as data.
                    if (allNote.Contains("#LanneToDataStart#"))
                        noteDrawingData = allNote.Split(new string[] { "#LanneToDataStart#" }, StringSplitOptions.None).Last()
                            .Split(new string[] { "#LanneToDataEnd#" }, StringSplitOptions.None).First();
                    else noteDrawingData = allNote; // backward compatibility

                    // Convert the drawing data from Json form to an object instance
                    csDrawingData drawingData = csDrawingDataHandler.ConvertToObj(noteDrawingData);

                    // Update Drawing
                    csDrawingDataHandler.UpdateDrawing(drawingData);
                }
                catch { }

            }

            return Rhino.Commands.Result.Success;
        }
    }
}
