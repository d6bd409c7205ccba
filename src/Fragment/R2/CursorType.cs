/*
 * Extinguish cursors, plain and context, each with an illegal variant.
 */
namespace Fragment.R2
{
    public enum CursorType
    {
        Extinguish,
        ExtinguishIllegal,
        ContextExtinguish,
        ContextExtinguishIllegal
    }
}
