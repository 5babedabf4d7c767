/// <summary>
/// The player's dollars and euros; euros buy weapon upgrades.
/// </summary>
public static class PlayerMoney
{
    public const int START_DOLLARS = 75;

    static int m_dollars = START_DOLLARS;
    static int m_euros = 0;

    public static int GetDollars()
    {
        return m_dollars;
    }

    public static int GetEuros()
    {
        return m_euros;
    }

    public static void LoadMoney(int dollars, int euros)
    {
        m_dollars = dollars;
        m_euros = euros;
    }

    public static void ResetMoney()
    {
        m_dollars = START_DOLLARS;
        m_euros = 0;
    }

    public static void ZeroEuros()
    {
        m_euros = 0;
    }

    /// <summary>
    /// Takes the euros only when there are enough of them.
    /// </summary>
    public static bool SpendEuros(int euros)
    {
        if (m_euros < euros)
        {
            return false;
        }

        m_euros -= euros;
        return true;
    }
}
