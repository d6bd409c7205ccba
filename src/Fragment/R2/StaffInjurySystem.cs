/*
 * Tracks staff injuries on the map. After each non-tutorial mission it checks the health of every
 * staff member who was present against the injury settings and then heals, injures or kills them,
 * announcing each injury, recovery or death as an EventOccuredMessage. While the component is
 * enabled, each frame counts down the recovery timer of every injured, living member by map time
 * and returns them to the station when the timer runs out. The mission subscription is held from
 * Awake to OnDestroy, so it is not tied to enabling and disabling.
 */
using System;
using Fragment.R2.EventSystem;
using UnityEngine;

namespace Fragment.R2 {
    public class StaffInjurySystem : MonoBehaviour {
        public GameEvent InjuredEvent;
        public GameEvent RecoveredEvent;
        public GameEvent FuneralEvent;

        private ISubscription<MissionCompletedMessage> _missionCompletedSub;

        private Staff[] _staff;

        private IEventAggregator Messages {
            get { return AppManager.EventAggregator; }
        }

        protected void Awake() {
            _missionCompletedSub = Messages.Subscribe<MissionCompletedMessage>(HandleMissionCompleted, false);
        }

        protected void OnEnable() {
            // The array is read on each enable and again on each frame, so staff added or
            // dismissed are picked up at once.
            _staff = AppManager.Game.CurrentPlayerData.PlayerStaff;
        }

        protected void OnDestroy() {
            Messages.UnSubscribe(_missionCompletedSub);
            _missionCompletedSub = null;
        }

        protected void Update() {
            _staff = AppManager.Game.CurrentPlayerData.PlayerStaff;
            for (int i = 0; i < _staff.Length; i++) {
                ReduceInjuryTimer(_staff[i]);
            }
        }

        private void ReduceInjuryTimer(Staff staffMember) {
            // The IsDead test keeps a killed member, whose status Kill leaves as Injured, from
            // being brought back to the station.
            if (!staffMember.IsInjured || staffMember.IsDead) return;

            float newInjuryTime = staffMember.RemainingInjuryRecoveryTime - AppManager.Time.MapTime.DeltaTime;

            // For example, 0.5 remaining with a DeltaTime of 0.7 gives -0.2, which is clamped to 0
            // and triggers the recovery event.
            if (newInjuryTime <= 0) {
                newInjuryTime = 0;

                staffMember.CurrentStatus = Unit.Status.AtStation;

                AppManager.EventAggregator.Publish(new EventOccuredMessage(RecoveredEvent, staffMember.Name));
            }

            staffMember.RemainingInjuryRecoveryTime = newInjuryTime;
        }

        private void HandleMissionCompleted(MissionCompletedMessage msg) {
            if (msg.Mission.Data.Type == MissionData.MissionType.Tutorial) return;

            Staff[] staff = msg.StaffPresent;

            // A mission with no list of present staff changes nobody.
            if (staff == null) return;

            foreach (Staff item in staff) {
                // A null level from the settings means no injury, and the member is healed to
                // MaxHealth.
                StaffInjuryLevel injuryLevel = StaffInjurySettings.GetInjuryLevel(item.Health);

                if (injuryLevel != null) {
                    ApplyInjury(item, injuryLevel);
                } else {
                    item.Health = item.MaxHealth;
                }
            }
        }

        private void ApplyInjury(Staff staffMember, StaffInjuryLevel injuryLevel) {
            // ChanceOfDeath acts as a percentage: with 25, the roll in [0, 100] falls below it
            // about one time in four.
            if (UnityEngine.Random.Range(0f, 100f) < injuryLevel.ChanceOfDeath) {
                Kill(staffMember);
                return;
            }

            staffMember.RemainingInjuryRecoveryTime = injuryLevel.InjuryTime;

            // The member is taken off the vehicle before the link is cleared, so AssociatedVehicle
            // must be non-null here.
            staffMember.AssociatedVehicle.RemoveStaffMemberFromVehicle(staffMember);
            staffMember.AssociatedVehicle = null;

            staffMember.CurrentStatus = Unit.Status.Injured;

            // Formats the time as minutes and two-digit seconds from the integer time; for
            // example, 125 becomes "2:05".
            string injuryTimeAsString = injuryLevel.InjuryTime / 60 + ":" + (injuryLevel.InjuryTime % 60).ToString("D2");

            var message = new EventOccuredMessage(InjuredEvent, staffMember.Name, injuryTimeAsString);

            AppManager.EventAggregator.Publish(message);
        }

        private void Kill(Staff staffMember) {
            staffMember.IsDead = true;

            staffMember.AssociatedVehicle.RemoveStaffMemberFromVehicle(staffMember);
            staffMember.AssociatedVehicle = null;

            staffMember.CurrentStatus = Unit.Status.Injured;

            AppManager.Game.CurrentPlayerData.DismissStaff(staffMember);

            AppManager.EventAggregator.Publish(new EventOccuredMessage(FuneralEvent, staffMember.Name));
        }
    }
}
