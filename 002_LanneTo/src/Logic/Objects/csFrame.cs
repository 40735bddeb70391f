/*
 * Plain data holder for one frame: an ID, a number and a position.
 */
namespace LanneTo.Logic.Objects
{
    internal class csFrame
    {
        internal int ID { get; set; }
        internal double NumberV2 {  get; set; }
        internal double Position {  get; set; }
    }
}
