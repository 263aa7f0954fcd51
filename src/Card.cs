using UnityEngine;

/// <summary>
/// The four suits.
/// </summary>
public enum CardType
{
    Clubs,
    Diamonds,
    Hearts,
    Spades
}

/// <summary>
/// One card of the deck: its suit, its rank (2 to 10, then jack 11, queen 12, king 13 and ace 14)
/// and its face.
/// </summary>
public class Card
{
    public CardType cardType;
    public int cardPower;
    public Sprite cardImage;
}
