/*
 * The group a tool belongs to; each tool's constructor sets its own.
 */
namespace Fragment.R2
{
    public enum ToolCategory
    {
        Rescue,
        Extinguishing,
        Medical,
        FirstAid
    }
}
