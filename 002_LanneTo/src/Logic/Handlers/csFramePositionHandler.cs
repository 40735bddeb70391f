using LanneTo.Logic.Extensions;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LanneTo.Logic.Handlers
{
    class csFramePositionHandler
    {
        /// <summary>
        /// Returns closest frame value from a specified position
        /// value required for calculating the distance between the
        /// closest frame position value and the specified position
        /// value.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        internal static double getClosestFramePosition(double x)
        {
            // Ties go to the lower position, since OrderBy is stable over the position-sorted
            // list. An empty frame list throws.
            List<csFrame> frameList = ParseCache();
            return frameList.OrderBy(r => Math.Abs(r.Position - x)).First().Position;
        }

        /// <summary>
        /// Returns the framePositions starting string to be set in format
        /// e.g. #1_40#2_73#3_126 where frameNumber=1 at position x=0
        /// </summary>
        /// <param name="frameObjs"></param>
        /// <returns></returns>
        internal static string getFramePositionsString(List<csFrame> frameObjs)
        {
            string framePositions = "";
            foreach (csFrame f in frameObjs)
                framePositions = framePositions + "#" + f.NumberV2.ToStr() + "_" + f.Position.ToStr();
            return framePositions;
        }

        /// <summary>
        /// Takes a position value and returns a frame position string
        ///  e.g 12+60 for 60 units away from frame 12.
        /// Input: posValue = e.g 660
        /// Output:  e.g 12+60
        /// </summary>
        /// <param name="posValue"></param>
        /// <returns></returns>
        internal static string GetPositionString(int posValue)
        {
            // Relies on ParseCache sorting by position and keeps the last frame at or below
            // posValue. With frame 1 at 600, 660 gives "1+60". A value below the first frame is
            // measured back from it: with frame 0 at 100, 40 gives "0-60". An empty list throws.
            var frames = ParseCache();
            double closestF = frames[0].NumberV2;
            double closestPos = frames[0].Position;
            for (int i = 0; i < frames.Count;i++)
            {
                if(posValue < frames[i].Position){
                    break;
                }
                closestF = frames[i].NumberV2;
                closestPos = frames[i].Position;
            }
            if (closestPos == posValue) return closestF.ToStr();
            else if (closestPos > posValue) return string.Format("{0}-{1}", closestF.ToStr(), closestPos - posValue);
            else return string.Format("{0}+{1}", closestF.ToStr(), posValue - closestPos);
        }

        /// <summary>
        /// Returns a list of all known framenumbers mapped to their corresponding positions
        /// if no framenumber position is dfined returns list from values starting from x = 0
        /// </summary>
        /// <returns></returns>
        internal static List<csFrame> ParseCache()
        {
            List<csFrame> frameList = new List<csFrame>();
            // The stored format is "#number_position" per frame, as built by
            // getFramePositionsString, and positions are read with invariant culture. Each entry
            // must contain '_'.
            string framePositions = Settings.Default.framePositions;
            if (string.IsNullOrWhiteSpace(framePositions))
            {
                //Setting Automatic Frame Positions From values starting from x = 0
                //when the framePosition setting is empty
                var spacing = Settings.Default.FrameSpacing;
                double xmin = Settings.Default.xMin;
                double length = Settings.Default.Length;
                // Convert.ToInt32 rounds to nearest, halves to even, so the last frame may lie
                // past the length. For example, length 10000 and spacing 600 give 16.67, rounded
                // to 17: frames 0 to 17, with the last at 10200 + xMin.
                int maxNum = Convert.ToInt32(length / spacing);
                for (int index = 0; index <= maxNum; index++)
                    frameList.Add(new csFrame() { NumberV2 = index, Position = index * spacing + xmin });
            }
            else
            {
                string[] frames = framePositions.Split("#".ToArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in frames)
                    frameList.Add(new csFrame()
                    {
                        NumberV2 = str.Split('_')[0].ToNum(),
                        Position = Double.Parse(str.Split('_')[1], CultureInfo.InvariantCulture)
                    });
                // Stored entries may be in any order. Sorting here is what GetPositionString and
                // getClosestFramePosition depend on.
                frameList = frameList.OrderBy(r => r.Position).ToList();
            }
            return frameList;
        }
    }
}
