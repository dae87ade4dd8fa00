using UnityEngine;

/// <summary>
/// Plays an Info_ShowInfo on a unit. Only named as a type here.
/// </summary>
public class ShowPlay : MonoBehaviour
{
}
