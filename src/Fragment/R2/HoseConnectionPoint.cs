namespace Fragment.R2
{
    using UnityEngine;

    /// <summary>
    /// A coupling on a connection point's view that holds one hose of its type.
    /// </summary>
    public class HoseConnectionPoint : MonoBehaviour
    {
        public Hose.ConnectionType HoseConnectionType;

        private HoseMediator _connectedHose;

        public bool IsConnected()
        {
            return _connectedHose != null;
        }

        public bool IsConnected(HoseMediator hose)
        {
            return IsConnected() && _connectedHose == hose;
        }

        /// <summary>
        /// False when a hose is connected here already.
        /// </summary>
        public bool Connect(HoseMediator hose)
        {
            if (IsConnected())
                return false;

            _connectedHose = hose;
            return true;
        }

        public void Disconnect()
        {
            _connectedHose = null;
        }
    }
}
