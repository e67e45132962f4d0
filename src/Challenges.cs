/// <summary>
/// Lists challenge kinds with explicit values one through eight, so zero names none.
/// </summary>
public enum Challenges {
    chainCombo=1,
    calCombo=2,
    fatCombo=3,
    
    eatXMeals=4,
    eatXFood=5,
    
    lastXSeconds=6,
    noVeggiesForXSeconds=7,
    
    totalScore=8
}
