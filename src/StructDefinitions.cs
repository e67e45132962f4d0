/// <summary>
/// Plain value-type records for a challenge's settings and for combo totals; assignment copies
/// every field.
/// </summary>
public struct challengeData {
    public Challenges challenge;
    public int goal;
    public int param;
    public string printableDescription;
    public int reward;
    public int done;
}

public struct comboData {
    public int comboFat;
    public int comboCalories;
    public int comboCount;
    public string comboFood;
}
