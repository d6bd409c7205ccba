/*
 * A tooltip variant that keeps a text per UnitCommand in a dictionary through AddTooltipText; its
 * InitTooltip and SetTooltip pass straight through to ShowTooltip.
 */
using System.Collections.Generic;

public class ShowEquipmentItemTooltip : ShowTooltip
{
    private Dictionary<UnitCommand, string> _commandTooltipTexts = new Dictionary<UnitCommand, string>();

    public void AddTooltipText(UnitCommand command, string text)
    {
        _commandTooltipTexts.AddOrSet(command, text);
    }

    protected override void InitTooltip()
    {
        base.InitTooltip();
    }

    public override void SetTooltip(string text, int maxWidth = 0, int lineCount = 1)
    {
        base.SetTooltip(text, maxWidth, lineCount);
    }
}
