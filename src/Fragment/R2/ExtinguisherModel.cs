/*
 * Holds an extinguisher's state: power, capacity, pressure and disposability are fixed once by the
 * constructor. The current amount starts full, can be refilled within the range 0 to capacity, and
 * returns to full on Reset. IExtinguishant is an empty marker type for the substance.
 */
using System;

namespace Fragment.R2
{
    public interface IExtinguishant
    {
        
    }

    public abstract class ExtinguisherModel : ToolModel
    {
        private float _amountOfExtinguishant;

        protected ExtinguisherModel(bool doesGeneratePressure, float maxAmountOfExtinguishant, float extinguishingPower, bool isDisposable)
        {
            DoesGeneratePressure = doesGeneratePressure;
            MaxAmountOfExtinguishant = maxAmountOfExtinguishant;
            AmountOfExtinguishant = maxAmountOfExtinguishant;
            ExtinguishingPower = extinguishingPower;
            IsDisposable = isDisposable;
        }

        /// <summary>
        /// Leaves every value at zero or false.
        /// </summary>
        protected ExtinguisherModel () : base()
        {
        }

        public float ExtinguishingPower { get; private set; }

        public float MaxAmountOfExtinguishant { get; private set; }

        public bool DoesGeneratePressure { get; private set; }

        public bool IsDisposable { get; private set; }        

        public float AmountOfExtinguishant
        {
            get
            {
                return _amountOfExtinguishant;
            }
            set
            {
                _amountOfExtinguishant = value;
            }
        }

        public void Refill(float amount)
        {
            float newAmount = AmountOfExtinguishant + amount;

            // Clamped to the range 0 to max: 80 plus 50 with a max of 100 stores 100, and 30 plus
            // -100 stores 0. Unlike the mediator's setter, this publishes no event.
            AmountOfExtinguishant = Math.Max(0, Math.Min(newAmount, MaxAmountOfExtinguishant));
        }

        /// <summary>
        /// The protected setter means only subclasses can assign the substance; otherwise it stays
        /// null.
        /// </summary>
        public IExtinguishant Extinguishant { get; protected set; }

        public override void Reset()
        {
            AmountOfExtinguishant = MaxAmountOfExtinguishant;
        }
    }
}
