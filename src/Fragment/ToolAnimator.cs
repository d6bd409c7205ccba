/*
 * Uses the shared Animator wrapper unchanged and declares no members.
 */
using UnityEngine;

namespace Fragment
{
    public class ToolAnimator : InWorldObjectAnimator
    {
    }
}
