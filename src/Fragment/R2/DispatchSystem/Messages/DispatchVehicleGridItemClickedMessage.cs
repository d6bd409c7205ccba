/*
 * Carries the dispatch vehicle grid item that was clicked, keeping the reference passed to its
 * constructor.
 */
using Fragment.R2.Map.GUI;

namespace Fragment.R2.DispatchSystem.Messages
{
    public class DispatchVehicleGridItemClickedMessage
    {
        public DispatchVehicleGridItemClickedMessage(DispatchVehicleGridItem item)
        {
            Item = item;
        }

        public DispatchVehicleGridItem Item { get; private set; }
    }
}
