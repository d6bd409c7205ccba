using UnityEngine;

namespace Fragment.R2
{
    /// <summary>
    /// Exists as the view type ConnectingHoseMediator requests.
    /// </summary>
    public class ConnectingHoseView : ToolView
    {
        //I'm an empty shell.
    }
}
