/*
 * Plain data holder linking an ID to a child's ID and name, with a description.
 */
namespace LanneTo.Logic.Objects
{
    internal class csSubAssembly
    {
        internal int ID { get; set; }
        internal int ChildID { get; set; }
        internal string ChildName { get; set; }
        internal string Description { get; set; }
    }
}
