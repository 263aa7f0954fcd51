using UnityEngine;

/// <summary>
/// The card that a card object shows.
/// </summary>
public class CardValue : MonoBehaviour
{
    public Card cardData;
}
