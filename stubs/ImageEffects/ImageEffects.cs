// Stand-in for Unity's standard image effects (post-process components on a camera; rendering is
// not rebuilt): plain components that the game's settings switch on and off.
using UnityEngine;

public class Bloom : MonoBehaviour
{
}

public class SSAOEffect : MonoBehaviour
{
}

public class AntialiasingAsPostEffect : MonoBehaviour
{
}
