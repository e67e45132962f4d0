/// <summary>
/// Three launch directions; with no access modifier this top-level enum is internal to its
/// assembly.
/// </summary>
enum LaunchDirection {
    left,
    right,
    top
}
