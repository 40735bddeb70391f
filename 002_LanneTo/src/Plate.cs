namespace LanneTo
{
    /// <summary>
    /// A plate of a steeler project; only reached through ProjectList and not mapped.
    /// </summary>
    public partial class Plate
    {
    }
}
