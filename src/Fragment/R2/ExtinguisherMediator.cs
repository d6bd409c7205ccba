/*
 * Wraps an ExtinguisherModel for the game layer. It supplies the cursor types used while
 * extinguishing and reads capacity, power and extinguishant from the model. It is also the path
 * through which extinguishant is consumed, so that each change is announced. Subclasses can
 * override the cursors, amount, power and extinguishant.
 */
namespace Fragment.R2
{
    using UnityEngine;

    public abstract class ExtinguisherMediator : ToolMediator
    {
        private readonly ExtinguisherModel _model;

        protected ExtinguisherMediator(ExtinguisherModel model) : base(model)
        {
            _model = model;
        }

        public virtual CursorType ExtinguishCursor
        {
            get { return CursorType.Extinguish; }
        }

        public virtual CursorType IllegalExtinguishCursor
        {
            get { return CursorType.ExtinguishIllegal; }
        }

        public virtual CursorType ContextExtinguishCursor
        {
            get { return CursorType.ContextExtinguish; }
        }
        
        public virtual CursorType ContextIllegalExtinguishCursor
        {
            get { return CursorType.ContextExtinguishIllegal; }
        }

        public ExtinguisherModel ExtinguisherModel {get { return _model; }}

        public virtual bool HasExtinguishant()
        {
            return ExtinguishantAmount > 0;
        }

        public virtual float ExtinguishantAmount
        {
            get
            {
                return _model.AmountOfExtinguishant;
            }
            // Private, so changes go through ConsumeExtinguishant. Each write publishes
            // VehicleWaterAmountChanged with the new value and the model, then sends a
            // status-changed event.
            private set
            {
                _model.AmountOfExtinguishant = value;
                AppManager.EventAggregator.Publish(new VehicleWaterAmountChanged(value, _model));
                SendStatusChangedEvent();
            }
        }

        public float MaxAmountOfExtinguishant { get { return _model.MaxAmountOfExtinguishant; } }

        public bool DoesGeneratePressure { get { return _model.DoesGeneratePressure; } }

        public virtual float ExtinguishingPower
        {
            get
            {
                return _model.ExtinguishingPower;
            }
        }

        public virtual void ConsumeExtinguishant(float amount)
        {
            // Clamped to the range 0 to max. With 20 left and a max of 100, consuming 30 gives 0.
            // A negative amount refills: 90 minus -30 gives 120, which is stored as 100.
            ExtinguishantAmount = Mathf.Clamp(ExtinguishantAmount - amount, 0, MaxAmountOfExtinguishant);
        }

        public override bool CanBeUsed()
        {
            // Pressure-generating extinguishers need an amount above zero; all others defer to the
            // base rule.
            if(DoesGeneratePressure)
            {
                return HasExtinguishant();
            }
            return base.CanBeUsed();
        }

        public virtual IExtinguishant Extinguishant
        {
            get { return _model.Extinguishant; }
        }
    }
}
