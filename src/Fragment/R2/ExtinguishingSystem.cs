namespace Fragment.R2
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The hoses laid in a mission: each leaves one node's output and enters another node's input.
    /// </summary>
    public class ExtinguishingSystem
    {
        private readonly Dictionary<HoseMediator, ExtinguishantConnectionPointMediator> _hoseSources = new Dictionary<HoseMediator, ExtinguishantConnectionPointMediator>();
        private readonly Dictionary<HoseMediator, ExtinguishantConnectionPointMediator> _hoseTargets = new Dictionary<HoseMediator, ExtinguishantConnectionPointMediator>();

        /// <summary>
        /// Lays the hose from the source's output to the target's input, taking it from where it
        /// was before.
        /// </summary>
        public void ConnectHose(HoseMediator hose, ExtinguishantConnectionPointMediator source, ExtinguishantConnectionPointMediator target)
        {
            _hoseSources[hose] = source;
            _hoseTargets[hose] = target;
        }

        /// <summary>
        /// The hose entering the node; null when there is none.
        /// </summary>
        public HoseMediator GetNodesInputConnection(ExtinguishantConnectionPointMediator node)
        {
            return _hoseTargets.Where(pair => pair.Value == node).Select(pair => pair.Key).FirstOrDefault();
        }

        public HoseMediator[] GetNodesOutputConnections(ExtinguishantConnectionPointMediator node)
        {
            return _hoseSources.Where(pair => pair.Value == node).Select(pair => pair.Key).ToArray();
        }
    }
}
