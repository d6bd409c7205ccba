/*
 * Hands out portable extinguishers by count only. Picking one up creates a new
 * PortableExtinguisher and its mediator and lowers the remaining count; returning a tool raises
 * the count again. This mediator creates no scene view of its own.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public class ExtinguisherStorageMediator : StorageMediator
    {
        public ExtinguisherStorageMediator(Storage model) : base(model)
        {
        }

        public override bool CreateToolView(Transform parent)
        {
            return false;
        }

        public override ToolMediator PickUpTool(StaffMediator staff)
        {
            return GetToolFromStorage();
        }

        public override ToolMediator GetToolFromStorage()
        {
            // An empty storage returns null.
            if (_currentItemCount > 0)
            {
                _currentItemCount--;

                var extinguisher = new PortableExtinguisher();
                var extinguisherMediator = StateObjectHolder.GetActiveStateObjectHolder().GetMediator(extinguisher) as PortableExtinguisherMediator;
                // Links the new mediator back to this storage.
                extinguisherMediator.ToolStorage = this;

                return extinguisherMediator;
            }

            return null;
        }

        public override bool ReturnToolToStorage(ToolMediator tool)
        {
            // The returned tool object itself is not kept. A null tool or a full storage is
            // refused.
            if (_currentItemCount < ItemCount && tool != null)
            {
                _currentItemCount++;
                return true;
            }

            return false;
        }
    }
}
