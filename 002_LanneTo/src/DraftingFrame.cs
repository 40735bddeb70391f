/*
 * One numbered frame at a position in a drafting project, with an optional double NumberV2 beside
 * the integer Number.
 */
using System;

namespace LanneTo
{
    public class DraftingFrame
    {
        public int ID { get; set; }
        public int Number { get; set; }
        public double Position { get; set; }
        public int ProjectID { get; set; }
        public Nullable<double> NumberV2 { get; set; }
    
        public virtual DraftingProject DraftingProject { get; set; }
    }
}
