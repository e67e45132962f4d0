/// <summary>
/// Lists three backgrounds, with implicit values zero through two in order.
/// </summary>
public enum Backgrounds {
    kitchen,
	liveshow,
	deadmau5,
}
