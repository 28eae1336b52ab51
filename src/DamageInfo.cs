/// <summary>
/// Flags for whether a hit burns or freezes.
/// </summary>
public class DamageInfo
{
    public bool burn;
    public bool freeze;
}
