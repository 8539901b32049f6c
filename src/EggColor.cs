/// <summary>
/// Five egg colour values, numbered 0 to 4 in declaration order.
/// </summary>
public enum EggColor
{
    blue = 0,
    green = 1,
    pink = 2,
    orange = 3,
    special = 4,
}
