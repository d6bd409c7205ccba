namespace Fragment.R2
{
    /// <summary>
    /// Mediator of a storage: it counts the items left, starting full.
    /// </summary>
    public abstract class StorageMediator : ToolMediator
    {
        private readonly Storage _storage;

        protected int _currentItemCount;

        protected StorageMediator(Storage model) : base(model)
        {
            _storage = model;
            _currentItemCount = model.ItemCount;
        }

        public int ItemCount
        {
            get { return _storage.ItemCount; }
        }

        public abstract ToolMediator GetToolFromStorage();

        public abstract bool ReturnToolToStorage(ToolMediator tool);
    }
}
