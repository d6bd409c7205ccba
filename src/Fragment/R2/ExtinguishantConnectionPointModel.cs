/*
 * Abstract base for nodes in the extinguishing network. It records how many input and output
 * connections a node has and whether the node is a final output.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public abstract class ExtinguishantConnectionPointModel : ExtinguisherModel
    {
        /// <summary>
        /// The base receives amountOfExtinguishant as both the maximum and the starting amount, and
        /// maxPower as the extinguishing power. isDisposable is always false.
        /// </summary>
        protected ExtinguishantConnectionPointModel(int inputs, int outputs, float maxPower = 0, float amountOfExtinguishant = 0, bool isFinalOutput = false, bool doesGeneratePressure = false)
            :base(doesGeneratePressure, amountOfExtinguishant, maxPower, false)
        {
            IsFinalOutput = isFinalOutput;
            Inputs = inputs;
            Outputs = outputs;
        }

        /// <summary>
        /// Leaves both counts at zero and the flag false.
        /// </summary>
        protected ExtinguishantConnectionPointModel() : base()
        {
        }

        protected bool IsFinalOutput { get; private set; }
        public int Inputs { get; private set; }
        public int Outputs { get; private set; }
    }
}
