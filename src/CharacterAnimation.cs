/// <summary>
/// Lists eleven character animation states, numbered implicitly from zero in declaration order.
/// </summary>
public enum CharacterAnimation {
    attitude,
    eating,
    idleclose,
    idleopen,
    intro,
    sick,
    swallow,
    death,
    mealidle,
    mealshake,
    mealend,
}
