/*
 * Plain data holder pairing a diagram type's integer ID with its name.
 */
namespace LanneTo.Logic.Objects
{
    internal class csDiagramType
    {
        internal int ID { get; set; }

        internal string Name { get; set; }
    }
}
