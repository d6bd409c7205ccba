namespace Fragment.R2
{
    using UnityEngine;

    /// <summary>
    /// Makes a tool's view something staff can act on: it points back to the tool's mediator.
    /// </summary>
    public class ToolTarget : MonoBehaviour
    {
        public ToolMediator RelatedTool { get; set; }
    }
}
