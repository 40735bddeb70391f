/*
 * Plain data holder for one assembly part: a record ID, two names, and one attribute key and value
 * pair.
 */
namespace LanneTo.Logic.Objects
{
    internal class csAssemblyPart
    {
        internal int RecID { get; set; }

        internal string Name { get; set; }

        internal string CustomName { get; set; }

        internal string AttributeKey { get; set; }

        internal string AttributeValue { get; set; }
    }
}
