using UnityEngine;

/// <summary>
/// Set when the round is over, so that the cards can no longer be moved.
/// </summary>
public class CardPause : MonoBehaviour
{
    public bool cardPause;
}
