/*
 * Plain data holder for an assembly: record IDs, names, block name and description, plus lists of
 * parts and nested assemblies, so assemblies can form a tree.
 */
namespace LanneTo.Logic.Objects
{
    using System.Collections.Generic;

    internal class csAssembly
    {
        internal int RecID { get; set; }

        internal int SubAssemblyRecID { get; set; }

        internal string Name { get; set; }

        internal string BlockName { get; set; }

        internal string Description { get; set; }

        internal List<csAssemblyPart> Parts { get; set; }

        internal List<csAssembly> SubAssemblies { get; set; }
    }
}
