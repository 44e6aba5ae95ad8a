/// <summary>
/// Gold transfers between nations.
/// </summary>
public class EconomyManager
{
    public static EconomyManager Instance = new EconomyManager();

    /// <summary>
    /// Moves amount gold from one nation to another. A nation can never have less than 1 gold, so
    /// the transfer is refused (false) when the payer would drop below 1.
    /// </summary>
    public bool TransferGoldBetweenNations(Nation from, Nation to, int amount)
    {
        if (from.gold - amount < 1)
            return false;

        from.gold -= amount;
        from.goldf -= amount;
        to.gold += amount;
        to.goldf += amount;
        return true;
    }
}
