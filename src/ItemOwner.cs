/// <summary>
/// Two item owner values, implicitly zero and one in declaration order.
/// </summary>
public enum ItemOwner {
    harley,
    musclesGlasses,
}
