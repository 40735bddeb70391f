/*
 * Name and value pair with an info text; csAppConfig reads the entry named FixedVersion.
 */
namespace LanneTo
{
    public partial class DraftingParameter
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string Info { get; set; }
    }
}
