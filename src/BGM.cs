/// <summary>
/// Lists three background music tracks, numbered implicitly from zero upward.
/// </summary>
public enum BGM {
    gameplay_darkside,
    gameplay_decoding,
    gameplay_destroyers,
}
