/// <summary>
/// MONEY is 0 and CAR is 1; MONEY is the type's default.
/// </summary>
public enum RewardDailyType
{
    MONEY, CAR
}
