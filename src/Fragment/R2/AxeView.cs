/*
 * Empty ToolView subclass that gives the axe's prefab its own view type.
 */
using UnityEngine;

namespace Fragment.R2
{
    public class AxeView : ToolView
    {
    }
}
