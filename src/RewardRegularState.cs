/// <summary>
/// CLAIM is 0, LOADING 1, TIMER 2; reordering members changes these numbers.
/// </summary>
public enum RewardRegularState
{
    CLAIM, LOADING, TIMER
}
