using UnityEngine;

/// <summary>
/// One mark of a row of rank marks: its sprite shows when the staff member has reached its rank.
/// </summary>
public class RankItem : MonoBehaviour
{
    public Staff.Rank Rank;
    public UISprite RankSprite;

    public void SetRank(Staff staff)
    {
        RankSprite.enabled = staff.StaffRank >= Rank;
    }
}
