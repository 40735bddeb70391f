/*
 * Renumbers section letters so that those in use close up into consecutive letters. The distinct
 * letters found in NDSectionLineLetter user strings are turned into numeric indexes and sorted.
 * Each index is then moved onto the letter of its position, retagging section line objects and
 * their two text objects and retitling the matching lettered view texts. A final pass resets any
 * lettered view text whose letter no longer belongs to a section line.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using LanneTo.Logic;
using LanneTo.Properties;

namespace LanneTo.View.Commands
{
    public class CmdRearrangeSectionLetters : Rhino.Commands.Command
    {
        private static CmdRearrangeSectionLetters _instance;
        public CmdRearrangeSectionLetters()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdRearrangeSectionLetters command.</summary>
        public static CmdRearrangeSectionLetters Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndRearrangeSectionLetters"; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            List<string> sectionLetters = doc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.AnyObject)
                .Where(r => r.Attributes.GetUserString("NDSectionLineLetter") != null)
                .Select(r=> r.Attributes.GetUserString("NDSectionLineLetter"))
                .Distinct()
                .ToList();

            List<int> sectionLetterIndexes = getSectionLetterIndexes(sectionLetters);

            // With distinct non-negative indexes sorted in ascending order, each index is at least
            // its position. For example, indexes 0, 2 and 3: position 1 moves index 2 down, then
            // position 2 moves index 3 onto the letter that step just vacated, so no two letters
            // collide.
            for (int i = 0; i < sectionLetterIndexes.Count; i++)
            {
                string rightLetter = CmdInsertSections.getLetter(i);
                string rightViewText = rightLetter +"-"+ rightLetter + " VIEW";
                string leftLetter = CmdInsertSections.getLetter(sectionLetterIndexes[i]);
                string leftViewText = leftLetter + "-" + leftLetter + " VIEW";

                // Skip the process, if no rearrangement
                if (rightLetter == leftLetter)
                    continue;

                // Update view names to match the new letter (Left -> Right)
                // view name text objects based on section letters
                RhinoObject viewTextObj1 = doc.Objects.FindByUserString("NDLetterViewName", rightViewText, true).FirstOrDefault();
                // A view text still tagged with the target letter is returned to its plain view
                // name and untagged before another view takes that letter.
                if (viewTextObj1!=null)
                {
                    ((viewTextObj1 as TextObject).Geometry as TextEntity).Text = viewTextObj1.Attributes.GetUserString("NDViewName");
                    viewTextObj1.Attributes.DeleteUserString("NDLetterViewName");
                    viewTextObj1.CommitChanges();
                }

                RhinoObject viewTextObj2 = doc.Objects.FindByUserString("NDLetterViewName", leftViewText, true).FirstOrDefault();
                // Like the lookup above, a section letter in use may have no matching lettered
                // view text; then only the section line is relettered.
                if (viewTextObj2 != null)
                {
                    // With HoldPositionWithLetterViewName set, the old view name stays in
                    // brackets: NDViewName "SIDE VIEW" becomes "B-B VIEW [SIDE ]" for target
                    // letter B.
                    var title2 = LanneTo.Properties.Settings.Default.HoldPositionWithLetterViewName ? rightViewText + " [" + viewTextObj2.Attributes.GetUserString("NDViewName").Replace("VIEW", "") + "]" : rightViewText;
                    ((viewTextObj2 as TextObject).Geometry as TextEntity).Text = title2;
                    viewTextObj2.Attributes.SetUserString("NDLetterViewName", rightViewText);
                    viewTextObj2.CommitChanges();
                }

                // Section line groups (Left -> Right)
                Rhino.DocObjects.RhinoObject[] sectionGroupObjs1 = doc.Objects.FindByUserString("NDSectionLineLetter", leftLetter, true);
                // Every object tagged with the source letter, section line geometry and text
                // alike, is retagged, and the first two text objects among them then show the new
                // letter.
                foreach (RhinoObject obj in sectionGroupObjs1)
                {
                    obj.Attributes.SetUserString("NDSectionLineLetter", rightLetter);
                    obj.CommitChanges();
                }

                // Section Text objects update (Left -> Right)
                var textObjs = sectionGroupObjs1.Where(r => r is TextObject).ToList();
                ((textObjs[0] as TextObject).Geometry as TextEntity).Text = rightLetter;
                textObjs[0].CommitChanges();

                ((textObjs[1] as TextObject).Geometry as TextEntity).Text = rightLetter;
                textObjs[1].CommitChanges();

            }

            // The letters are collected again so that the pass below checks view texts against the
            // letters now in use.
            sectionLetters = doc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.AnyObject)
                .Where(r => r.Attributes.GetUserString("NDSectionLineLetter") != null)
                .Select(r => r.Attributes.GetUserString("NDSectionLineLetter"))
                .Distinct()
                .ToList();


            // The text before the first dash, with spaces removed, is the letter a view text
            // refers to; for "D-D VIEW" that is "D".
            List<RhinoObject> resetViewNameLabelObjs = doc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.AnyObject)
                .Where(r => r.Attributes.GetUserString("NDLetterViewName") != null)
                .Where(r => !sectionLetters.Contains(r.Attributes.GetUserString("NDLetterViewName").Split('-')[0].Replace(" ", "")))
                .ToList();

            // View texts whose letter no longer exists are given back their plain view name and
            // untagged.
            foreach (RhinoObject obj in resetViewNameLabelObjs)
            {
                ((obj as TextObject).Geometry as TextEntity).Text = obj.Attributes.GetUserString("NDViewName");
                obj.Attributes.DeleteUserString("NDLetterViewName");
                obj.CommitChanges();
            }

            doc.Views.Redraw();

            csLogger.log("Section letters re-arranged.");

            return Rhino.Commands.Result.Success;
        }

        private List<int> getSectionLetterIndexes(List<string> sectionLetters)
        {
            // Distinct letters map to their indexes sorted ascending, so position i in the list is
            // the i-th letter in use.
            return sectionLetters
                .Select(r => getSectionLetterIndex(r))
                .OrderBy(r => r)
                .ToList();
        }

        private int getSectionLetterIndex(string text)
        {
            // A single character maps to its index in alphabetLetters, or -1 when it is not found.
            if (text.Length == 1)
                return CmdInsertSections.alphabetLetters.FindIndex(r => r == text[0]);

            var index1 = CmdInsertSections.alphabetLetters.FindIndex(r => r == text[0]);

            // Any characters after the first are read as a number giving the count of full passes
            // through 26 letters; a letter at index 2 followed by "2" gives 2 + 2 * 26 = 54.
            var index2 = Convert.ToInt32(text.Substring(1)) * 26;

            return index2 + index1;
        }

    }
}
