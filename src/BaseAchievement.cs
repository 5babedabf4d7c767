using System.Collections.Generic;

/// <summary>
/// The order in which the 120 story achievements are offered, and the next one to offer.
/// </summary>
public class BaseAchievement
{
    public const int TOTAL = 120;

    public static readonly List<int> ACHIEVEMENTS_ORDER = CreateOrder();

    private static int m_nextId = 0;

    static List<int> CreateOrder()
    {
        List<int> order = new List<int>();
        for (int i = 0; i < TOTAL; ++i)
        {
            order.Add(i);
        }
        return order;
    }

    public static void InitNextID()
    {
        m_nextId = GameSave.GetNextAchievementId(m_nextId);
    }

    public static void ResetNextID()
    {
        m_nextId = 0;
    }
}
