/*
 * Drives a stretcher's Animator from event aggregator messages. Init subscribes after the base
 * setup, and OnDestroy unsubscribes. Activation and insertion messages fire triggers, and speed
 * changes set the Speed float, but only when the message refers to CurrentStretcher.
 */
using System;

using UnityEngine;

namespace Fragment
{
    public class StretcherAnimator : InWorldObjectAnimator
    {
        #region Constants
        private const string ActivateStretcherName = "StretcherActivate";
        private const string InsertStretcherName = "StretcherInsert";
        private const string SpeedName = "Speed";

        #endregion

        #region Fields

        private ISubscription<ActivateStretcherMessage> _activateStretcherSubscription;
        private ISubscription<InsertStretcherMessage> _insertStretcherSubscription;
        private ISubscription<UnitSpeedChangedMessage> _unitSpeedChangedSubscription;
        
        #endregion
        #region Properties

        /// <summary>
        /// Assigned from outside; every handler compares the message's stretcher or moving unit
        /// with it.
        /// </summary>
        public StretcherMediator CurrentStretcher { get; set; }

        #endregion

        #region Methods

        protected override void Init()
        {
            base.Init();
            RegisterEventListeners();
        }

        private void OnDestroy()
        {
            UnregisterEventListeners();
        }

        private void UnregisterEventListeners()
        {
            AppManager.EventAggregator.UnSubscribe(_activateStretcherSubscription);
            AppManager.EventAggregator.UnSubscribe(_insertStretcherSubscription);
            AppManager.EventAggregator.UnSubscribe(_unitSpeedChangedSubscription);
        }

        private void RegisterEventListeners()
        {
            _activateStretcherSubscription = AppManager.EventAggregator.Subscribe<ActivateStretcherMessage>(HandleActivateStretcherMessage);
            _insertStretcherSubscription = AppManager.EventAggregator.Subscribe<InsertStretcherMessage>(HandleInsertStretcherMessage);
            _unitSpeedChangedSubscription = AppManager.EventAggregator.Subscribe<UnitSpeedChangedMessage>(HandleUnitSpeedChangedMessage);
        }

        /// <summary>
        /// Speed messages are shared with staff units, so the moving unit is compared with this
        /// stretcher to pick out its own.
        /// </summary>
        private void HandleUnitSpeedChangedMessage(UnitSpeedChangedMessage message)
        {
            if (message.MovingUnit == CurrentStretcher)
            {
                SetFloat(SpeedName, message.Speed);
            }
        }

        /// <summary>
        /// Fires on the same message that sets the paramedic's stretcher-in-use bool, so both
        /// animators react to one message.
        /// </summary>
        private void HandleActivateStretcherMessage(ActivateStretcherMessage obj)
        {
            if (obj.StretcherTool == CurrentStretcher)
            {
                SetTrigger(ActivateStretcherName);
            }
        }

        /// <summary>
        /// Likewise paired with the paramedic's insert trigger.
        /// </summary>
        private void HandleInsertStretcherMessage(InsertStretcherMessage obj)
        {
            if (obj.StretcherTool == CurrentStretcher)
            {
                SetTrigger(InsertStretcherName);
            }
        }

        #endregion
    }
}
