/// <summary>
/// 数数统计: the facade the game reports its account, purchases and upgrades to
/// (LORVOTEC.Collector). Nothing is behind it here: every report is dropped.
/// </summary>
public class TJCollector
{
    public void SetAccount(string account)
    {
    }

    public void SetAccountName(string accountName)
    {
    }

    public void SetAccountType(AccountType accountType)
    {
    }

    public void SetGender(Gender gender)
    {
    }

    public void SetUserLevel(int level)
    {
    }

    public void ProfileSignIn(string account, string type)
    {
    }

    public void ProfileSignOff()
    {
    }

    /// <summary>A purchase: what was bought, how many and the price paid.</summary>
    public void OnPurchase(string item, int count, int price)
    {
    }

    /// <summary>A character after an upgrade: its id, level and skill levels (JSON).</summary>
    public void OnCharacterInfo(string characterID, string level, string skillLevels)
    {
    }

    /// <summary>A mount after an upgrade: its id, level and skill level.</summary>
    public void OnMountInfo(string mountID, string level, string skillLevel)
    {
    }
}
