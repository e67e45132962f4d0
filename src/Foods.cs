/// <summary>
/// Food categories: meat, veggie and meal, valued zero to two.
/// </summary>
public enum FoodType {
	meat,
	veggie,
    meal,
}

/// <summary>
/// Explicit values form bands 1–11, 100–102 and 200–203; zero is unnamed.
/// </summary>
public enum Foods{
    
    bacon=1,
    gayBacon=2,
    steak=3,
    pizza=4,
    hamburger=5,
    sausage=6,
    cookieMaki=7,
    doubleKNigiri=8,
    baconWeave=9,
    poutine=10,
    holyBacon=11,
    
    carrot=100,
    brocoli=101,
    turnip=102,
    
    turbacon=200,
    meatCthulhu=201,
    sloppyBurger=202,
    superSloppySundae=203,
}
