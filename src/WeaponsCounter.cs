/// <summary>
/// How many weapons of each type stand on the grid.
/// </summary>
public static class WeaponsCounter
{
    static int[] m_counters = new int[39];

    public static void Add(int type)
    {
        ++m_counters[type];
    }

    public static void ResetCounters()
    {
        m_counters = new int[39];
    }
}
