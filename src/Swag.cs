/// <summary>
/// Six swag values, with none at zero as the default.
/// </summary>
public enum Swag{
    none,
    ganache,
    JD,
    deadlyKombat,
    mtl,
    gentleman,
}
