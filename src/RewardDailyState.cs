/// <summary>
/// Four values numbered 0 to 3 in declared order, RECEIVED first.
/// </summary>
public enum RewardDailyState
{
    RECEIVED, LOCKED, CLAIM, TIMER
}
