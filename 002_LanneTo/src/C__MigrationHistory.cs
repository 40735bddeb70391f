/*
 * Holds one migration record: its id, context key, product version, and a model stored as a byte
 * array.
 */
namespace LanneTo
{
    public partial class C__MigrationHistory
    {
        public string MigrationId { get; set; }
        public string ContextKey { get; set; }
        public byte[] Model { get; set; }
        public string ProductVersion { get; set; }
    }
}
