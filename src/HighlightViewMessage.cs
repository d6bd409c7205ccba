/*
 * Carries a unit and whether its view's highlight should be switched on (true) or off (false).
 */
namespace Assets.Scripts.Messages
{
    public class HighlightViewMessage
    {
        public HighlightViewMessage(Unit relatedUnit, bool activateHighlight)
        {
            RelatedUnit = relatedUnit;
            ActivateHighlight = activateHighlight;
        }

        public Unit RelatedUnit { get; private set; }

        public bool ActivateHighlight { get; private set; }
    }
}
