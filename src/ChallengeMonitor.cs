/// <summary>
/// Tracks one saved challenge slot during play and marks it complete when game events meet its
/// goal. The constructor copies the stored values and subscribes one handler to a Messenger event
/// chosen by the challenge type: combo events for the combo challenges, food events for the eating
/// ones, timer events for the time ones and the final score for totalScore. Each handler returns at
/// once when done is set, and ReportDone sets it once, updates the slot in the gameplay UI and
/// writes the same "challenge-&lt;slot&gt;done" key that GameManager reads back.
/// </summary>
public class ChallengeMonitor
{
    public Challenges challenge;
    public int slot;
    public int goal;
    public int param;
    public int reward;
    public bool done;
    private GameplayController controller;

    public ChallengeMonitor(int _slot, Challenges _challenge, int _goal, int _param, int _reward, int _done, GameplayController _controller)
    {
        this.slot = _slot;
        this.challenge = _challenge;
        this.goal = _goal;
        this.param = _param;
        this.controller = _controller;
        this.reward = _reward;
        this.done = _done == 1 ? true : false;
        SetupChallenge();
    }

    void SetupChallenge()
    {
        switch (challenge)
        {
            case Challenges.calCombo:
                Messenger.AddListener<comboData>("comboDone", comboDone);
                break;

            case Challenges.chainCombo:
                Messenger.AddListener<comboData>("comboDone", comboDone);
                break;

            case Challenges.eatXFood:
                Messenger.AddListener<Foods, int>("foodEaten", foodEaten);
                break;

            case Challenges.eatXMeals:
                Messenger.AddListener<Foods, int>("foodEaten", foodEaten);
                break;

            case Challenges.fatCombo:
                Messenger.AddListener<comboData>("comboDone", comboDone);
                break;

            case Challenges.lastXSeconds:
                Messenger.AddListener<int, int>("timeElapsed", timeElapsed);
                break;

            case Challenges.noVeggiesForXSeconds:
                Messenger.AddListener<int, int>("timeElapsed", timeElapsed);
                break;

            case Challenges.totalScore:
                Messenger.AddListener<int>("finalScore", finalScore);
                break;
        }
    }

    /// <summary>
    /// The done guard means the UI call and the save happen only once per challenge, even if
    /// several later events also pass the goal.
    /// </summary>
    public void ReportDone()
    {
        if (done)
            return;

        done = true;
        controller.GameplayUI.SetChallengeDone(this.slot);
        UnityEngine.PlayerPrefs.SetInt("challenge-" + this.slot + "done", 1);
    }

    //comboDone
    void comboDone(comboData cData)
    {
        if (done)
            return;

        switch (challenge)
        {
            case Challenges.calCombo:
                if (cData.comboCalories >= goal)
                    ReportDone();
                break;
            case Challenges.chainCombo:
                if (cData.comboCount >= goal)
                    ReportDone();
                break;
            case Challenges.fatCombo:
                if (cData.comboFat >= goal)
                    ReportDone();
                break;
        }
    }

    void foodEaten(Foods food, int amount) {
        if (done)
            return;

        // param holds the target food as its Foods enum value, so other foods never count,
        // whatever the amount.
        if ((int)food == param && amount >= goal)
            ReportDone();

    }

    void finalScore(int score) {
        if (done)
            return;

        if (score >= goal)
            ReportDone();
    }

    void timeElapsed(int seconds, int lives) {
        if (done)
            return;

        // For noVeggiesForXSeconds the time goal only counts while lives is 0; lastXSeconds needs
        // only the elapsed seconds.
        if (challenge == Challenges.noVeggiesForXSeconds && seconds >= goal && lives == 0)
            ReportDone();

        if (challenge == Challenges.lastXSeconds && seconds >= goal)
            ReportDone();
    }
}
