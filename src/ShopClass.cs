/// <summary>
/// Four shop categories, valued implicitly zero to three in declaration order.
/// </summary>
public enum ShopClass {
    swag,
    crew,
    food,
    fs,
}
