/// <summary>
/// CONSUMABLE is 0, so it is this type's default value.
/// </summary>
public enum SKUType
{
    CONSUMABLE, NON_CONSUMABLE
}
