/*
 * Manages the hose connection points on a node's scene object. Awake collects the points, and
 * setting RelatedMediator asks the current mission's extinguishing system for the node's existing
 * hoses and attaches them. ConnectHose, DisconnectHose and GetConnectionPoint find points by type
 * or by the hose they hold. Setting the mediator depends on Awake having run first, since every
 * lookup iterates the collected array.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public class ExtinguishantConnectionPointView : ToolView
    {
        private ExtinguishantConnectionPointMediator _mediator;
        private HoseConnectionPoint[] _hoseConnectionPoints;

        protected virtual void Awake()
        {
            this.InitHosePoints();
        }

        public ExtinguishantConnectionPointMediator RelatedMediator
        {
            get { return _mediator; }
            set { SetMediator(value); }
        }

        private void SetMediator(ExtinguishantConnectionPointMediator mediator)
        {
            _mediator = mediator;

            var inputHose = AppManager.Game.CurrentMission.ExtinguishingSystem.GetNodesInputConnection(mediator);
            var outputHoses = AppManager.Game.CurrentMission.ExtinguishingSystem.GetNodesOutputConnections(mediator);

            // The system reports a single input hose or null, while output hoses come back as a
            // collection.
            if (inputHose != null)
            {
                this.ConnectHose(inputHose, Hose.ConnectionType.Input);
            }

            foreach (var outputHose in outputHoses)
            {
                this.ConnectHose(outputHose, Hose.ConnectionType.Output);
            }
            
        }

        private void InitHosePoints()
        {
            // Passing true includes inactive children, so points on disabled objects are collected
            // too.
            _hoseConnectionPoints = GetComponentsInChildren<HoseConnectionPoint>(true);
        }

        public bool ConnectHose(HoseMediator hose, Hose.ConnectionType connectionType)
        {
            foreach (var connectionPoint in _hoseConnectionPoints)
            {
                // The first free point of the requested type is used and its Connect result is
                // returned as is. Other matching points are not tried if that connection fails.
                if (connectionPoint.HoseConnectionType == connectionType && !connectionPoint.IsConnected())
                {
                    return connectionPoint.Connect(hose);
                }
            }

            return false;
        }

        public bool DisconnectHose(HoseMediator hose)
        {
            foreach (var connectionPoint in _hoseConnectionPoints)
            {
                // Only the first point holding this hose is disconnected; false means no point
                // held it.
                if (connectionPoint.IsConnected(hose))
                {
                    connectionPoint.Disconnect();
                    return true;
                }
            }

            return false;
        }

        public HoseConnectionPoint GetConnectionPoint(HoseMediator connectedHose)
        {
            foreach (var connectionPoint in _hoseConnectionPoints)
            {
                if (connectionPoint.IsConnected(connectedHose))
                {
                    return connectionPoint;
                }
            }
            return null;
        }
    }
}
