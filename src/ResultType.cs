/// <summary>
/// Rows of the town result sequence.
/// </summary>
public enum ResultType
{
    ALLY,
    GOLD,
    WEAPON,
    STAGE,
    ALL,
}
