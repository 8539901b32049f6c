/// <summary>
/// Four egg pattern values, numbered 0 to 3 in declaration order.
/// </summary>
public enum EggPattern
{
    flowers = 0,
    hatching = 1,
    stripes = 2,
    flags = 3,
}
