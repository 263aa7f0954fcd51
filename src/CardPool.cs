using UnityEngine;
using System.Linq;

/// <summary>
/// Holds the 52-card deck and the 25 cards of this round, drawn from it at random, and hands
/// those out in order.
/// </summary>
public class CardPool : MonoBehaviour
{
    public static CardPool instance;

    public Card[] cards;
    private Card[] deck;
    private int nextCard;

    void Awake()
    {
        instance = this;
        // The card art is missing, so every face is one blank placeholder sprite.
        Sprite blank = new Sprite();
        deck = new Card[52];
        for (int i = 0; i < deck.Length; i++)
        {
            deck[i] = new Card { cardType = (CardType)(i / 13), cardPower = i % 13 + 2, cardImage = blank };
        }
        System.Random random = new System.Random();
        cards = deck.OrderBy(card => random.Next()).Take(25).ToArray();
        nextCard = 0;
    }

    public Card GetNextCard()
    {
        return cards[nextCard++];
    }

    public Card GetCard(CardType cardType, int power)
    {
        return deck[(int)cardType * 13 + power - 2];
    }
}
