/// <summary>
/// Seventeen sound identifiers valued implicitly; eatfood1–eatfood6 hold 5–10 and fling1–fling5
/// hold 11–15.
/// </summary>
public enum Sounds {
    eatveggie_bird,
    pwrup_chocolate,
    pwrup_grenache,
    pwrup_jackandloco,
    pwrup_locoend,
    eatfood1,
    eatfood2,
    eatfood3,
    eatfood4,
    eatfood5,
    eatfood6,
    fling1,
    fling2,
    fling3,
    fling4,
    fling5,
    boing,
}
