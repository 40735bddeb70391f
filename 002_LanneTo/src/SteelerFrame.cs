/*
 * A numbered frame at a position, tied to a ProjectList project, with an optional double NumberV2.
 */
using System;

namespace LanneTo
{
    public class SteelerFrame
    {
        public int ID { get; set; }
        public int Number { get; set; }
        public double Position { get; set; }
        public int ProjectID { get; set; }
        public Nullable<double> NumberV2 { get; set; }

        public virtual ProjectList ProjectList { get; set; }
    }
}
