/*
 * Like ToolAnimator, adds no members to the shared Animator wrapper.
 */
using UnityEngine;

namespace Fragment
{
    public class VehicleAnimator : InWorldObjectAnimator
    {
    }
}
