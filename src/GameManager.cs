/*
 * Keeps the game's persistent state in PlayerPrefs and serves it to the menus and gameplay: money,
 * games played, per-food meal counts and three challenge slots. Awake and Start set up shared
 * scene references, frame rate, audio volumes and the starting unlocks. GetChallenge reads
 * challenges one slot at a time, and it generates and saves a new one when the slot is empty.
 * GenerateChallenge picks a type that no other unfinished slot holds, then scales goal and reward
 * by the tier that RefreshTier computes from the unlocked foods. Achievement progress is sent to
 * GameCenterBinding.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;


public class GameManager : MonoBehaviour
{
    #region Atlasses
    public UIAtlas[] lowResAtlasses;
    public UIAtlas[] highResAtlasses;
    public UIFont[] lowResFonts;
    public UIFont[] highResFonts;
    #endregion

    #region Food Objects
    public FoodDB foodDB;
    public ShopItemDB shopItemDB;
    #endregion

    #region Properties
    /// <summary>
    /// Money lives only in PlayerPrefs; every assignment saves it and refreshes the money label, so
    /// there is no cached copy to keep in sync.
    /// </summary>
    public int Money { 
        get { return PlayerPrefs.GetInt("Money"); }
        set { PlayerPrefs.SetInt("Money", value); UpdateMoneyDisplay(); }
    }

    public int totalGames { get { return PlayerPrefs.GetInt("totalGames"); }
        // Any value of 1 or more reports the achievement again at 100 percent on each assignment.
        set { 
            if (value >= 1)
                GameCenterBinding.reportAchievement("nextlevelgaming", 100f); 
            PlayerPrefs.SetInt("totalGames", value); }
    }
    #endregion

    #region Achievements
    /// <summary>
    /// Counts meals eaten per food under "stat-&lt;food&gt;" and reports progress for four foods
    /// towards 50. Below 50, integer math floors the percent: 7 meals gives 7*100/50 = 14. From 50
    /// on it reports 100 every time. Other food names are only counted.
    /// </summary>
    public void mealEaten(string food) {
        int val = PlayerPrefs.GetInt("stat-" + food, 0) + 1;
        PlayerPrefs.SetInt("stat-" + food, val);
        if (val >= 50)
        {
            switch (food)
            {
                case "turbacon":
                    GameCenterBinding.reportAchievement("birdsinapig", 100f);
                    break;
                case "meatCthulhu":
                    GameCenterBinding.reportAchievement("depths", 100f);
                    break;
                case "sloppyBurger":
                    GameCenterBinding.reportAchievement("bun", 100f);
                    break;
                case "superSloppySundae":
                    GameCenterBinding.reportAchievement("icecream", 100f);
                    break;
            }
        }

        else
        {
            switch (food)
            {
                case "turbacon":
                    GameCenterBinding.reportAchievement("birdsinapig", (float)(val*100/50));
                    break;
                case "meatCthulhu":
                    GameCenterBinding.reportAchievement("depths", (float)(val * 100 / 50));
                    break;
                case "sloppyBurger":
                    GameCenterBinding.reportAchievement("bun", (float)(val * 100 / 50));
                    break;
                case "superSloppySundae":
                    GameCenterBinding.reportAchievement("icecream", (float)(val * 100 / 50));
                    break;
            }
        }
        
    }
    #endregion

    #region MonoBehaviour Methods
    void Awake()
    {
        // The device prefab is parented under PermanentStuff, and the Find calls that follow fill
        // the static GameReferences, so those scene objects must exist when this Awake runs.
        GameObject dev = (GameObject)Instantiate(Resources.Load("Devices/Android"));
        dev.transform.parent = GameObject.Find("PermanentStuff").transform;
        GameReferences.MenuCamera = GameObject.Find("UI Camera");
        GameReferences.audioController = GameObject.Find("AudioController").GetComponent<AudioController>();
        GameReferences.BackgroundCamera = GameObject.Find("Background Camera");
        Application.targetFrameRate = 40;
        Input.multiTouchEnabled = false;
        ResizeOrthographic();
        ManageAudio();
        // The kitchen item is unlocked on every launch, not only the first.
        shopItemDB.UnlockItem("kitchen");
    }
    
    void Start()
    {
        VerifyFirstLaunch();
        StartGamingNetwork();
        FlurryBinding.startSession("YOUR_FLURRY_API_KEY");
        HOTween.Init(true, false, false);
    }

    void StartGamingNetwork() {
        
    }

    void VerifyFirstLaunch() {
        // An unlocked bacon marks a profile that has already launched; otherwise the starting
        // foods and the none swag item are unlocked.
        if (!foodDB.GetFood("bacon").unlocked)
        {
            foodDB.SetFoodUnlocked("bacon");
            foodDB.SetFoodUnlocked("gayBacon");
            foodDB.SetFoodUnlocked("steak");
            foodDB.SetFoodUnlocked("turbacon");
            shopItemDB.UnlockItem("none");
        }
    }

    void Update()
    {
    }
    #endregion

    #region Audio & Graphics
    void ManageAudio()
    {
        SingletonMonoBehaviour<AudioController>.Instance.PlayWithZeroVolume = true;
        // Both settings default to 1 when missing, so a new player has sound and music on; a
        // stored 0 mutes sounds, powerups and combos together.
        if (PlayerPrefs.GetInt("sounds", 1) == 0)
        {
            AudioController.SetCategoryVolume("sounds", 0);
            AudioController.SetCategoryVolume("powerups", 0);
            AudioController.SetCategoryVolume("combos", 0);
        }
        else {
            AudioController.SetCategoryVolume("sounds", 1);
            AudioController.SetCategoryVolume("powerups", 1);
            AudioController.SetCategoryVolume("combos", 1);
        }

        if (PlayerPrefs.GetInt("music", 1) == 0)
            AudioController.SetCategoryVolume("music", 0);
        else
            AudioController.SetCategoryVolume("music", 1);
    }

    void ResizeOrthographic()
    {
    }

    public void ResizeBackgroundCamera()
    {
        // Scales the height to a view 960 units wide: a 960x640 screen gives 960/960*320 = 320,
        // the field's start value, and a 640x960 screen gives 1.5*480 = 720.
        backgroundOrthographicSize = Mathf.RoundToInt(960f / Screen.width * (Screen.height / 2f));
        GameReferences.BackgroundCamera.camera.orthographicSize = backgroundOrthographicSize;
    }

    public int backgroundOrthographicSize = 320;
    #endregion

    #region GUI
    public void UpdateMoneyDisplay()
    {
        // The label exists only in some scenes; when it is absent, the update is skipped.
        GameObject label = GameObject.Find("MoneyTabAnchor/MoneyTab/TotalMoneyLabel");
        if (label != null)
            label.GetComponent<UILabel>().text = Money.ToString();
    }
    #endregion

    #region Functional
    public bool Buyable()
    {
        // True when any of the food, swag or fs shops reports something buyable with the current
        // money.
        if (foodDB.Buyable(Money) || shopItemDB.BuyableIn(ShopClass.swag, Money) || shopItemDB.BuyableIn(ShopClass.fs, Money))
            return true;
        else
            return false;
    }
    public bool BuyableIn(ShopClass menu)
    {
        switch (menu)
        {
            case ShopClass.food:
                return foodDB.Buyable(Money);
            case ShopClass.fs:
                return shopItemDB.BuyableIn(ShopClass.fs, Money);
            case ShopClass.swag:
                return shopItemDB.BuyableIn(ShopClass.swag, Money);
        }

        // Any other ShopClass value has nothing to buy.
        return false;
    }
    #endregion

    #region Enums to String
    public string EnumToString(Foods food) {
        // Display names used in challenge text. PrintChallengeInfo adds the plural s, and any
        // Foods value not listed reads as meal.
        switch (food)
        {
            case Foods.bacon:
                return "bacon";
            case Foods.gayBacon:
                return "gay bacon";
            case Foods.steak:
                return "steak";
            case Foods.pizza:
                return "pizza";
            case Foods.hamburger:
                return "hamburger";
            case Foods.sausage:
                return "dog";
            case Foods.cookieMaki:
                return "cookie maki";
            case Foods.doubleKNigiri:
                return "double K nigiri";
            case Foods.baconWeave:
                return "bacon weave";
            case Foods.poutine:
                return "poutine";
            case Foods.holyBacon:
                return "holy bacon";
            case Foods.meatCthulhu:
                return "Meat Cthulhu";
            case Foods.sloppyBurger:
                return "Quarterback Burger";
            case Foods.superSloppySundae:
                return "Super Sloppy Sundae";
            case Foods.turbacon:
                return "Turbacon";
            default:
                return "meal";
        }
    }
    #endregion

    #region Challenges
    /// <summary>
    /// Difficulty tier from 1 to 3, used by GenerateChallenge; only RefreshTier changes it.
    /// </summary>
    int tier = 1;
    /// <summary>
    /// Sums calories + fat*10 over unlocked foods to choose the difficulty tier for new challenges.
    /// The tier starts at 1 and is not saved, so it must be refreshed before challenges are
    /// generated if higher tiers should apply.
    /// </summary>
    public void RefreshTier()
    {
        int score = 0; // the higher, the better the food, well not really, but you get the idea
        foreach(FoodItem f in foodDB.Foods) {
            if (f.unlocked)
                score += Mathf.RoundToInt(f.calories + f.fat * 10);
        }

        // A score of 1499 stays tier 1, 1500 to 3999 is tier 2, and 4000 and up is tier 3. One
        // unlocked food with 300 calories and 20 fat adds 300 + 20*10 = 500.
        if (score < 1500)
        {
            tier = 1;
            Debug.Log("Current tier; " + tier);
            return;
        }

        if (score >= 1500 && score < 4000)
        {
            tier = 2;
            Debug.Log("Current tier; " + tier);
            return;
        }

        if (score >= 4000)
        {
            tier = 3;
            Debug.Log("Current tier; " + tier);
            return;
        }

    }
    public void SetChallenge(int slot, Challenges challenge, int param, int val, string printableDescription, int done, int reward)
    {
        // Each slot from 1 to 3 owns six keys named "challenge-<slot><field>", such as
        // "challenge-2done"; ChallengeMonitor writes the same done key.
        if (slot > 0 && slot < 4)
        {
            // param is stored under the param key and val under the val key. GetChallenge passes
            // goal and param in those positions and reads them back the same way, so goal
            // round-trips through the param key.
            PlayerPrefs.SetInt("challenge-" + slot + "name", (int)challenge);
            PlayerPrefs.SetInt("challenge-" + slot + "param", param);
            PlayerPrefs.SetInt("challenge-" + slot + "val", val);
            PlayerPrefs.SetInt("challenge-" + slot + "done", done);
            PlayerPrefs.SetInt("challenge-" + slot + "reward", reward);
            PlayerPrefs.SetString("challenge-" + slot + "printable", printableDescription);
        }
        else
        {
            Debug.LogError("Slot is invalid -- Must be between 1 and 3 inclusively");
            return;
        }
    }

    public challengeData GetChallenge(int slot)
    {
        challengeData cData = new challengeData();

        if (slot > 0 && slot < 4)
        {
            // A missing key returns -1, and both -1 and -10 count as an empty slot, so storing
            // either value makes the next read generate a fresh challenge.
            int alreadySet = PlayerPrefs.GetInt("challenge-" + slot + "name", -1);
            if (alreadySet != -1 && alreadySet != -10)
            {
                cData.challenge = (Challenges)PlayerPrefs.GetInt("challenge-" + slot + "name", -1);
                cData.goal = PlayerPrefs.GetInt("challenge-" + slot + "param");
                cData.param = PlayerPrefs.GetInt("challenge-" + slot + "val");
                cData.done = PlayerPrefs.GetInt("challenge-" + slot + "done");
                cData.reward = PlayerPrefs.GetInt("challenge-" + slot + "reward");
                cData.printableDescription = PlayerPrefs.GetString("challenge-" + slot + "printable");
            }
            else
            {
                // The new challenge is saved at once, so later reads of this slot return the same
                // challenge until the slot is emptied.
                cData = GenerateChallenge(slot);
                SetChallenge(slot, cData.challenge, cData.goal, cData.param, cData.printableDescription, cData.done, cData.reward);
            }
        }
        else
        {
            // For a slot outside 1 to 3, the default challengeData built above is returned.
            Debug.LogError("Slot is invalid -- Must be between 1 and 3 inclusively");
        }
        return cData;
    }

    public challengeData GenerateChallenge(int slot)
    {
        // Starts from every Challenges value and removes the types held by other unfinished slots,
        // so no two open slots share a type; finished slots block nothing.
        List<Challenges> challengesPossibles = new List<Challenges>((Challenges[])System.Enum.GetValues(typeof(Challenges)));

        for (int i = 1; i < 4; i++)
        {
            // Only slots with a stored type are checked, so the GetChallenge calls here read saved
            // data and never generate in turn.
            if (i != slot && PlayerPrefs.GetInt("challenge-" + i + "name", -10) != -10 && PlayerPrefs.GetInt("challenge-" + i + "name", -10) != -1)
            {
                if (GetChallenge(i).done == 0)
                    challengesPossibles.Remove(GetChallenge(i).challenge);
            }
        }

        challengeData cData = new challengeData();
        // Integer Random.Range excludes its upper bound, so each remaining type has equal odds.
        // The same holds for each goal range below: Random.Range(5, 8) gives 5, 6 or 7.
        cData.challenge = challengesPossibles[Random.Range(0,challengesPossibles.Count)];

        switch (cData.challenge)
        {
            case Challenges.calCombo:
                switch (tier)
                {
                    case 1:
                        cData.goal = Random.Range(5000, 15000);
                        // Example: a goal of 9000 gives RoundToInt(9) * 2 = 18, which the rounding
                        // after the switch lowers to 15.
                        cData.reward = Mathf.RoundToInt(cData.goal*0.001f)*2;
                        break;
                    case 2:
                        cData.goal = Random.Range(20000, 50000);
                        cData.reward = Mathf.RoundToInt(cData.goal*0.01f);
                        break;
                    case 3:
                        cData.goal = Random.Range(50000, 100000);
                        cData.reward = Mathf.RoundToInt(cData.goal*0.01f);
                        break;
                }
                break;
            case Challenges.chainCombo:
                switch (tier)
                {
                    case 1:
                        cData.goal = Random.Range(5, 8);
                        cData.reward = cData.goal*2;
                        break;
                    case 2:
                        cData.goal = Random.Range(5, 12);
                        cData.reward = cData.goal * 2;
                        break;
                    case 3:
                        cData.goal = Random.Range(10, 20);
                        cData.reward = cData.goal * 2;
                        break;
                }
                break;
            case Challenges.eatXFood:
                // food is meat && food unlocked

                FoodItem meat = foodDB.GetUnlocked(FoodType.meat)[Random.Range(0, foodDB.GetUnlocked(FoodType.meat).Length)];
                cData.param = (int)System.Enum.Parse(typeof(Foods), meat.foodName.ToString());

                switch (tier)
                {
                    case 1:
                        cData.goal = Random.Range(25, 50);
                        cData.reward = Mathf.RoundToInt(cData.goal);
                        break;
                    case 2:
                        cData.goal = Random.Range(20, 40);
                        cData.reward = Mathf.RoundToInt(cData.goal*2);
                        break;
                    case 3:
                        cData.goal = Random.Range(20, 35);
                        cData.reward = Mathf.RoundToInt(cData.goal*2);
                        break;
                }

                break;
            case Challenges.eatXMeals:
                cData.goal = Random.Range(2, 3);
                FoodItem meal = foodDB.GetUnlocked(FoodType.meal)[Random.Range(0, foodDB.GetUnlocked(FoodType.meal).Length)];
                cData.param = (int)System.Enum.Parse(typeof(Foods), meal.foodName.ToString());

                switch (tier)
                {
                    case 1:
                        cData.goal = Random.Range(1, 2);
                        // Meal rewards scale with the chosen meal's calories: 2000 calories at
                        // tier 1 with a goal of 1 gives 2000*0.25*1 = 500.
                        cData.reward = Mathf.RoundToInt(meal.calories*0.25f*cData.goal);
                        break;
                    case 2:
                        cData.goal = Random.Range(1, 3);
                        cData.reward = Mathf.RoundToInt(meal.calories * 0.3f * cData.goal);
                        break;
                    case 3:
                        cData.goal = Random.Range(2, 3);
                        cData.reward = Mathf.RoundToInt(meal.calories * 0.35f * cData.goal);
                        break;
                }
                break;
            case Challenges.fatCombo:
                switch (tier)
                {
                    case 1:
                        cData.goal = Random.Range(60, 180);
                        // Example: a goal of 100 gives RoundToInt(15) = 15, already a multiple of
                        // 5.
                        cData.reward = Mathf.RoundToInt(cData.goal*0.15f);
                        break;
                    case 2:
                        cData.goal = Random.Range(300, 500);
                        cData.reward = Mathf.RoundToInt(cData.goal*0.1f);
                        break;
                    case 3:
                        cData.goal = Random.Range(500, 1000);
                        cData.reward = Mathf.RoundToInt(cData.goal*0.1f);
                        break;
                    }
                break;
            case Challenges.lastXSeconds:
                switch (tier)
                {
                    case 1:
                        cData.goal = Random.Range(20, 45);
                        cData.reward = Mathf.RoundToInt(cData.goal*1);
                        break;
                    case 2:
                        cData.goal = Random.Range(22, 40);
                        cData.reward = Mathf.RoundToInt(cData.goal*1);
                        break;
                    case 3:
                        cData.goal = Random.Range(25, 50);
                        cData.reward = Mathf.RoundToInt(cData.goal*1);
                        break;
                }
                break;
            case Challenges.noVeggiesForXSeconds:
                switch (tier)
                {
                    case 1:
                        // All three tiers use the same 30 to 89 second range and a 1.5 multiplier:
                        // 60 seconds gives 90, which stays 90 after rounding.
                        cData.goal = Random.Range(30, 90);
                        cData.reward = Mathf.RoundToInt(cData.goal*1.5f);
                        break;
                    case 2:
                        cData.goal = Random.Range(30, 90);
                        cData.reward = Mathf.RoundToInt(cData.goal*1.5f);
                        break;
                    case 3:
                        cData.goal = Random.Range(30, 90);
                        cData.reward = Mathf.RoundToInt(cData.goal*1.5f);
                        break;
                }
                break;
            case Challenges.totalScore:
                switch (tier)
                {
                    case 1:
                        cData.goal = Random.Range(25000, 60000);
                        // Example: 40000 points at tier 1 gives 40, already a multiple of 5.
                        cData.reward = Mathf.RoundToInt(cData.goal* 0.001f);
                        break;
                    case 2:
                        cData.goal = Random.Range(60000, 120000);
                        cData.reward = Mathf.RoundToInt(cData.goal* 0.0025f);
                        break;
                    case 3:
                        cData.goal = Random.Range(100000, 200000);
                        cData.reward = Mathf.RoundToInt(cData.goal* 0.0035f);
                        break;
                }
                break;
        }

        // reward/5 is integer division, so the reward drops to a multiple of 5: 23 becomes 20, and
        // 4 becomes 0, which the next check raises to the minimum of 5.
        cData.reward = Mathf.RoundToInt(cData.reward/5)*5;
        if (cData.reward == 0)
            cData.reward = 5;

        // The description is built once here and saved with the challenge; it is not rebuilt when
        // read back.
        cData.printableDescription = PrintChallengeInfo(cData);
        cData.done = 0;
        return cData;
    }

    public void SetChallengeComplete(int slot) {
        // Writes the same done key as ChallengeMonitor.ReportDone; once it is set, this slot no
        // longer blocks its type in GenerateChallenge.
        PlayerPrefs.SetInt("challenge-" + slot + "done", 1);
    }

    public string PrintChallengeInfo(challengeData cData) {
        string message = string.Empty;

        switch (cData.challenge)
        {
            case Challenges.calCombo:
                message = string.Format("{0} cals combo", cData.goal);
                break;
            case Challenges.chainCombo:
                message = string.Format("Combo of {0}", cData.goal);
                break;
            case Challenges.eatXFood:
                // Example: a goal of 30 with param Foods.steak gives "Eat 30 steaks".
                message = string.Format("Eat {0} {1}s", cData.goal, EnumToString((Foods)cData.param));
                break;
            case Challenges.eatXMeals:
                message = string.Format("Eat {0} {1}s", cData.goal, EnumToString((Foods)cData.param));
                break;
            case Challenges.fatCombo:
                message = string.Format("{0}g of fat combo", cData.goal);
                break;
            case Challenges.lastXSeconds:
                message = string.Format("Survive for {0} seconds", cData.goal);
                break;
            case Challenges.noVeggiesForXSeconds:
                message = string.Format("Full health for {0} seconds ", cData.goal);
                break;
            case Challenges.totalScore:
                message = string.Format("Score {0} pts", cData.goal);
                break;
        }

        return message;
    }

    public challengeData[] GetChallenges() {
        // Index i-1 holds slot i; reading an empty slot generates and saves its challenge.
        challengeData[] cDataReturn = new challengeData[3];

        for (int i = 1; i < 4; i++)
        {
            cDataReturn[i-1] = GetChallenge(i);
        }
        
        return cDataReturn;
    }
    #endregion

    #region Achievements
    public void CheckSwagAchievements(Swag activeSwag) {
        // Only five swag values report an achievement; every other value reports nothing.
        switch (activeSwag)
        {
            case Swag.mtl:
                GameCenterBinding.reportAchievement("homeboy", 100f);
                break;
            case Swag.deadlyKombat:
                GameCenterBinding.reportAchievement("flawlessvictory", 100f);
                break;
            case Swag.ganache:
                GameCenterBinding.reportAchievement("whadup", 100f);
                break;
            case Swag.gentleman:
                GameCenterBinding.reportAchievement("likeasir", 100f);
                break;
            case Swag.JD:
                GameCenterBinding.reportAchievement("smart", 100f);
                break;
        }
    }

    public void CheckBGAchievements() {
        // A missing background key reads as 0 and is matched like any stored value.
        switch ((Backgrounds)PlayerPrefs.GetInt("background", 0))
        {
                case Backgrounds.deadmau5:
                    GameCenterBinding.reportAchievement("umadbro", 100f);
                    break;
                case Backgrounds.liveshow:
                    GameCenterBinding.reportAchievement("alive", 100f);
                    break;
        }
    }
    #endregion

}
