/*
 * Animator logic for a staff unit, driven by messages from the event aggregator. Each handler acts
 * only when the message names CurrentUnit, and turns speed, fainting, healing, being carried,
 * setup, and tool use, equip, pick-up and placement into Animator parameters. Subclasses supply
 * four type-to-parameter tables through the Init methods and call RegisterEventHandlers
 * themselves; tools are then looked up by their model's runtime type. The carried and used tool
 * types, a tool's own carry animation and the being-carried flag are cached, so the stop methods
 * know what to clear and OnEnable can reapply them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fragment.R2;

namespace Fragment
{
    public class StaffAnimator : CharacterAnimator
    {
        #region Constants

        public const string UseName = "Use";
        public const string BeingCarriedName = "BeingCarried";
        public const string ToolCarryName = "ToolCarry";
        public const string CouplerCarryName = "CouplerCarry";
        public const string SetupName = "Setup";
        public const string SetupGroundName = "SetupGround";

        public const string Tool1HPlaceName = "Tool1hPlace";
        public const string Tool2HPlaceName = "Tool2hPlace";

        public const string Tool1HPickupName = "Tool1hPickUp";
        public const string Tool2HPickupName = "Tool2hPickUp";

        public const string UndergroundHydrantCarryName = "UndergroundHydrantCarry";

        #endregion

        #region Fields

        /// <summary>
        /// Kept so UnregisterEventHandlers can hand each subscription back.
        /// </summary>
        private ISubscription<UnitSpeedChangedMessage> _unitSpeedChangedSubscription;
        private ISubscription<HealedMessage> _healedSubscription;
        private ISubscription<IncapacitateMessage> _faintSubscription;
        private ISubscription<UseMessage> _useSubscription;
        private ISubscription<UseToolMessage> _useToolSubscription;
        private ISubscription<VictimPickedUpMessage> _victimPickedUpSubscription;
        private ISubscription<VictimDroppedMessage> _victimDroppedSubscription;
        private ISubscription<SetupMessage> _setupSubscription;
        private ISubscription<ToolEquipMessage> _toolEquippedSubscription;
        private ISubscription<ToolUnequipMessage> _toolUnequippedSubscription;
        private ISubscription<ToolPickUpMessage> _toolPickedUpSubscription;
        private ISubscription<ToolPlaceMessage> _toolPlacedSubscription;
        
        /// <summary>
        /// Maps tool type to Animator parameter name. Use and carry entries are bools; pick-up and
        /// place entries are triggers. Each table is null until a subclass calls the matching Init
        /// method, and lookups on a null table just return false.
        /// </summary>
        private Dictionary<Type, string> _toolUseAnimationNames;
        private Dictionary<Type, string> _toolCarryAnimationNames;
        private Dictionary<Type, string> _toolPickUpAnimationNames;
        private Dictionary<Type, string> _toolPlaceAnimationNames;

        /// <summary>
        /// Set only after a table lookup succeeded. StopCarryingTool() and StopUsingTool() clear
        /// the bool for these types and reset them to null, and OnEnable reapplies the carried one.
        /// </summary>
        private Type _carriedToolType;
        private Type _usingToolType;
        /// <summary>
        /// Only tools with their own AnimationName set this. It lets the next tool switch off the
        /// previous one's bool, and OnEnable switch it on again.
        /// </summary>
        private string _previousAnimName = string.Empty;

        /// <summary>
        /// Mirrors the BeingCarried Animator bool so OnEnable can restore it.
        /// </summary>
        protected bool BeingCarried;

        #endregion

        #region Properties

        /// <summary>
        /// Null when the Mediator is not a UnitMediator.
        /// </summary>
        public UnitMediator CurrentUnit { get { return Mediator as UnitMediator; } }

        #endregion

        #region Methods

        #region Type EventHandling

        /// <summary>
        /// Not called from this class. A subclass calls it during setup, as ParamedicAnimator does
        /// from Init, and pairs it with UnregisterEventHandlers on teardown. Overrides should call
        /// the base so these twelve subscriptions exist.
        /// </summary>
        protected virtual void RegisterEventHandlers()
        {
            _unitSpeedChangedSubscription = AppManager.EventAggregator.Subscribe<UnitSpeedChangedMessage>(HandleUnitSpeedChangedMessage);
            _faintSubscription = AppManager.EventAggregator.Subscribe<IncapacitateMessage>(HandleFaintMessage);
            _healedSubscription = AppManager.EventAggregator.Subscribe<HealedMessage>(HandleHealedMessage);
            _victimPickedUpSubscription = AppManager.EventAggregator.Subscribe<VictimPickedUpMessage>(HandleVictimPickedUpMessage);
            _victimDroppedSubscription = AppManager.EventAggregator.Subscribe<VictimDroppedMessage>(HandleVictimDroppedMessage);
            _useSubscription = AppManager.EventAggregator.Subscribe<UseMessage>(HandleUseMessage);
            _useToolSubscription = AppManager.EventAggregator.Subscribe<UseToolMessage>(HandleUseToolMessage);
            _setupSubscription = AppManager.EventAggregator.Subscribe<SetupMessage>(HandleSetupMessage);
            _toolEquippedSubscription = AppManager.EventAggregator.Subscribe<ToolEquipMessage>(HandleToolEquippedMessage);
            _toolUnequippedSubscription = AppManager.EventAggregator.Subscribe<ToolUnequipMessage>(HandleToolUnequippedMessage);
            _toolPickedUpSubscription = AppManager.EventAggregator.Subscribe<ToolPickUpMessage>(HandleToolPickUpMessage);
            _toolPlacedSubscription = AppManager.EventAggregator.Subscribe<ToolPlaceMessage>(HandleToolPlaceMessage);
        }

        /// <summary>
        /// Releases the same twelve subscriptions; an override that adds its own should call this
        /// too.
        /// </summary>
        protected virtual void UnregisterEventHandlers()
        {
            AppManager.EventAggregator.UnSubscribe(_unitSpeedChangedSubscription);
            AppManager.EventAggregator.UnSubscribe(_healedSubscription);
            AppManager.EventAggregator.UnSubscribe(_faintSubscription);
            AppManager.EventAggregator.UnSubscribe(_useSubscription);
            AppManager.EventAggregator.UnSubscribe(_useToolSubscription);
            AppManager.EventAggregator.UnSubscribe(_victimPickedUpSubscription);
            AppManager.EventAggregator.UnSubscribe(_victimDroppedSubscription);
            AppManager.EventAggregator.UnSubscribe(_setupSubscription);
            AppManager.EventAggregator.UnSubscribe(_toolEquippedSubscription);
            AppManager.EventAggregator.UnSubscribe(_toolUnequippedSubscription);
            AppManager.EventAggregator.UnSubscribe(_toolPickedUpSubscription);
            AppManager.EventAggregator.UnSubscribe(_toolPlacedSubscription);
        }

        /// <summary>
        /// Pushes the cached carried and carry-tool state, the map-based carry and a tool's own
        /// carry animation, back to the Animator on every enable, so the two match again after a
        /// disable. A null _carriedToolType only returns false.
        /// </summary>
        protected virtual void OnEnable()
        {
            SetBool(BeingCarriedName, BeingCarried);
            SetCarryToolVariable(_carriedToolType, true);
            if (!string.IsNullOrEmpty(_previousAnimName))
            {
                SetBool(_previousAnimName, true);
            }
        }

        private void HandleUnitSpeedChangedMessage(UnitSpeedChangedMessage obj)
        {
            if (obj.MovingUnit == CurrentUnit)
            {
                SetSpeed(obj.Speed);
            }
        }

        /// <summary>
        /// Reset runs before Faint, so an override such as ParamedicAnimator's clears its own
        /// parameters before the faint is applied.
        /// </summary>
        private void HandleFaintMessage(IncapacitateMessage obj)
        {
            if (obj.Unit == CurrentUnit)
            {
                Reset();
                Faint();
            }
        }

        private void HandleHealedMessage(HealedMessage obj)
        {
            if (obj.Unit == CurrentUnit)
            {
                Recover();
            }
        }

        private void HandleUseMessage(UseMessage obj)
        {
            if (obj.Unit == CurrentUnit)
            {
                SetTrigger(UseName);
            }
        }

        /// <summary>
        /// Starting uses the tool model's runtime type as the key. Stopping ignores the message's
        /// tool and clears whatever type was cached when use began.
        /// </summary>
        private void HandleUseToolMessage(UseToolMessage message)
        {
            if (message.UsingUnit == CurrentUnit)
            {
                if (message.IsUsing)
                {
                    StartUsingTool(message.Tool.Model.GetType());
                }
                else
                {
                    StopUsingTool();
                }
            }
        }

        /// <summary>
        /// Passes the model rather than its type so the custom AnimationName path can be taken.
        /// </summary>
        private void HandleToolUnequippedMessage(ToolUnequipMessage obj)
        {
            if (obj.CurrentUnit == CurrentUnit)
            {
                StopCarryingTool(obj.UnequippedTool.Model);
            }
        }

        private void HandleToolEquippedMessage(ToolEquipMessage obj)
        {
            if (obj.CurrentUnit == CurrentUnit)
            {
                StartCarryingTool(obj.EquippedTool.Model);
            }
        }

        private void HandleToolPickUpMessage(ToolPickUpMessage obj)
        {
            if (obj.CurrentUnit == CurrentUnit)
            {
                PickUpTool(obj.CurrentTool.Model.GetType());
            }
        }

        private void HandleToolPlaceMessage(ToolPlaceMessage obj)
        {
            if (obj.CurrentUnit == CurrentUnit)
            {
                PlaceTool(obj.CurrentTool.Model.GetType());
            }
        }

        /// <summary>
        /// The field is updated together with the Animator bool, here and in the drop handler, so a
        /// later OnEnable puts the same state back.
        /// </summary>
        protected virtual void HandleVictimPickedUpMessage(VictimPickedUpMessage obj)
        {
            if (obj.Victim == CurrentUnit)
            {
                BeingCarried = true;
                SetBool(BeingCarriedName, true);
            }
        }

        protected virtual void HandleVictimDroppedMessage(VictimDroppedMessage obj)
        {
            if (obj.Victim == CurrentUnit)
            {
                BeingCarried = false;
                SetBool(BeingCarriedName, false);
            }
        }

        /// <summary>
        /// OnGround picks the parameter and IsStarting gives its value; for example, OnGround true
        /// with IsStarting false sets SetupGround to false.
        /// </summary>
        private void HandleSetupMessage(SetupMessage obj)
        {
            if (obj.CurrentUnit == CurrentUnit)
            {
                SetBool(obj.OnGround ? SetupGroundName : SetupName, obj.IsStarting);
            }
        }

        #endregion

        /// <summary>
        /// Stores the caller's dictionary itself, not a copy, so later edits to it are seen. The
        /// other three Init methods do the same for their tables.
        /// </summary>
        protected void InitUseToolAnimations(Dictionary<Type, string> useToolAnimations)
        {
            _toolUseAnimationNames = useToolAnimations;
        }

        protected void InitCarryToolAnimations(Dictionary<Type, string> carryToolAnimations)
        {
            _toolCarryAnimationNames = carryToolAnimations;
        }

        protected void InitPickUpToolAnimations(Dictionary<Type, string> pickUpToolAnimations)
        {
            _toolPickUpAnimationNames = pickUpToolAnimations;
        }

        protected void InitPlaceToolAnimations(Dictionary<Type, string> placeToolAnimations)
        {
            _toolPlaceAnimationNames = placeToolAnimations;
        }

        /// <summary>
        /// These four wrappers each bind the base lookup to one table. Use and carry set bools,
        /// pick-up and place fire triggers, and each returns false when the type is null or
        /// unmapped or the table is null.
        /// </summary>
        private bool SetUseToolVariable(Type toolType, bool value)
        {
            return SetBoolVariableFromDictionary(toolType, value, _toolUseAnimationNames);
        }

        private bool SetCarryToolVariable(Type toolType, bool value)
        {
            return SetBoolVariableFromDictionary(toolType, value, _toolCarryAnimationNames);
        }

        private bool SetPickUpToolVariable(Type toolType)
        {
            return SetTriggerAnimationFromDictionary(toolType, _toolPickUpAnimationNames);
        }

        private bool SetPlaceToolVariable(Type toolType)
        {
            return SetTriggerAnimationFromDictionary(toolType, _toolPlaceAnimationNames);
        }

        /// <summary>
        /// A tool without its own AnimationName is looked up in the carry table by model type and
        /// is remembered only on success; otherwise a warning is logged and the previous carried
        /// type is kept. A tool with an AnimationName switches off the last custom bool and turns
        /// its own on. For example, X then Y leaves X false, Y true and _previousAnimName as Y.
        /// _carriedToolType is untouched on this path.
        /// </summary>
        protected void StartCarryingTool(ToolModel tool)
        {
            if (string.IsNullOrEmpty(tool.AnimationName))
            {
                var toolType = tool.GetType();
                if (SetCarryToolVariable(toolType, true))
                {
                    _carriedToolType = toolType;
                }
                else
                {
                    Debug.LogWarning("There is no carry animation defined for tool " + toolType.Name);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_previousAnimName))
                {
                    SetBool(_previousAnimName, false);
                }
                SetBool(tool.AnimationName, true);
                _previousAnimName = tool.AnimationName;
            }
        }

        /// <summary>
        /// Clears whatever map-based carry is cached. With nothing cached the lookup fails and a
        /// warning is logged, and the cache is nulled either way.
        /// </summary>
        protected void StopCarryingTool()
        {
            if (!SetCarryToolVariable(_carriedToolType, false))
            {
                Debug.LogWarning("Could not stop playing carry animation.");
            }
            _carriedToolType = null;
        }

        /// <summary>
        /// Uses the given tool rather than the cache. The map path clears the bool for the tool's
        /// own type. The custom path clears its bool and empties _previousAnimName so OnEnable
        /// won't switch it back on. Both paths drop the cached carried type.
        /// </summary>
        protected void StopCarryingTool(ToolModel tool)
        {
            if(string.IsNullOrEmpty(tool.AnimationName))
            {
                var toolType = tool.GetType();

                if (!SetCarryToolVariable(toolType, false))
                {
                    Debug.LogWarning("Could not stop playing carry animation.");
                }
            }
            else
            {
                SetBool(tool.AnimationName, false);
                _previousAnimName = string.Empty;
            }
            _carriedToolType = null;
        }

        /// <summary>
        /// Only a mapped type is cached, so a failed start leaves the previous use type for
        /// StopUsingTool.
        /// </summary>
        protected void StartUsingTool(Type toolType)
        {
            if (SetUseToolVariable(toolType, true))
            {
                _usingToolType = toolType;
            }
            else
            {
                Debug.LogWarning("There is no use animation defined for tool " + toolType.Name);
            }
        }

        /// <summary>
        /// The log names the cached type, or "none" when nothing was cached. The cache is cleared
        /// whether or not the lookup succeeded.
        /// </summary>
        protected void StopUsingTool()
        {
            if (!SetUseToolVariable(_usingToolType, false))
            {
                Debug.LogWarning("Could not stop playing use animation for tool " + (_usingToolType != null ? _usingToolType.Name : "none"));
            }
            _usingToolType = null;
        }

        /// <summary>
        /// Fires the pick-up trigger for the type, or logs a warning when the table has no entry;
        /// PlaceTool does the same with the place table.
        /// </summary>
        protected void PickUpTool(Type toolType)
        {
            if (!SetPickUpToolVariable(toolType))
            {
                Debug.LogWarning("There is no pickup animation defined for tool " + toolType.Name);
            }
        }

        protected void PlaceTool(Type toolType)
        {
            if (!SetPlaceToolVariable(toolType))
            {
                Debug.LogWarning("There is no place animation defined for tool " + toolType.Name);
            }
        }

        public override void Reset()
        {
            base.Reset();
        }

        #endregion
    }
}
