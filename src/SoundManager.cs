using UnityEngine;

/// <summary>
/// Referenced by the main menu; holds nothing yet.
/// </summary>
public class SoundManager : MonoBehaviour
{
}
