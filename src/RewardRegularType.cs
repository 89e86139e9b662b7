/// <summary>
/// Numbered in declared order, TIME 0, AD 1, VIDEOAD 2.
/// </summary>
public enum RewardRegularType
{
    TIME, AD, VIDEOAD
}
