/// <summary>
/// Five gameplay states, valued implicitly from intro (0) to endscreen (4).
/// </summary>
public enum GameplayState {
	intro,
	playing,
	mealtime,
	paused,
	endscreen,
}
