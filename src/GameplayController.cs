/*
 * Runs one round of the game and its meal bonus mode. The GameState setter is the hub: entering
 * playing from any state except paused or mealtime calls StartPlayingState, which resets the
 * score, lives, stats and challenge monitors and starts the Invoke timers that launch foods,
 * powerups and meals. FixedUpdate moves the hook so it grabs and drops foods. ProcessFood scores
 * meat through the combo fields, costs a life for each veggie and applies powerups. StartMeal and
 * EndMeal switch to and from a timed tapping mode. StartPlayingState must run before ProcessFood,
 * EndCombo or EndMeal, because it creates the stats and FoodsEaten dictionaries they write to.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameplayController : MonoBehaviour {

	private int renderQueueIncrement = 1;
	
	#region Public properties

	// The gameplay state
	private GameplayState gameState;
	/// <summary>
	/// Each assignment runs side effects chosen by the old and new state. The backing field is
	/// written last, so the checks and the switch still see the previous state. Leaving playing for
	/// any state other than paused or mealtime stops spawning and powerups.
	/// </summary>
	public GameplayState GameState {
		get {
			return gameState;
		}
		set {
			
			if (value != GameplayState.playing && gameState == GameplayState.playing) {
				if (value != GameplayState.paused && value != GameplayState.mealtime) { //Paused and Meal are both special states that would just pause the thing for a small time
					StopPlayingState ();
				}
			}
			
			switch (value) {
				case GameplayState.playing:
					Time.timeScale = 1;
					// Example: going from paused to playing only puts timeScale back to 1, and
					// play carries on. Going from endscreen to playing runs StartPlayingState,
					// which resets lives, score and timers for a new round.
					if (gameState != GameplayState.paused && gameState != GameplayState.mealtime) {
						StartPlayingState();
					}
					break;
				
				case GameplayState.mealtime:
					StopSpawning();
					break;
					
				case GameplayState.paused:
					Time.timeScale = 0;
					break;
				
				case GameplayState.endscreen:
					Character.GetComponent<Character>().AnimState = CharacterAnimation.death;
					// The Lives setter reaches this case when lives fall to zero. EndGame runs one
					// second of scaled time later, after the death animation has started.
					Invoke ("EndGame", 1f);
					break;
			}
			
			gameState = value;
		}
	}

	// Food screen
	public GameObject hook;
	public GameObject Character;
	public GameplayUI GameplayUI;
	private GameObject EndScreen;
	private GameObject Background;

	// Assigned foods
	public GameObject[] meats;
	public GameObject[] veggies;
	public GameObject[] powerups;
	public GameObject[] meals;
		
	// Stat keeping
	private Dictionary<string,string> stats;
	/// <summary>
	/// Created in Start only when the ganache swag is active. It holds the hinge joints that
	/// HandleHook adds to foods so they hang from the hook.
	/// </summary>
	private List<HingeJoint> ganacheAttached;
	private int _calories;
	/// <summary>
	/// The setter pushes each new value to the UI counter. Assign through the property rather than
	/// the field so the display stays in step.
	/// </summary>
	private int Calories {
		get { return _calories; }
		set {
			_calories = value;
			GameplayUI.SetCaloriesOnCounter(_calories);
		}
	}
	private int _fat;
	private int Fat {
		get { return _fat; }
		set {
			_fat = value;
			GameplayUI.SetFatOnCounter(_fat);
		}
	}
	/// <summary>
	/// Read from PlayerPrefs on every access, with 0 as the default. The setter only logs an error
	/// and stores nothing.
	/// </summary>
	private Swag activeSwag {
		get { return (Swag)PlayerPrefs.GetInt("activeSwag", 0); }
		set { Debug.LogError("Cannot set swag from gameplay"); }
	}
	/// <summary>
	/// Recomputed on every read: a base of 3, plus the extra lives bought in the shop, minus 2 with
	/// the JD swag or minus 1 with the gentleman swag. Example: with 1 extra life and JD, the
	/// result is 3 + 1 - 2 = 2.
	/// </summary>
	private int TotalLives {
		get {
			int numLives = 3;
			numLives += Camera.mainCamera.GetComponent<GameManager>().shopItemDB.ExtraLives();
			
			if(activeSwag == Swag.JD){
				numLives -= 2;
			} else if(activeSwag ==  Swag.gentleman){
				numLives -= 1;
			}
			return numLives;
		}
	}
	
	private int _lives = 3;
	/// <summary>
	/// The setter runs these steps in order. It logs an analytics event whose name joins the
	/// remaining lives and the seconds since the round started. It switches the music when one life
	/// is left. It updates the lives display with the new value. When the value is zero or less, it
	/// clamps it to 0 and moves to endscreen, which triggers EndGame.
	/// </summary>
	public int Lives {
		get { return _lives; }
		set {
			_lives = value;
			FlurryBinding.logEvent("Lives-" + _lives + (Time.time - timeStarted) );
			if(_lives == 1 && (GameState == GameplayState.playing || GameState == GameplayState.paused)){ // Make sure we dont play the track a second time by changing it only in gameplay mode
				AudioController.PlayMusic("gameplay_onelifeleft");
			}
			
			GameplayUI.DisplayLivesLeft(_lives, TotalLives);
			if (_lives <= 0) {
				_lives = 0;
				GameState = GameplayState.endscreen;
			}
			
		}
	}
	
	/// <summary>
	/// Counts of each food eaten this round, filled by AddFoodEaten and copied into stats by
	/// EndGame.
	/// </summary>
	private Dictionary<Foods,int> FoodsEaten;

	#endregion

	#region Private properties

	// Fod spawning
	public float spawnBaseInterval = 3f;
	/// <summary>
	/// Spawning starts at spawnBaseInterval seconds between foods. Each SpawnFoodIncrease cuts the
	/// current interval by spawnPercentIncrease percent. CheckPlateau runs every plateauEvery
	/// seconds and postpones the next increase by plateauLength seconds.
	/// </summary>
	public int spawnPercentIncrease = 15;
	public float spawnPercentIncreaseEvery = 8f;
	/// <summary>
	/// Used once the opening queue is empty. A roll from 0 to 99 that is below this value spawns a
	/// meat; with 60, 60 of the 100 possible rolls give meat.
	/// </summary>
	public float meatChancePercent = 60f;
	private float spawnCurrentInterval = 3f;
	public float plateauLength = 20f;
	public int plateauEvery = 3;

	/// <summary>
	/// Foods that SpawnFood must launch first, in order, before any random picks.
	/// </summary>
	private List<Foods> foodQueue;
	/// <summary>
	/// Every LaunchDirection value, filled in Start. LaunchObject picks one of them uniformly.
	/// </summary>
	private LaunchDirection[] launchDirections;
	
	/// <summary>
	/// Set to true by AvoidAllFor and set back to false when its timer fires.
	/// </summary>
	public bool avoidAll = false;

	// Gameplay data
	private float timeStarted;
	[HideInInspector]
	public float timeElapsed;
	[HideInInspector]
	public int totalSpawned;
	/// <summary>
	/// The totalSpawned count at which the next powerup appears. 0 means no threshold has been
	/// drawn yet, so CheckPowerup draws one.
	/// </summary>
	[HideInInspector]
	public int nextPowerupSpawn;

	private Vector3 mousePosition = Vector3.zero;

	// Combos
	public float comboTimeout = 2f;
	/// <summary>
	/// Numbers the meals within a round so that each "mealtaps-N" stats key is distinct. It starts
	/// at 1.
	/// </summary>
	private int mealNumber = 0;

	/// <summary>
	/// comboCount counts catches of the same meat in a row. comboSingleCalories and comboSingleFat
	/// hold the value of one item after swag modifiers. comboLastFood names that meat and is empty
	/// when no combo is running.
	/// </summary>
	private int comboCount = 0;
	private int comboSingleCalories = 0;
	private int comboSingleFat = 0;
	private string comboLastFood = string.Empty;

	// Meal mode
	private GameObject mealObject;
	/// <summary>
	/// Food data for the meal being tapped. EndMeal and UpdateMealState multiply its values by the
	/// tap count.
	/// </summary>
	private FoodItem mealItem;
	private int mealTaps;

	//Challenges
	private ChallengeMonitor[] cMonitors;

	// Power-up states
	private bool invincible = false;
	/// <summary>
	/// Durations in seconds, doubled in Start when the gentleman swag is active. Invoke runs on
	/// scaled time, so slow time stretches these durations in real seconds.
	/// </summary>
	public int invincibleLength = 5;
	private bool slowTime = false;
	public int slowTimeLength = 5;
	private bool doubleScore = false;
	public int doubleScoreLength = 5;
	/// <summary>
	/// Baselines that DoubleScoreEnd subtracts from the current totals. Whatever fat and calories
	/// were gained since then are added a second time.
	/// </summary>
	private int doubleScoreFat = 0;
	private int doubleScoreCalories = 0;
	
	/// <summary>
	/// True while any of the three effects is on. The end handlers check it so the shared powerup
	/// particles keep running while another effect lasts.
	/// </summary>
	private bool PowerUpActive {
		get {
			if (invincible || slowTime || doubleScore)
				return true;
			return false;
		}
	}
	#endregion
	
	/// <summary>
	/// Finds the Character child by name and replaces any value assigned in the inspector.
	/// </summary>
	void Awake(){
		Character = transform.FindChild("Character").gameObject;	
		Camera.mainCamera.GetComponent<GameManager>().ResizeBackgroundCamera();
	}
	#region Callbacks
	/// <summary>
	/// Unity calls this both on going to the background and on returning. It only acts while
	/// playing, so on return, when the state is already paused, nothing happens and the pause menu
	/// stays up.
	/// </summary>
	void OnApplicationPause(bool paused){
		if(GameState != GameplayState.playing){
			return;	
		}
		
		GameState = GameplayState.paused;
		GameplayUI.gameObject.GetComponent<UIPanel>().enabled = false;
		GameplayUI.ShowPauseMenu();
	}
	/// <summary>
	/// The order matters. LoadUnlockedFoods replaces meats and meals before PreloadFood warms them,
	/// and launchDirections is filled before the playing state starts the spawn timers that use it.
	/// The ganache joint list is created here, before the first FixedUpdate calls HandleHook.
	/// </summary>
	void Start() {
		Camera.mainCamera.GetComponent<GameManager>().CheckBGAchievements();
		Camera.mainCamera.GetComponent<GameManager>().RefreshTier();
		
		if(Background == null){
			// Loads the background prefab chosen by its saved index (default 0) and places it
			// under the background camera. This only happens when no background is set yet.
			Background = (GameObject)Instantiate(Resources.Load("Backgrounds/" + PlayerPrefs.GetInt("background", 0)) );
			Background.transform.parent = GameObject.Find("Background Camera").transform;
			Background.name = "Background";
		}
		
		EndScreen = GameObject.Find("EndScreen").gameObject as GameObject;
		LoadUnlockedFoods();
		PreloadFood();

		launchDirections = (LaunchDirection[])System.Enum.GetValues(typeof(LaunchDirection));
		// Calls StartPlayingState through the setter unless the previous state was paused or
		// mealtime.
		GameState = GameplayState.playing;
		
		GameplayUI.comboTimeout = comboTimeout;

		Debug.Log ("Active cap;" + activeSwag);
		Character.GetComponent<Character>().SetSwag(activeSwag);
		Camera.mainCamera.GetComponent<GameManager>().CheckSwagAchievements(activeSwag);
		
		// The gentleman swag doubles all three powerup durations and sets the powerup particle
		// systems to loop.
		if (activeSwag == Swag.gentleman) {
			invincibleLength *= 2;
			slowTimeLength *= 2;
			doubleScoreLength *= 2;
			
			transform.FindChild ("Particles/Particles_Powerup").GetComponent<ParticleSystem>().loop = true;
			transform.FindChild ("Particles/Particles_shield").GetComponent<ParticleSystem>().loop = true;
			transform.FindChild ("Particles/Particles_clock").GetComponent<ParticleSystem>().loop = true;
		} else if(activeSwag == Swag.ganache){
			ganacheAttached = new List<HingeJoint>();
		}
	}
	/// <summary>
	/// Started as a coroutine by StartPlayingState. After one second of scaled time, the playlist
	/// starts only if more than one life is left. At one life, the Lives setter has already chosen
	/// the one-life track.
	/// </summary>
	IEnumerator GameIntro(){
		Character.GetComponent<Character>().AnimState = CharacterAnimation.intro;
		yield return new WaitForSeconds(1);
		
		if(Lives > 1){
			StartBGM ();
		}
	}
	void StartBGM(){
		AudioController.PlayMusicPlaylist();
	}

	void Update () {
		HandleGameState();
	}
	
	/// <summary>
	/// Warms the object pool for meat and veggie prefabs only. SpawnPowerup and SpawnMeal call
	/// Instantiate directly and do not use the pool.
	/// </summary>
	void PreloadFood() {
		foreach (GameObject food in meats) {
			ObjectPoolController.Preload(food);
		}
		foreach (GameObject food in veggies) {
			ObjectPoolController.Preload(food);
		}
	}
	
	/// <summary>
	/// The hook is only driven while playing, so it stays still while paused, at the end screen or
	/// in meal mode.
	/// </summary>
	void FixedUpdate() {
		if (GameState == GameplayState.playing) {
			HandleHook();
		}
	}
	#endregion

	#region Game state functions
	void HandleGameState() {
		switch (GameState) {
		case GameplayState.playing:
			UpdatePlayingState();
			break;
		case GameplayState.mealtime:
			UpdateMealState();
			break;
		}
	}
	/// <summary>
	/// Example: 250 calories and 12 fat give 250 + 120 = 370 points.
	/// </summary>
	int GetScore() {
		// 1 calorie is 1 point, 1 fat is 10 points
		return Mathf.RoundToInt(Calories + (Fat*10));
	}

	public void AddMoney(int amount) {
		Camera.mainCamera.GetComponent<GameManager>().Money += amount;
	}

	/// <summary>
	/// Clears any running combo, removes every launched food, stops timers and effects, resets the
	/// life icons, then starts a new round.
	/// </summary>
	public void Restart() {
		AudioController.StopMusic ();
		comboCount = 0;
		EndCombo();
		GameplayUI.EndCombo(2);
		// Clean all foods
		for (int i = transform.FindChild("Food").childCount; i > 0; i--) {
			ObjectPoolController.Destroy(transform.FindChild("Food").GetChild(i - 1).gameObject);
		}
		StopPlayingState();
		GameplayUI.ShowUI(false);

		// Set lives
        for (int i = 1; i < TotalLives + 1; i++) {
            // The life icons are named Health1 to HealthN. Sampling "life_intro" at time 0 puts
            // each icon back on its first frame, so the scene needs one icon for each possible
            // life.
            GameObject life = GameObject.Find("HealthAnchor/Health" + i.ToString());
            life.SampleAnimation(life.animation["life_intro"].clip, 0f);
		}

        // Writes the field, not the property, so the setter's start and stop logic is skipped.
        // StartPlayingState is called explicitly below.
        gameState = GameplayState.playing;
		AudioController.Play("gamestart");
		StartPlayingState();
	}

	/// <summary>
	/// Runs by Invoke one second after the state becomes endscreen. The cash reward is the final
	/// score times 0.005, rounded, plus the rewards of completed challenges. Example: a score of
	/// 3000 gives 15; with completed challenges worth 10 and 20, the cash gained is 45.
	/// </summary>
	private void EndGame() {
		DetachFoods();

		int finalScore = GetScore();
		
		int challengesDone = 0;
		
		int challengeReward = 0;
		Messenger.Broadcast("finalScore", finalScore);
		
		foreach(ChallengeMonitor cm in cMonitors){			
			if(cm.done){
				challengeReward += cm.reward;
				challengesDone++;

			}
		}
		

		int moneyYield = Mathf.RoundToInt(finalScore * 0.005f);
		EndCombo();

		// Send data to end screen
		EndScreen.GetComponent<EndScreen>().EndGame(moneyYield, finalScore, Fat, Calories, moneyYield + challengeReward, cMonitors);
		
		// Adds one analytics parameter per food eaten: the food name mapped to its count as text.
		// Dictionary.Add throws if a key is already present.
		foreach (KeyValuePair<Foods, int> food in FoodsEaten) {
			stats.Add(food.Key.ToString(), food.Value.ToString());
		}

		stats.Add("gamesPlayed", Camera.mainCamera.GetComponent<GameManager>().totalGames.ToString());
		stats.Add("cashGained", (moneyYield + challengeReward).ToString());
		stats.Add("finalScore", finalScore.ToString());
		stats.Add("timeElapsed", timeElapsed.ToString());
		
		stats.Add("challengesDone", challengesDone.ToString());
		
		FlurryBinding.logEventWithParameters("gameEnded", stats);
	}

	/// <summary>
	/// Resets all per-round state and starts the timers. stats and FoodsEaten are created first
	/// because EndCombo, AddFoodEaten and EndMeal write to them. The opening queue holds three of
	/// one random meat, then a carrot.
	/// </summary>
	public void StartPlayingState() {
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameReferences.standardDeltaTime;
		FoodsEaten = new Dictionary<Foods, int>();
		stats = new Dictionary<string, string>();

		foodQueue = new List<Foods>();
		// Needs at least one meat prefab. Enum.Parse throws unless the prefab's name matches a
		// Foods member.
		string meatName = meats[UnityEngine.Random.Range(0, meats.Length)].name;

		foodQueue.Add((Foods)System.Enum.Parse(typeof(Foods), meatName)); //We make sure we throw at least 3 items at the player
		foodQueue.Add((Foods)System.Enum.Parse(typeof(Foods), meatName));
		foodQueue.Add((Foods)System.Enum.Parse(typeof(Foods), meatName));
		foodQueue.Add(Foods.carrot);

		Camera.mainCamera.GetComponent<GameManager>().totalGames++;
		
		//start challenges off
		Messenger.Cleanup();
		// GetChallenge takes ids 1 to 3. The monitors are stored at indices 0 to 2, and the pause
		// checkboxes use the same 0-based numbers.
		cMonitors = new ChallengeMonitor[3];
		for(int i = 1; i < 4; i++){ // we're going through status of all 3 challenges
			challengeData cD = Camera.mainCamera.GetComponent<GameManager>().GetChallenge(i);
			cMonitors[i-1] = new ChallengeMonitor(i, cD.challenge, cD.goal, cD.param, cD.reward, cD.done, this);
			
			//Enable checks if the challenge was done before so its easier to see
			if(cD.done == 1){
				GameObject.Find("PauseCheckbox" + (i-1)).GetComponent<UICheckbox>().isChecked = true;
			} else {
				GameObject.Find("PauseCheckbox" + (i-1)).GetComponent<UICheckbox>().isChecked = false;
			}
		}
		GameplayUI.AssignChallengeStatus();
		
		Calories = 0;
		Fat = 0;

		// Goes through the Lives setter, so the display is refreshed and an event is logged. A
		// total of zero or less would move straight to endscreen.
		Lives = TotalLives;
		GameplayUI.DisplayTotalLives(TotalLives);
		
		totalSpawned = 0;
		nextPowerupSpawn = 0;

		timeStarted = Time.time;
		timeElapsed = 0;
		

		mealNumber = 1;

		invincible = false;
		slowTime = false;
		doubleScore = false;

		spawnCurrentInterval = spawnBaseInterval;
		// Starts SpawnFood every spawnBaseInterval seconds. The SpawnFoodIncrease and CheckPlateau
		// timers start here, and StartSpawning below adds more.
		SetSpawnInterval(spawnCurrentInterval);
		InvokeRepeating("SpawnFoodIncrease", spawnPercentIncreaseEvery, spawnPercentIncreaseEvery);
		InvokeRepeating("CheckPlateau", plateauEvery, plateauEvery);

		GameplayUI.ShowUI(true);

		StartCoroutine("GameIntro");
		mealItem = null;
		StartSpawning();

	}

	/// <summary>
	/// CancelInvoke removes every pending SpawnFoodIncrease, including repeating ones. A single
	/// increase is then scheduled plateauLength seconds later.
	/// </summary>
	public void CheckPlateau() {
		CancelInvoke("SpawnFoodIncrease");
		Invoke("SpawnFoodIncrease", plateauLength);
	}

	/// <summary>
	/// Works in float arithmetic. Example: 3 - 3 * 15 / 100 = 2.55, and the next call gives 2.55 -
	/// 0.3825 = 2.1675. Restarting the SpawnFood timer means the first spawn after a change waits
	/// one full new interval.
	/// </summary>
	public void SpawnFoodIncrease() {
		spawnCurrentInterval -= spawnCurrentInterval * spawnPercentIncrease / 100;
		SetSpawnInterval(spawnCurrentInterval);
	}

	public void SetSpawnInterval(float newInterval) {
		// Cancelling first keeps a second repeating SpawnFood timer from running alongside the old
		// one.
		CancelInvoke("SpawnFood");
		InvokeRepeating("SpawnFood", newInterval, newInterval);
	}
	/// <summary>
	/// Called at round start and again after each meal, because entering mealtime stops spawning.
	/// It does not schedule SpawnFood itself: the SpawnFoodIncrease it fires at once calls
	/// SetSpawnInterval, which restarts food spawning one step faster. The first meal comes after
	/// 30 seconds, then one every 60.
	/// </summary>
	void StartSpawning() {
		InvokeRepeating("SpawnFoodIncrease", 0, spawnPercentIncreaseEvery);
		
		InvokeRepeating("SpawnMeal", 30, 60);
	}

	void StopSpawning() {

		CancelInvoke("SpawnFoodIncrease");
		CancelInvoke("SpawnFood");
		CancelInvoke("SpawnPowerup");
		CancelInvoke("SpawnMeal");
		CancelInvoke("CheckPlateau");

	}
	/// <summary>
	/// Calls each end handler directly, then cancels its pending timer, so every effect stops at
	/// once. The handlers check their own flags, so for an effect that isn't active they only stop
	/// its particles.
	/// </summary>
	private void StopPowerups (){
		transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().Stop();
		InvincibleEnd();
		CancelInvoke("InvincibleEnd");
		SlowTimeEnd();
		CancelInvoke("SlowTimeEnd");
		DoubleScoreEnd();
		CancelInvoke("DoubleScoreEnd");
	}
	/// <summary>
	/// Besides spawning and powerups, it cancels a pending EndMeal and resets the interval to its
	/// base value for the next round.
	/// </summary>
	void StopPlayingState() {
		StopSpawning();
		StopPowerups();
		CancelInvoke("EndMeal");

		spawnCurrentInterval = spawnBaseInterval;
		CancelInvoke("SpawnFoodIncrease");
	}

	void UpdatePlayingState() {
		// Time.time is scaled time, so the clock does not advance while paused at timeScale 0.
		timeElapsed = Time.time - timeStarted;

		// Time messenger
		if (timeElapsed % 1 < 0.05f) {
			Messenger.Broadcast("timeElapsed", Mathf.RoundToInt(timeElapsed), TotalLives - Lives);
		}
	}

	/// <summary>
	/// The first time a food is eaten it is added with a count of 1. The food and its new count are
	/// then broadcast.
	/// </summary>
	private void AddFoodEaten(Foods food) {
		if (FoodsEaten.ContainsKey(food)) {
			FoodsEaten[food] = FoodsEaten[food] + 1;
		} else {
			FoodsEaten.Add(food, 1);
		}
		Messenger.Broadcast("foodEaten", food , FoodsEaten[food]);
	}

	/// <summary>
	/// Always true with the ganache swag, so HandleHook runs DetachFoods on every release, which
	/// destroys any joints.
	/// </summary>
	private bool AttachedItems() {
		if(activeSwag == Swag.ganache){
			return true;
		} else {
			return hook.GetComponent<HingeJoint>().connectedBody != null;
		}
		
	}

	/// <summary>
	/// With ganache, destroys the joint components added to held foods and empties the list, which
	/// releases them all. Otherwise it clears the hook's single connection.
	/// </summary>
	private void DetachFoods() {
		if (activeSwag == Swag.ganache) {
			foreach(HingeJoint ganache in ganacheAttached){
				Destroy(ganache);
			}
			
			ganacheAttached.Clear();
		} else {
			if (hook.GetComponent<HingeJoint>().connectedBody != null){
				// The fling sound plays only for a fast throw. Random.Range(1, 6) picks fling1 to
				// fling5.
				if(hook.GetComponent<HingeJoint>().connectedBody.velocity .magnitude > 1000f){
					AudioController.Play("fling" + Random.Range(1, 6));
				}
				hook.GetComponent<HingeJoint>().connectedBody = null;
			}
		}
	}

	/// <summary>
	/// While the button is held, the hook follows the pointer at z -600 and looks for food within a
	/// radius of 25. The search sphere sits 100 units further along z than the hook. Releasing the
	/// button drops whatever is held.
	/// </summary>
	private void HandleHook() {
		// Hook movement
		if (Input.GetMouseButton(0)){
			mousePosition = Camera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
			mousePosition.z = -600;
			hook.transform.position = mousePosition;
			
			if(!(AttachedItems()) || activeSwag == Swag.ganache) {
				// 1 << layer turns the Food layer's index into a bitmask, so only food colliders
				// are returned.
				Collider[] colliders = Physics.OverlapSphere(new Vector3(hook.transform.position.x,hook.transform.position.y,hook.transform.position.z+100), 25f, 1 << LayerMask.NameToLayer("Food"));
				if (colliders.Length > 0) {
					if (activeSwag == Swag.ganache) {
						//ganache already on the hook, skip
						if(ganacheAttached.Count >= 5){
							return;
						}
						
						foreach (Collider col in colliders) {
							if(col.gameObject.GetComponent<HingeJoint>() == null){
								col.gameObject.AddComponent<HingeJoint>();
							}
							
							// Only foods not yet joined to anything are taken. Each one has its
							// velocity cleared and is placed at a random offset from -15 to 14
							// around the hook.
							if(col.gameObject.GetComponent<HingeJoint>().connectedBody == null){
								col.gameObject.rigidbody.velocity = Vector3.zero;
								ganacheAttached.Add(col.gameObject.GetComponent<HingeJoint>());
								col.gameObject.transform.position = new Vector3(hook.transform.position.x + UnityEngine.Random.Range(-15,15) , hook.transform.position.y + UnityEngine.Random.Range(-15,15),col.gameObject.transform.position.z);
								col.gameObject.GetComponent<HingeJoint>().connectedBody = hook.rigidbody;
							}
						}
					} else {
						//default
						foreach (Collider col in colliders) {
							// Veggies are grabbed in preference to meat. If none of the
							// overlapping foods is tagged Veggie, the first collider found is
							// used.
							if (col.gameObject.tag == "Veggie") {
								hook.GetComponent<HingeJoint>().connectedBody = col.rigidbody;
								return;
							}
						}
						
						//We didnt find a veggie...
						hook.GetComponent<HingeJoint>().connectedBody = colliders[0].rigidbody;
					}
				}				
			} else if (activeSwag != Swag.ganache) {
				// connectedBody is not null here because AttachedItems returned true. Holding a
				// meat opens the character's mouth.
				if (hook.GetComponent<HingeJoint>().connectedBody.tag == "Meat" ) {
					Character.GetComponent<Character>().AnimState = CharacterAnimation.idleopen;
				}
			}
		}
		// Detach foods
		if (!Input.GetMouseButton(0) && AttachedItems()) {
			DetachFoods();
		}
	}

	#endregion

	#region Public interface

	/// <summary>
	/// The first threshold falls between 10 and 19 spawns, since the integer Random.Range excludes
	/// its upper bound. Each powerup then sets the next one 10 to 24 spawns later. Example: a
	/// threshold of 14 gives a powerup on the 14th spawn; a draw of 20 then moves the next to 34.
	/// </summary>
	private void CheckPowerup(){
		if(nextPowerupSpawn == 0){
			nextPowerupSpawn = UnityEngine.Random.Range(10,20);
		}
		
		if(totalSpawned >= nextPowerupSpawn){
			SpawnPowerup();
			nextPowerupSpawn = totalSpawned + UnityEngine.Random.Range(10,25); //every 10-25 foods
		}
			
	}
	private void SpawnFood() {
		totalSpawned++;
		CheckPowerup();
		if (foodQueue.Count > 0) {
			// Relies on the Foods enum order: members before carrot count as meat, carrot and
			// after as veggies. GetFoodIndex returns 0 for unknown names, which means the first
			// prefab in the array.
			if (foodQueue[0] < Foods.carrot) {
				SpawnFood(GetFoodIndex(foodQueue[0]), FoodType.meat);
			} else {
				SpawnFood(GetFoodIndex(foodQueue[0]), FoodType.veggie);
			}
			foodQueue.RemoveAt(0);
			
		} else {
			
			
			int val = Random.Range(0, 100);
			if (val < meatChancePercent) {
				int index = Random.Range(0, meats.Length);
				SpawnFood(index, FoodType.meat);
			} else {
				int index = Random.Range(0, veggies.Length);
				SpawnFood(index, FoodType.veggie);
			}

		}
	}
	
	/// <summary>
	/// Pooled instances are renamed to their prefab's name, so other code that matches names sees
	/// "bacon" rather than a "(Clone)" suffix. With the deadlyKombat swag, each veggie is then
	/// aimed at the character.
	/// </summary>
	private void SpawnFood(int index, FoodType type){
		GameObject obj;

		if (type == FoodType.meat) {
			obj = ObjectPoolController.Instantiate(meats[index]);
			obj.name = meats[index].name;
		} else {
			obj = ObjectPoolController.Instantiate(veggies[index]);
			obj.name = veggies[index].name;
		}
		obj.transform.parent = transform.FindChild("Food");

		LaunchObject(obj);
		
		if (type == FoodType.veggie && activeSwag == Swag.deadlyKombat){
			obj.GetComponent<Food>().AimCharacter(Character.transform.position); //proppa zephyr for veggie katsing
		}
	}

	/// <summary>
	/// Made from a plain prefab. A Rigidbody and a Food component are added here, along with the
	/// tag and layer, so that the hook's layer search and ProcessFood's type checks treat it as
	/// food. The name is kept for the switch in HandlePowerup.
	/// </summary>
	private void SpawnPowerup() {
		GameObject obj;

		int index = UnityEngine.Random.Range(0, powerups.Length);

		obj =  (GameObject)Instantiate(powerups[index]);
		obj.name = powerups[index].name;
		obj.tag = "Powerup";
		obj.transform.parent = transform.FindChild("Food");
		obj.layer = LayerMask.NameToLayer("Food");
		obj.AddComponent<Rigidbody>();
		obj.AddComponent<Food>();

		LaunchObject(obj);
	}

	/// <summary>
	/// Built the same way as a powerup, but tagged Meal. StartMeal later uses its name for the food
	/// data lookup and the enum parse.
	/// </summary>
	private void SpawnMeal() {
		GameObject obj;

		int index = Random.Range(0, meals.Length);
		obj = (GameObject)Instantiate(meals[index]);
		obj.name = meals[index].name;
		obj.tag = "Meal";
		obj.transform.parent = transform.FindChild("Food");
		obj.layer = LayerMask.NameToLayer("Food");
		obj.AddComponent<Rigidbody>();
		obj.AddComponent<Food>();

		LaunchObject(obj);
	}

	/// <summary>
	/// Places the object just outside the view, 500 units deep, and gives it an impulse. From the
	/// left or right it starts 30 to 80 percent up the screen. From the top it starts just above
	/// the edge and gets only a sideways push. The constraints keep it in the z plane.
	/// </summary>
	private void LaunchObject(GameObject obj) {
		Vector3 launchPos = Vector3.zero;
		Vector3 launchForce = Vector3.zero;
		
		// Clears any velocity the object already carries, so only the new impulse moves it.
		obj.rigidbody.velocity = launchForce;
		
		// Random launch direction
		switch(launchDirections[UnityEngine.Random.Range(0, launchDirections.Length)]){
		case LaunchDirection.left:
			launchPos = Camera.main.ViewportToWorldPoint(new Vector3(0, Random.Range(0.3f, 0.8f), 500));
			launchForce = new Vector3(Random.Range(100, 400), Random.Range(100, 350), 0);
			break;
		case LaunchDirection.right:
			launchPos = Camera.main.ViewportToWorldPoint(new Vector3(1, Random.Range(0.3f, 0.8f), 500));
			launchForce = new Vector3(Random.Range(-100, -400), Random.Range(100, 350), 0);
			break;
		case LaunchDirection.top:
			launchPos = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0.2f, 0.8f), 1.1f, 500));
			launchForce = new Vector3(Random.Range(80,-80), 0, 0);
			break;
		}

		obj.transform.position = launchPos;
		obj.rigidbody.AddForce(launchForce, ForceMode.Impulse);

		obj.rigidbody.AddTorque(Random.Range(300, 600), Random.Range(200, 400), Random.Range(200, 400), ForceMode.VelocityChange);
		obj.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX;
	}


	public void PlaySound(Sounds sound) {
		// The enum member's name is used as the audio ID.
		AudioController.Play(System.Enum.GetName(typeof(Sounds), sound));
	}

	/// <summary>
	/// type is compared with "Veggie", "Meat" and "Powerup"; any other value only detaches foods
	/// and sets the animation. Detaching first means nothing stays joined to an object that may be
	/// destroyed next.
	/// </summary>
	public void ProcessFood(GameObject foodObject, string name, string type) {
		DetachFoods();
		if(!invincible){
			Character.GetComponent<Character>().AnimState = CharacterAnimation.eating;
		}
		if (type == "Veggie" ) {
			// While invincible, a veggie is bounced back by reversing its velocity. Its collider
			// is turned off so it can't be processed again, and the hook lets go only if it was
			// holding that exact object.
			if(invincible){
				if(hook.GetComponent<HingeJoint>().connectedBody != null && hook.GetComponent<HingeJoint>().connectedBody.gameObject == foodObject){
					hook.GetComponent<HingeJoint>().connectedBody = null;
				}
				PlaySound(Sounds.boing);
				foodObject.rigidbody.velocity *= -1;
				foodObject.collider.enabled = false;
			} else {
				PlaySound(Sounds.eatveggie_bird);
				Destroy(foodObject);
				Character.GetComponent<Character>().AnimState = CharacterAnimation.sick;
				
				//comboDone(finalComboData) - modified to minus 1 timer so that the UI DOESNT build up another combo(only with 0), 
				//it will break combo with -1 :d
				comboCount = -1;
				EndCombo ();
				comboCount = 0;
				// Goes through the property, so losing the last life moves the game to endscreen
				// after the combo has been cleared.
				Lives--;
			}

		} else if(type == "Meat"){
			Destroy(foodObject);
			// The integer range 1 to 7 picks one of eatfood1 to eatfood6.
			PlaySound((Sounds)System.Enum.Parse(typeof(Sounds), "eatfood" + UnityEngine.Random.Range(1,7)));
			Character.GetComponent<Character>().AnimState = CharacterAnimation.eating;
			// Combos data
			
			FoodItem food = Camera.mainCamera.GetComponent<GameManager>().foodDB.GetFood(name);
			AddFoodEaten((Foods)System.Enum.Parse(typeof(Foods), (food.foodName.ToString())));
			UpdateCombo(food);
		} else if (type == "Powerup") {
			Destroy(foodObject);
			HandlePowerup(name);
		}
	}

	/// <summary>
	/// A different food ends the previous combo and starts a new one with swag-adjusted item
	/// values. With mtl, bacon, pizza and hamburger are worth 1.5 times, rounded; other foods are
	/// halved by integer division. Example: mtl bacon at 40 calories and 5 fat becomes 60 and 8; a
	/// 45-calorie food becomes 22. Each catch restarts the timeout, so a combo ends comboTimeout
	/// seconds after its last catch.
	/// </summary>
	private void UpdateCombo(FoodItem food) {
		CancelInvoke("EndCombo");
		if (food.foodName.ToString() != comboLastFood) {
			EndCombo();
			comboLastFood = food.foodName.ToString();
			comboSingleCalories = food.calories;
			comboSingleFat = food.fat;
			if (activeSwag == Swag.mtl) {
				if (comboLastFood == "bacon" || comboLastFood == "pizza" || comboLastFood == "hamburger") {
					comboSingleCalories = Mathf.RoundToInt(comboSingleCalories*1.5f);
					comboSingleFat = Mathf.RoundToInt(comboSingleFat*1.5f);
				} else {
					comboSingleCalories /= 2;
					comboSingleFat /= 2;

				}
			} else if (activeSwag == Swag.deadlyKombat) {
				comboSingleCalories *= 2;
				comboSingleFat *= 2;
			} else if (activeSwag == Swag.JD) {
				comboSingleCalories *= 2;
				comboSingleFat *= 2;
			}
		}
		Invoke("EndCombo", comboTimeout);
		comboCount++;

		// Combo beginning
	 	if (comboCount == 1) {
			GameplayUI.NewCombo(food.displayName);
		}
		if (comboCount >= 1) {
			// The UI shows a linear running total, count times item value. EndCombo pays count
			// squared.
			GameplayUI.AddToCombo(comboCount, comboSingleFat*comboCount, comboSingleCalories*comboCount);
		}
	}

	/// <summary>
	/// The award is the item value times count squared. Example: 3 catches of a 20-calorie, 2-fat
	/// meat add 180 calories and 18 fat. The stats entry for food and length adds up the counts, so
	/// two combos of 3 bacon leave "combo-bacon-3" at "6". It needs stats to exist and also records
	/// lengths of 0 and -1.
	/// </summary>
	private void EndCombo() {
		CancelInvoke("EndCombo");
		GameplayUI.EndCombo(comboCount);
		if (stats.ContainsKey("combo-" + comboLastFood + "-" + comboCount)) {
			int x = int.Parse(stats["combo-" + comboLastFood + "-" + comboCount]);
			x += comboCount;
			stats["combo-" + comboLastFood + "-" + comboCount] = x.ToString();
		} else {
			stats.Add("combo-" + comboLastFood + "-" + comboCount, comboCount.ToString());
		}
		if (comboCount >= 1) {
			 comboData finalComboData;
			 finalComboData = new comboData();
			
			Fat += comboSingleFat * comboCount * comboCount;
			Calories += comboSingleCalories * comboCount * comboCount;
			finalComboData.comboCalories = comboSingleCalories * comboCount * comboCount;
			finalComboData.comboFat = comboSingleFat * comboCount * comboCount;
			finalComboData.comboCount = comboCount; 
			finalComboData.comboFood = comboLastFood;
			
			Messenger.Broadcast("comboDone", finalComboData);
			
			AudioController.Play("combo_calsandfat");
		}

		if (comboCount >= 4) {
			// For combos of 4 or more, playing powerup sounds fade out over one second before the
			// rank line plays. Combos of 10 or more share one line.
			StopSoundsInCategory("powerups");
			if (comboCount == 4) {
				AudioController.Play("complete_docofdressing");
			} else if (comboCount == 5) {
				AudioController.Play("complete_founderfoflavor");
			} else if (comboCount == 6) {
				AudioController.Play("complete_ministerofmixture");
			} else if (comboCount == 7) {
				AudioController.Play("complete_connoisseurofcondiments");
			} else if (comboCount == 8) {
				AudioController.Play("complete_donofdrippin");
			} else if (comboCount == 9) {
				AudioController.Play("complete_jeffgoldblum");
			} else if (comboCount >= 10) {
				AudioController.Play("complete_akasauceboss");
			}
		}

		comboLastFood = string.Empty;
		comboCount = 0;
	}

	/// <summary>
	/// Picks the effect by the picked-up object's name. Names not listed have no effect.
	/// </summary>
	private void HandlePowerup(string name) {
		switch (name) {
			case "jackDaniel":
				PlaySound(Sounds.pwrup_jackandloco);
				transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().startColor = new Color (249f/255f, 22f/255f, 0f/255f);
				transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().loop = true;
				transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().Play();
				transform.FindChild("Particles/Particles_shield").GetComponent<ParticleSystem>().Play();
				transform.FindChild("Particles/Particles_shield").GetComponent<ParticleSystem>().loop = true;
				// Cancelling the pending end first means a second pickup restarts the full
				// duration.
				CancelInvoke("InvincibleEnd");
				invincible = true;

				Invoke("InvincibleEnd", invincibleLength);
				break;
			case "fiveLoko":
				PlaySound(Sounds.pwrup_jackandloco);
				transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().startColor = new Color (0f, 23f/255f, 255f/255f, 1f);
				transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().Play();
				transform.FindChild("Particles/Particles_clock").GetComponent<ParticleSystem>().Play();
				CancelInvoke("SlowTimeEnd");
				Time.timeScale = 0.5f;
				Time.fixedDeltaTime = GameReferences.slowDeltaTime;
				slowTime = true;
				// Invoke runs on scaled time, so at a time scale of 0.5 a 5-second slow lasts 10
				// real seconds.
				Invoke("SlowTimeEnd", slowTimeLength);
				break;
			case "ganache":
				StopSoundsInCategory("combos");
				PlaySound(Sounds.pwrup_grenache);
				GameplayUI.PlayToasty();
				

				if (comboCount > 0) {
			
					CancelInvoke("EndCombo");
					Invoke("EndCombo", comboTimeout);
					// Doubling the count quadruples the squared award. Example: a 3-combo worth 9
					// item values becomes a 6-combo worth 36.
					comboCount *= 2;
	
					GameplayUI.AddToCombo(comboCount, comboSingleFat*comboCount, comboSingleCalories*comboCount);
				}
				break;
			case "chocolateSauce":
				PlaySound(Sounds.pwrup_chocolate);
				int index = UnityEngine.Random.Range(0, meats.Length);
				// Twelve copies of one randomly chosen meat, each launched from its own random
				// side.
				for (int i = 0; i < 12; i++) {
					SpawnFood(index, FoodType.meat);
				}
				transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().Stop();
				break;
		}
	}

	/// <summary>
	/// The shield particles stop every time, even when StopPowerups calls this with invincibility
	/// already off.
	/// </summary>
	private void InvincibleEnd() {
		transform.FindChild("Particles/Particles_shield").GetComponent<ParticleSystem>().Stop();
			
		if (!invincible) {
			return;
		}
		invincible = false; //HACK - in case multiple invincible powerups are taken - this behaves like it turns off when the first expires
		
		if (!PowerUpActive) {
			transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().Stop();
		}
	}

	/// <summary>
	/// Restores normal time and the standard fixed step. Unlike the other end handlers, it stops
	/// the shared powerup particles even if another effect is still active.
	/// </summary>
	private void SlowTimeEnd() {
		transform.FindChild("Particles/Particles_clock").GetComponent<ParticleSystem>().Stop();
		if (!slowTime) {
			return;
		}
			
		transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().Stop();
		PlaySound(Sounds.pwrup_locoend);
		Time.timeScale = 1;
		Time.fixedDeltaTime = GameReferences.standardDeltaTime;
		slowTime = false;
	}

	/// <summary>
	/// Example: with Fat at 100 and a baseline of 40, the 60 gained is added again, giving 160.
	/// </summary>
	private void DoubleScoreEnd() {
		if (!doubleScore) {
			return;
		}
		
		int addF = Fat - doubleScoreFat;
		int addC = Calories - doubleScoreCalories;
		Fat += addF;
		Calories += addC;
		doubleScore = false;
		
		if (!PowerUpActive) {
			transform.FindChild("Particles/Particles_Powerup").GetComponent<ParticleSystem>().Stop();
		}
	}
	
	/// <summary>
	/// This and the setters below are tween callbacks named in StartMeal and EndMeal. Each receives
	/// the tweened value and writes it to one object found by path.
	/// </summary>
	private void BackgroundOrthoSize (float size) {
		GameObject.Find ("Background Camera").GetComponent<Camera>().orthographicSize = size;
	}
	private void MainOrthoSize(float size) {
		GameObject.Find ("Main Camera").GetComponent<Camera>().orthographicSize = size;
	}
	private void BackgroundTiltValue (float size) {
		GameObject.Find ("Background Camera/Background").transform.rotation = Quaternion.Euler(0, 0, size);
	}
	private void FadeVignette(float alpha) {
		GameObject.Find ("Background Camera/Vignette").GetComponent<UITexture>().alpha = alpha;
	}
	private void HideVignette() {
		GameObject.Find ("Background Camera/Vignette").GetComponent<UITexture>().enabled = false;
	}
	private void UpdateProgressBar(float val) {
		GameObject.Find("UI/Mealtime/ProgressBar/Fill").GetComponent<UIFilledSprite>().fillAmount = val;
	}
	
	/// <summary>
	/// Invoked two seconds into a meal.
	/// </summary>
	private void StartParticles () {
		GameObject.Find("Background Camera/WarpSpeed").GetComponent<ParticleSystem>().Play();
		GameObject.Find("Background Camera/WarpSpeed").animation.Play();
	}
	/// <summary>
	/// Records the meal, clears held foods, powerups and the combo, then zooms the cameras in,
	/// tilts the background, fades in the vignette and runs the progress bar from 1 to 0 over 8
	/// seconds. StopPowerups has already set the time scale to 1.
	/// </summary>
	public void StartMeal(GameObject meal) {
		Camera.mainCamera.GetComponent<GameManager>().mealEaten(meal.name);
		if(meal.name == "meatCthulhu" && PlayerPrefs.GetInt("background", 0) == 2){
			GameCenterBinding.reportAchievement("cthulhusleeps", 100);
		}
		
		DetachFoods();
		StopPowerups();
		mealItem = Camera.mainCamera.GetComponent<GameManager>().foodDB.GetFood(meal.name);
		// Enum.Parse throws unless the meal object's name matches a Foods member.
		AddFoodEaten((Foods)System.Enum.Parse(typeof(Foods), (meal.name)));
		EndCombo();
		GameplayUI.ShowUI(false);

		GameObject.Find("UI/Mealtime/Hits").GetComponent<UILabel>().text = "0 hits";
		GameObject.Find("UI/Mealtime/CaloriesAmount").GetComponent<UILabel>().text = "0";
		GameObject.Find("UI/Mealtime/FatAmount").GetComponent<UILabel>().text = "0";

		Character.GetComponent<Character>().AnimState = CharacterAnimation.mealidle;

		iTween.ValueTo(gameObject, iTween.Hash("from",Camera.mainCamera.GetComponent<GameManager>().backgroundOrthographicSize, "to", (Camera.mainCamera.GetComponent<GameManager>().backgroundOrthographicSize )-30,"onUpdate", "BackgroundOrthoSize"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 320f, "to", 290f,"onUpdate", "MainOrthoSize"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", -4, "onUpdate", "BackgroundTiltValue"));
		Invoke("StartParticles", 2f);

		GameObject.Find ("Background Camera/Vignette").GetComponent<UITexture>().enabled = true;
		iTween.ValueTo (GameObject.Find ("Background Camera/Vignette"), iTween.Hash("from", 0.0f, "to", 1.0f, "time", 1.1f, "onupdate", "FadeVignette", "onupdatetarget", gameObject));


		// Progress bar in meal Mode
		iTween.MoveTo (GameObject.Find ("UI/Mealtime"), iTween.Hash ("y", -490.5903f));
		GameObject.Find ("UI/Mealtime/ProgressBar/Fill").GetComponent<UIFilledSprite>().fillAmount = 1;
		GameObject.Find ("UI/Mealtime/ProgressBar/Fill").GetComponent<TweenColor>().Play(true);
		iTween.ValueTo (GameObject.Find ("UI/Mealtime/ProgressBar/Fill"), iTween.Hash ("from", 1f, "to", 0f, "time", 8f, "onupdate", "UpdateProgressBar", "onupdatetarget", gameObject));
		GameObject.Find ("UI/Mealtime/Mealname").GetComponent<UILabel>().text = mealItem.displayName.ToUpper();
		// Show the meal mask
		GameObject.Find ("Mask Camera/Mask").renderer.enabled = true;

		// Start meal
		if (GameState == GameplayState.mealtime) { return; }

		// Only the first meal call gets past the guard above. A meal that arrives during mealtime
		// reruns the visuals, but the tap count and the 8-second timer are not restarted.
		mealTaps = 0;
		meal.collider.enabled = false;
		hook.GetComponent<HingeJoint>().connectedBody = null;
		

		mealObject = meal;
		// The same 8 seconds as the progress bar tween.
		Invoke("EndMeal", 8f);
		
		// Going from playing to mealtime makes the setter call StopSpawning only, not
		// StopPlayingState.
		GameState = GameplayState.mealtime;
		

		meal.transform.position = Character.transform.position + new Vector3(9000f, 10180f, 0);
		meal.rigidbody.freezeRotation = false;
		// Names are lowercased before matching. Meals not listed here keep the position set above
		// and their current rotation.
		switch (meal.name.ToLower()) {
			case "turbacon":
				meal.transform.localPosition = new Vector3(9022f, 9834f, 900f);
				meal.transform.localRotation = Quaternion.Euler(79f, 321f, 97f);
				break;
				
			case "supersloppysundae":
				meal.transform.localPosition = new Vector3(9011f, 9860f, 900f);
				meal.transform.rotation = Quaternion.Euler(0f, 120f, 355f);
				break;
			case "meatcthulhu":
				meal.transform.localPosition = new Vector3(9011f, 9860f, 900f);
				meal.transform.rotation = Quaternion.Euler(0f, 120f, 355f);
				break;
				
			case "sloppyburger":
				meal.transform.localPosition = new Vector3(9001f, 9860f, 900f);
				meal.transform.rotation = Quaternion.Euler(5f, 132f, 153f);
				break;
			
		}
		meal.rigidbody.isKinematic = true;
		AudioController.PlayMusic("gameplay_emtmode");
		AudioController.Play ("eatmeal");
		GameplayUI.StartBannerFlicker();
		GameplayUI.SetBanner("TAP!");
	}

	/// <summary>
	/// Meal taps are scored linearly, with no squaring. Example: 40 taps on a 30-calorie, 4-fat
	/// meal add 1200 calories and 160 fat. Setting playing from mealtime only restores timeScale,
	/// so StartSpawning is called here to restart the food and meal timers.
	/// </summary>
	private void EndMeal() {
		transform.FindChild("Crumbs").gameObject.GetComponent<ParticleSystem>().Stop();
		
		GameplayUI.ShowUI(true);
		Character.GetComponent<Character>().AnimState = CharacterAnimation.mealend;
		GameObject.Find ("Mask Camera/Mask").renderer.enabled = false;

		iTween.ValueTo (GameObject.Find ("Background Camera/Vignette"), iTween.Hash ("from", 1f, "to", 0.0f, "time", 1.1f, "onupdate", "FadeVignette", "onupdatetarget", gameObject, "onComplete", "HideVignette"));
		
		// Dictionary.Add throws on a duplicate key. Incrementing mealNumber keeps each meal's key
		// distinct within a round.
		stats.Add("mealtaps-" + mealNumber, mealTaps.ToString());
		mealNumber++;
		iTween.ValueTo(gameObject, iTween.Hash("from",(Camera.mainCamera.GetComponent<GameManager>().backgroundOrthographicSize) - 30, "to", Camera.mainCamera.GetComponent<GameManager>().backgroundOrthographicSize, "onUpdate", "BackgroundOrthoSize"));
		iTween.ValueTo(gameObject, iTween.Hash("from", -4, "to", 0,"onUpdate", "BackgroundTiltValue"));
		iTween.ValueTo(gameObject, iTween.Hash("from", 290f, "to", 320f,"onUpdate", "MainOrthoSize"));
		iTween.MoveTo (GameObject.Find ("UI/Mealtime"), iTween.Hash ("y", -200));
		
		Fat += mealTaps * mealItem.fat;
		Calories += mealTaps * mealItem.calories;

		// DestroyImmediate removes the meal at once, rather than at the end of the frame.
		DestroyImmediate(mealObject);

		GameState = GameplayState.playing;
		GameplayUI.SetBanner(string.Empty);
		GameplayUI.StopBannerFlicker();
		if (Lives > 1) {
			AudioController.PlayMusicPlaylist();
		} else {
			AudioController.PlayMusic("gameplay_onelifeleft");	
		}
		StartSpawning();
	}
	
	

	/// <summary>
	/// GetMouseButtonDown counts one tap per press. Every 15th tap plays a sound. The labels show
	/// running totals, and the meal is moved down 2 units per tap.
	/// </summary>
	private void UpdateMealState() {
		if (mealObject == null) { return; }
		if (Input.GetMouseButtonDown(0)) {
			transform.FindChild("Crumbs").gameObject.GetComponent<ParticleSystem>().Play();
			Character.GetComponent<Character>().AnimState = CharacterAnimation.mealshake;
			mealTaps++;
			if (mealTaps % 15 == 0) {
				AudioController.Play ("meal");	
			}
			GameObject.Find ("UI/Mealtime/Hits").GetComponent<UILabel>().text = mealTaps + " hits";
			GameObject.Find ("UI/Mealtime/CaloriesAmount").GetComponent<UILabel>().text = (mealTaps * mealItem.calories).ToString();
			GameObject.Find ("UI/Mealtime/FatAmount").GetComponent<UILabel>().text = (mealTaps * mealItem.fat).ToString();
			GameplayUI.SetBanner("TAP!");
			mealObject.transform.Translate(0, -2, 0);
		}
	}

	/// <summary>
	/// Invoke uses scaled time, so the timer holds while the game is paused at time scale 0.
	/// </summary>
	public void AvoidAllFor(float time){
		Debug.Log("Avoid all");
		avoidAll = true;
		Invoke("StopAvoidallFor", time);
	}
	private void StopAvoidallFor(){
		avoidAll = false;
	}
	#endregion

	#region Utility functions

	/// <summary>
	/// Each sound playing in the category fades out over one second.
	/// </summary>
	public void StopSoundsInCategory(string category) {
		AudioObject[] objects = AudioController.GetPlayingAudioObjectsInCategory(category);
		foreach (AudioObject obj in objects) {
			obj.Stop (1f);
		}
	}

	/// <summary>
	/// Returns true as soon as the array has any element.
	/// </summary>
	public bool SoundPlayingInCategory(string category) {
		AudioObject[] objects = AudioController.GetPlayingAudioObjectsInCategory(category);
		foreach (AudioObject obj in objects) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Replaces the meats and meals arrays set in the inspector with prefabs loaded by food name
	/// from the Meats and Meals resource folders. veggies and powerups keep their inspector values.
	/// This must run before PreloadFood and before spawning starts.
	/// </summary>
	private void LoadUnlockedFoods() {
		FoodItem[] unlockedFoods = Camera.mainCamera.GetComponent<GameManager>().foodDB.GetUnlocked();

		List<GameObject> foodSpawnableMeats = new List<GameObject>();
		List<GameObject> foodSpawnableMeals = new List<GameObject>();

		foreach (FoodItem item in unlockedFoods) {
			if (item.type == FoodType.meat) {
				foodSpawnableMeats.Add((GameObject)Resources.Load("Foods/Meats/" + item.foodName.ToString()));
			}
			if (item.type == FoodType.meal) {
				foodSpawnableMeals.Add((GameObject)Resources.Load("Foods/Meals/" + item.foodName.ToString()));
			}
		}
		meats = foodSpawnableMeats.ToArray();
		meals = foodSpawnableMeals.ToArray();
	}

	/// <summary>
	/// Uses the same enum split as SpawnFood and matches prefab names. When no name matches, it
	/// returns 0, so the first prefab of that kind is used.
	/// </summary>
	private int GetFoodIndex(Foods food) {
		string foodName = System.Enum.GetName(typeof(Foods), food);
		if (food < Foods.carrot) {
			for (int i = 0; i < meats.Length; i++) {
				if (foodName == meats[i].name) {
					return i;
				}
			}
		} else {
			for (int i = 0; i < veggies.Length; i++) {
				if (foodName == veggies[i].name) {
					return i;
				}
			}
		}
		return 0;
	}
	#endregion
}
