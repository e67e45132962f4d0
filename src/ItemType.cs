/// <summary>
/// Item categories hat, live and background, with implicit values zero to two.
/// </summary>
public enum ItemType{
    hat,
    live,
    background,
}
