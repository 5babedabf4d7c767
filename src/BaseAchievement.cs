using System.Collections.Generic;

/// <summary>
/// The order in which the 120 story achievements are offered, and the next one to offer.
/// </summary>
public class BaseAchievement
{
    public const int TOTAL = 120;

    public static readonly List<int> ACHIEVEMENTS_ORDER = CreateOrder();

    public static int NEXT_ID = 0;

    static List<int> CreateOrder()
    {
        List<int> order = new List<int>();
        for (int i = 0; i < TOTAL; ++i)
        {
            order.Add(i);
        }
        return order;
    }

    public static void InitNEXT_ID()
    {
        NEXT_ID = GameSave.GetNextAchievementId(NEXT_ID);
    }

    public static void ResetNextID()
    {
        NEXT_ID = 0;
    }
}
