using System.Collections.Generic;
using Fragment.R2.DispatchSystem.Messages;

namespace Fragment.R2.DispatchSystem
{
    /// <summary>
    /// The game's active dispatches (GameManager.Dispatch). Adding one publishes
    /// DispatchCreatedMessage, removing one disposes it and publishes DispatchRemovedMessage.
    /// </summary>
    public class DispatchManager
    {
        private List<Dispatch> _dispatches = new List<Dispatch>();
        private int _lastId;

        public Dispatch[] ActiveDispatches
        {
            get { return _dispatches.ToArray(); }
        }

        /// <summary>
        /// Ids grow with each dispatch, so that the newest has the largest.
        /// </summary>
        public int GetNextId()
        {
            return ++_lastId;
        }

        public void AddDispatch(Dispatch dispatch)
        {
            _dispatches.Add(dispatch);
            AppManager.EventAggregator.Publish(new DispatchCreatedMessage(dispatch));
        }

        public void RemoveDispatch(Dispatch dispatch)
        {
            if (_dispatches.Remove(dispatch))
            {
                dispatch.Dispose();
                AppManager.EventAggregator.Publish(new DispatchRemovedMessage(dispatch));
            }
        }

        /// <summary>
        /// Takes the dispatches of a manager restored from a save in place of its own.
        /// </summary>
        public void Restore(DispatchManager saved)
        {
            foreach (Dispatch dispatch in ActiveDispatches)
            {
                RemoveDispatch(dispatch);
            }

            _lastId = saved._lastId;
            foreach (Dispatch dispatch in saved._dispatches)
            {
                AddDispatch(dispatch);
            }
        }
    }
}
