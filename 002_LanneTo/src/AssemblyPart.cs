
/*
 * Records one named part of an assembly, with one attribute key-value pair and a custom name,
 * linked by AssemblyID.
 */
namespace LanneTo
{
    public class AssemblyPart
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int AssemblyID { get; set; }
        public string AttributeKey { get; set; }
        public string AttributeValue { get; set; }
        public string CustomName { get; set; }
    
        public virtual Assembly Assembly { get; set; }
    }
}
