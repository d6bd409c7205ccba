/*
 * Immediate-mode panel that queues rank-up messages and lets the player pick one of two talents
 * for the most recently queued upgrade. It subscribes to state changes and rank-ups in Awake and
 * unsubscribes in OnDestroy. State changes enable the component only in the map and station
 * states, and Unity does not call OnGUI on a disabled component. Choosing a talent applies it to
 * the receiving staff and removes that upgrade, so the next-latest upgrade, if any, is shown on a
 * later pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class FirefighterTalentGUI : MonoBehaviour
{
    private Fragment.ISubscription<Fragment.StateChangedMessage> _stateChangedSubscription;
    private Fragment.ISubscription<Fragment.RankUpMessage> _rankUpSubscription;
    private List<RankUpgrade> _rankUpgrades;

    private void Awake()
    {
        _stateChangedSubscription = AppManager.EventAggregator.Subscribe<Fragment.StateChangedMessage>(HandleStateChanged, false);
        _rankUpSubscription = AppManager.EventAggregator.Subscribe<Fragment.RankUpMessage>(HandleRankUpMessage, false);

        _rankUpgrades = new List<RankUpgrade>();
    }

    private void OnDestroy()
    {
        AppManager.EventAggregator.UnSubscribe<Fragment.StateChangedMessage>(_stateChangedSubscription);
        AppManager.EventAggregator.UnSubscribe<Fragment.RankUpMessage>(_rankUpSubscription);
    }

    private void OnGUI()
    {
        if (_rankUpgrades == null ||
            _rankUpgrades.Count == 0)
        {
            return;
        }

        //Get last rank upgrade
        RankUpgrade rankUp = _rankUpgrades[_rankUpgrades.Count - 1];
        Staff affectedFirefighter = rankUp.ReceivingStaff;

        // The prompt is built from a literal string plus the staff name, while the talent buttons
        // use localization keys.
        string info = "Firefighter " + affectedFirefighter.Name + " has gained a rank! Choose a talent for them: ";

        // Fixed screen area at x 0, y 300, sized 500 by 500 pixels.
        GUILayout.BeginArea(new Rect(0, 300, 500, 500));

        GUILayout.Label(info);

        if (GUILayout.Button(LocalizationHelper.Get(rankUp.Talent1.Name).ToUpper() + "\n" + LocalizationHelper.Get(rankUp.Talent1.Description)))
        {
            affectedFirefighter.ApplyTalent(rankUp.Talent1);
            // Removal is by reference, so only this upgrade leaves the queue and older queued ones
            // remain for later passes.
            _rankUpgrades.Remove(rankUp);
        }

        if (GUILayout.Button(LocalizationHelper.Get(rankUp.Talent2.Name).ToUpper() + "\n" + LocalizationHelper.Get(rankUp.Talent2.Description)))
        {
            affectedFirefighter.ApplyTalent(rankUp.Talent2);
            _rankUpgrades.Remove(rankUp);
        }

        // End
        GUILayout.EndArea();
    }

    private void HandleStateChanged(Fragment.StateChangedMessage message)
    {
        // Every other state disables the component, hiding the panel while the queue is kept.
        if (message.NewState == GameState.Type.Map || message.NewState == GameState.Type.Station)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
    }

    private void HandleRankUpMessage(Fragment.RankUpMessage message)
    {
        // Upgrades keep queuing while the component is disabled, because the subscription lasts
        // until OnDestroy.
        _rankUpgrades.Add(message.RankUp);
    }
}
