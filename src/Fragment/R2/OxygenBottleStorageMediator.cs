namespace Fragment.R2
{
    public class OxygenBottleStorageMediator : StorageMediator
    {
        public OxygenBottleStorageMediator(OxygenBottleStorage model) : base(model)
        {
        }

        /// <summary>
        /// Each take creates a new bottle with its mediator, which remembers this storage; null
        /// when the storage is empty.
        /// </summary>
        public override ToolMediator GetToolFromStorage()
        {
            if (_currentItemCount > 0)
            {
                _currentItemCount--;

                var bottle = StateObjectHolder.GetActiveStateObjectHolder().GetMediator(new OxygenBottle()) as OxygenBottleMediator;
                bottle.ToolStorage = this;

                return bottle;
            }

            return null;
        }

        public override ToolMediator PickUpTool(StaffMediator staff)
        {
            return GetToolFromStorage();
        }

        /// <summary>
        /// Only the count is restored, never above ItemCount.
        /// </summary>
        public override bool ReturnToolToStorage(ToolMediator tool)
        {
            if (_currentItemCount < ItemCount && tool != null)
            {
                _currentItemCount++;
                return true;
            }

            return false;
        }
    }
}
