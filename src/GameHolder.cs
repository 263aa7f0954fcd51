/*
 * Runs a timed card-placement game: cards go into five columns one row at a time, and each column
 * is scored as a poker hand. Start deals nineteen face-down reserve cards into backups, places
 * five cards as the first row and puts the next card on originalCard. Each successful Place marks
 * a slot taken, advances rows when a row fills and recomputes the score. The grid lives in
 * placedCards at index rows * 5 + column, and the hand checks read each column from it. Update
 * counts down maxTime and calls GameOver once five rows are full or time runs out. GameOver lets
 * NextScore reveal the scoring columns before the score scene loads, while CalculateRecord
 * publishes the totals through RecordHolder's static fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Globalization;
using System.Linq;
using System;

public class GameHolder : MonoBehaviour
{
    public GameObject quitWarning;
    public GameObject prefabCard;
    public GameObject prefabSlot;

    public Sprite spriteGood;
    public Sprite spriteBad;

    /// <summary>
    /// Its position, moved to z = -5, becomes originalPos, where created cards and newly drawn
    /// reserve cards appear.
    /// </summary>
    public GameObject originalCard;
    private Vector3 originalPos;

    /// <summary>
    /// The grid holds 5 columns x 5 rows, and placedCards and backups take their sizes from this
    /// value (25 and 25 - 6 = 19).
    /// </summary>
    private int totalCards = 25;
    public Vector3 spawnDelta = new Vector3(0.1f, 0f, 0.05f);

    /// <summary>
    /// Added to a slot's position after each placement, so the slot moves to where that column's
    /// next row goes.
    /// </summary>
    public Vector3 delta;

    public GameObject[] slots;
    /// <summary>
    /// Parallel to slots by index. A flag is cleared when its slot gets a card in the current row,
    /// and all five are reset when the row fills.
    /// </summary>
    public bool[] slotsAvailable;
    /// <summary>
    /// Reserve cards in draw order; index cardsUsed is the next one RotateCard brings face up.
    /// </summary>
    public GameObject[] backups;
    public int cardsUsed;
    public int rows;
    /// <summary>
    /// A row-major 5x5 grid, so column c holds indices c, c+5, c+10, c+15 and c+20.
    /// </summary>
    public GameObject[] placedCards;

    public TextMeshPro textMesh;
    public TextMeshPro cardCountMesh;
    /// <summary>
    /// Countdown in seconds; what remains when the score is computed adds to the total.
    /// </summary>
    public float maxTime = 60.0f * 5.0f;
    private const float minTime = 0f;

    private void UpdateCardCount()
    {
        // Shows the pool length minus five minus cardsUsed; for example 30 - 5 - 3 = 22.
        cardCountMesh.text = (CardPool.instance.cards.Length - 5 - cardsUsed).ToString();
    }

    private const string MenuScene = "Menu";
    private const string ScoreScene = "ScoreScene";
    private const string abortString = "Aborted 0";

    /// <summary>
    /// Point values, best hand first. GetScore returns the first matching entry, and GetString and
    /// CalculateRecord find a hand by searching for its value, so the values must stay distinct
    /// (full house 12000, three of a kind 4000, two pairs 2300, pair 1000).
    /// </summary>
    private static int[] scores = { 
    /* Royal flush */ 60000,
    /* Straight flush */ 40000,
    /* Four of a kind */ 26800,
    /* Full house */ 120 * 100, 
    /* Flush */ 9300,
    /* Straight */ 6700,
    /* Three of a kind */ 40 * 100,
    /* Two pairs */ 20 * 115,
    /* Pair */ 20 * 50};

    public GameObject[] scoreSlots;

    public TextMeshProUGUI scoreTextName;
    public TextMeshProUGUI scoreTextAmount;
    public GameObject[] scoreExplain;
    /// <summary>
    /// The next column NextScore examines, 0 to 5; oldCol holds the last column actually shown, or
    /// -1 before any.
    /// </summary>
    private int scoreCol;

    private bool playing = false;

    public GameObject loadOverlay;

    /// <summary>
    /// Each call shows the next column with a nonzero score, skipping columns worth 0, and loads
    /// the score scene once no columns are left.
    /// </summary>
    public void NextScore()
    {
        // Once all five columns have been passed, the overlay is shown and the score scene loads;
        // both branches of the match check do the same.
        if (scoreCol >= 5)
        {
            if (SkillzCrossPlatform.IsMatchInProgress())
            {
                loadOverlay.SetActive(true);
                SceneManager.LoadScene(ScoreScene);
            }
            else
            {
                loadOverlay.SetActive(true);
                SceneManager.LoadScene(ScoreScene);
            }
            return;
        }
        int score = GetScore(scoreCol);
        // For example, with only columns 1 and 3 scoring, the first call shows column 1 and leaves
        // scoreCol at 2; the second call skips column 2 and shows column 3.
        while (scoreCol < 5 && score == 0)
        {
            scoreCol++;
            score = GetScore(scoreCol);
        }
        // Leaving here needs oldCol != -1, so some column must already have been shown. If no
        // column scores at all, this call falls through with scoreCol at 5, and the following call
        // leaves through the first check.
        if (scoreCol >= 5 && oldCol != -1)
        {
            if (SkillzCrossPlatform.IsMatchInProgress())
            {
                loadOverlay.SetActive(true);
                SceneManager.LoadScene(ScoreScene);
            }
            else
            {
                loadOverlay.SetActive(true);
                SceneManager.LoadScene(ScoreScene);
            }
            return;
        } else
        {
            foreach (var x in scoreExplain)
            {
                x.SetActive(true);
            }
        }
        // Hides every column highlight, then shows the one named "Col " plus the column number,
        // e.g. "Col 2".
        foreach (var x in scoreSlots)
        {
            x.SetActive(false);
        }
        foreach (var x in scoreSlots)
        {
            if ("Col " + scoreCol == x.name)
                x.SetActive(true);
        }
        // The hyphenated name is shown with spaces, e.g. "Full house", and the amount as "+12000
        // pt".
        scoreTextName.text = GetString(score).Replace('-', ' ');
        scoreTextAmount.text = "+" + score + " pt";
        oldCol = scoreCol;
        scoreCol++;
    }

    private int oldCol = -1;

    // Start is called before the first frame update
    void Start()
    {
        // Must be allocated before SpawnCards, which deals the first row through Place.
        placedCards = new GameObject[totalCards];
        slotsAvailable = new bool[5];
        for (int i = 0; i < 5; i++)
        {
            slotsAvailable[i] = true;
        }
        originalPos = originalCard.transform.position;
        originalPos.z = -5f;
        backups = new GameObject[totalCards - 5 - 1];
        SpawnCards();
        UpdateCardCount();
        playing = true;
        scoreCol = 0;
        oldCol = -1;
    }

    // Update is called once per frame
    void Update()
    {
        if(playing)
        {
            // Once RecordHolder reports the game finished or abandoned, the score scene is
            // requested on every frame while playing stays true.
            if (RecordHolder.finished || RecordHolder.abandoned)
            {
                // last resort
                SceneManager.LoadSceneAsync(ScoreScene);
            }
            // Escape, or a click whose ray hits an object named "logo", opens the quit warning;
            // the countdown below keeps running while it is shown.
            if (!quitWarning.activeSelf)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    quitWarning.SetActive(true);
                }
                else if (Input.GetMouseButtonDown(0))
                {
                    RaycastHit hit;
                    if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
                    {
                        if (hit.transform.name == "logo")
                        {
                            quitWarning.SetActive(true);
                        }
                    }
                }
            }

            maxTime -= Time.deltaTime;
            // Shows whole minutes and two-digit seconds; e.g. maxTime 125.7 gives "2:05".
            textMesh.text = ((int)(maxTime / 60.0f)).ToString(CultureInfo.InvariantCulture) + ":" + ((int)(maxTime % 60.0f)).ToString("D2", CultureInfo.InvariantCulture);
            // rows reaches 5 when all 25 cells hold a card; GameOver clears playing, so this fires
            // once.
            if (rows >= 5 || maxTime < minTime)
            {
                GameOver();
            }
        }
    }

    /// <summary>
    /// Puts the card into the current row of the slot's column. Returns false without changes if
    /// the slot is not in slots or is already used in this row.
    /// </summary>
    public bool Place(GameObject card, GameObject slot, bool rotate)
    {
        // The availability flag is found by position in slots, while the grid column comes from
        // parsing the slot's name, so slot names must be the digits 0 to 4 in slots order.
        int index = Array.IndexOf(slots, slot);
        if (index == -1) return false;
        if (!slotsAvailable[index]) return false;
        slotsAvailable[index] = false;
        card.tag = "Untagged";
        // Depth steps down 0.1 per row: row 0 sits at z 5.0 and row 3 at 4.7.
        Vector3 cardPos = new Vector3(slot.transform.position.x, slot.transform.position.y, 5f - 0.1f * rows);
        card.transform.position = cardPos;
        // Clears the marker sprite (child 1) on the column's earlier cards, so only the newest
        // card in the column shows spriteBad.
        for(int i = 0;i < rows;i++)
        {
            placedCards[i * 5 + int.Parse(slot.name)].transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = null;
        }
        placedCards[rows * 5 + int.Parse(slot.name)] = card;
        card.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = spriteBad;
        slot.transform.position += delta;
        bool isFull = true;
        for (int i = 0; i < 5; i++)
        {
            if (slotsAvailable[i])
            {
                isFull = false;
                break;
            }
        }
        // Once the row's fifth slot is filled, every slot reopens and the row's markers become
        // spriteGood. For the last row (rows 4) they are cleared instead, and then rows moves on.
        if (isFull)
        {
            for (int i = 0; i < 5; i++)
            {
                slotsAvailable[i] = true;
                if(rows < 4) { placedCards[rows * 5 + i].transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = spriteGood; }
                else { placedCards[rows * 5 + i].transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = null; }
            }
            rows++;
        }
        // Draws from the reserve only when asked; SpawnCards passes false, so dealing the first
        // row uses none of backups.
        if(rotate)
        {
            RotateCard();
            cardsUsed++;
        }
        // The score is recomputed after every placement, so a Skillz match receives the running
        // total.
        CalculateScore();
        UpdateCardCount();
        return true;
    }

    public GameObject CreateCard(CardType cardType, int power)
    {
        GameObject go = Instantiate(prefabCard);
        Card card = CardPool.instance.GetCard(cardType, power);
        go.GetComponent<CardValue>().cardData = card;
        go.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = card.cardImage;
        go.transform.position = originalPos;
        return go;
    }

    /// <summary>
    /// Shifts the rest of the reserve stack down one place, then moves backups[cardsUsed] to
    /// originalPos, turns it face up and tags it Draggable. Does nothing once cardsUsed reaches 19.
    /// </summary>
    public void RotateCard()
    {
        if(cardsUsed < totalCards - 6)
        {
            // Runs from the top index down, so each position is read before it is overwritten:
            // backups[18] takes backups[17]'s place, then backups[17] takes backups[16]'s, and so
            // on.
            for (int i = totalCards - 8; i >= cardsUsed; i--)
            {
                backups[i + 1].transform.position = backups[i].transform.position;
            }
            // A card spawned with a 180-degree turn is turned face up by a second 180-degree turn.
            backups[cardsUsed].transform.position = originalPos;
            backups[cardsUsed].transform.Rotate(0, 180, 0);
            backups[cardsUsed].tag = "Draggable";
        }
    }

    /// <summary>
    /// Draws from the pool in a fixed order: 19 reserve cards, then five for the first row, then
    /// the open card shown on originalCard.
    /// </summary>
    public void SpawnCards()
    {
        for(int i = 0;i < totalCards - 6; i++)
        {
            GameObject go = Instantiate(prefabCard);
            Card card = CardPool.instance.GetNextCard();
            go.GetComponent<CardValue>().cardData = card;
            go.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = card.cardImage;
            // With spawnDelta (0.1, 0, 0.05), card 0 sits at originalPos + (0.1, 0, 10.05) and
            // card 4 at + (0.5, 0, 10.25). From card 5 on, x stays at +0.5 and z grows 0.05 per
            // card, so card 7 is at + (0.5, 0, 10.35).
            if (i < 5)
            {
                go.transform.position = originalPos + new Vector3(0, 0, 10f) + spawnDelta * (i + 1);
            }
            else
            {
                go.transform.position = originalPos + new Vector3(0, 0, 10f - spawnDelta.z * (5 - i)) + spawnDelta * 5;
            }
            go.transform.Rotate(0, 180, 0);
            // Reserve cards stay untagged until RotateCard tags them Draggable.
            go.tag = "Untagged";
            backups[i] = go;
        }
        for (int i = 0; i < 5; i++)
        {
            Card card = CardPool.instance.GetNextCard();
            GameObject go = CreateCard(card.cardType, card.cardPower);

            // After the fifth card, rows becomes 1.
            Place(go, slots[i], false);
        }
        Card openCard = CardPool.instance.GetNextCard();
        originalCard.GetComponent<CardValue>().cardData = openCard;
        originalCard.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = openCard.cardImage;
    }

    /// <summary>
    /// The final score is computed while maxTime still holds the remaining time, so the time bonus
    /// counts before maxTime is set to 300.
    /// </summary>
    public void GameOver()
    {
        playing = false;
        CardDrag.FindObject(GameObject.Find("Canvas"), "Modal Close").GetComponent<CardPause>().cardPause = true;
        if (SkillzCrossPlatform.IsMatchInProgress())
        {
            CalculateScore();
            RecordHolder.finished = true;
            maxTime = 300;
        }
        else
        {
            // Single player
            CalculateScore();
            RecordHolder.finished = true;
            maxTime = 300;
        }
        // Shows the first scoring column.
        NextScore();
    }

    /// <summary>
    /// Records an abort with the score string "Aborted 0", a score of 0 and the abandoned flag,
    /// then loads the score scene without a reveal.
    /// </summary>
    public void Abandon()
    {
        RecordHolder.score = abortString;
        RecordHolder.scoreInt = 0;
        RecordHolder.abandoned = true;
        maxTime = 300;
        SceneManager.LoadScene(ScoreScene);
    }

    /// <summary>
    /// CalculateRecord also rewrites RecordHolder's fields; the total is streamed to Skillz only
    /// while a match is in progress.
    /// </summary>
    public int CalculateScore()
    {
        int score = CalculateRecord();
        if (SkillzCrossPlatform.IsMatchInProgress())
        {
            // Stream score when a Match is in progress
            SkillzCrossPlatform.UpdatePlayersCurrentScore(score);
        }
        return score;
    }

    public static void GetSkillzMatchParams()
    {
        SkillzCrossPlatform.GetMatchRules();
    }

    public static void AbortSkillzMatch()
    {
        SkillzCrossPlatform.AbortMatch();
    }


    // ------------- SCORE CALCULATION -------------

    private bool isRoyalFlush(int col)
    {
        // The column's top card sets the suit. If that cell is empty the access throws, and
        // GetScore treats the throw as no match.
        CardType t = placedCards[col].GetComponent<CardValue>().cardData.cardType;
        for (int i = 1; i < 5; i++)
        {
            if (placedCards.Length <= i * 5 + col || placedCards[i * 5 + col] == null) return false;
            Card card = placedCards[i * 5 + col].GetComponent<CardValue>().cardData;
            if (t != card.cardType) return false;
        }
        // Collects the column's cards by grid index modulo 5 and sorts them by power.
        var cards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower).ToArray();
        if (cards.Length != 5) return false;
        // Consecutive powers starting at 10 means 10, 11, 12, 13, 14.
        return cards.Zip(cards.Skip(1), (a, b) => a.cardPower + 1 == b.cardPower).All(x => x) && cards[0].cardPower == 10;
    }

    private bool isStraightFlush(int col)
    {
        CardType t = placedCards[col].GetComponent<CardValue>().cardData.cardType;
        for (int i = 1; i < 5; i++)
        {
            if (placedCards.Length <= i * 5 + col || placedCards[i * 5 + col] == null) return false;
            Card card = placedCards[i * 5 + col].GetComponent<CardValue>().cardData;
            if (t != card.cardType) return false;
        }
        var cards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower).ToArray();
        // This ordering treats 14 as 1, so A-2-3-4-5 sorts with the 14 first.
        var aceLowCards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower == 14 ? 1 : a.cardPower).ToArray();
        if (cards.Length != 5) return false;
        if (aceLowCards.Length != 5) return false;
        var straight = cards.Zip(cards.Skip(1), (a, b) => a.cardPower + 1 == b.cardPower).All(x => x);
        // Only the left card of each pair is remapped, so a leading 14 counts as 1: 1+1=2, 2+1=3,
        // and so on.
        var aceLowStraight = aceLowCards.Zip(aceLowCards.Skip(1), (a, b) => (a.cardPower == 14 ? 1 : a.cardPower) + 1 == b.cardPower).All(x => x);
        return straight || aceLowStraight;
    }

    private bool isFourOfAKind(int col)
    {
        // Also works on partial columns: four equal powers among four or five cards count.
        var cards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower);
        if (cards.Count() < 4) return false;
        foreach(var x in cards)
        {
            if(cards.Where(a => a.cardPower == x.cardPower).Count() == 4)
            {
                return true;
            }
        }
        return false;
    }

    private bool isFullHouse(int col)
    {
        var cards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower);
        if (cards.Count() != 5) return false;
        // Maps each card to how many cards share its power; e.g. 13,13,13,7,7 gives 3,3,3,2,2,
        // which holds both a 2 and a 3.
        var list = cards.Select(a => cards.Where(b => b.cardPower == a.cardPower).Count());
        if (list.Contains(2) && list.Contains(3)) return true;
        return false;
    }

    private bool isFlush(int col)
    {
        // Needs all five cells filled and one suit, with no order requirement.
        CardType t = placedCards[col].GetComponent<CardValue>().cardData.cardType;
        for(int i = 1;i < 5;i++)
        {
            if (placedCards.Length <= i * 5 + col || placedCards[i * 5 + col] == null) return false;
            Card card = placedCards[i * 5 + col].GetComponent<CardValue>().cardData;
            if (t != card.cardType) return false;
        }
        return true;
    }

    private bool isStraight(int col)
    {
        // The same straight test as isStraightFlush, without the suit condition.
        var cards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower).ToArray();
        var aceLowCards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower == 14 ? 1 : a.cardPower).ToArray();
        if (cards.Length != 5) return false;
        if (aceLowCards.Length != 5) return false;
        var straight = cards.Zip(cards.Skip(1), (a, b) => a.cardPower + 1 == b.cardPower).All(x => x);
        var aceLowStraight = aceLowCards.Zip(aceLowCards.Skip(1), (a, b) => (a.cardPower == 14 ? 1 : a.cardPower) + 1 == b.cardPower).All(x => x);
        return straight || aceLowStraight;
    }

    private bool isThreeOfAKind(int col)
    {
        var cards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower);
        if (cards.Count() < 3) return false;
        // A power appearing exactly three times counts, even in an unfinished column; four equal
        // powers give a count of 4 and do not.
        var containsThreeOfAKind = cards.Select(a => cards.Where(b => b.cardPower == a.cardPower).Count()).Contains(3);
        if (containsThreeOfAKind)
        {
            return true;
        }
        return false;
    }

    private bool isTwoPairs(int col)
    {
        var cards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower);
        if (cards.Count() < 4) return false;
        // Two distinct pairs give exactly four cards with count 2; e.g. 5,5,9,9,12 gives
        // 2,2,2,2,1, while a full house gives only two.
        var containsPairs = cards.Select(a => cards.Where(b => b.cardPower == a.cardPower).Count()).Where(a => a == 2).Count() == 4;
        if (containsPairs)
        {
            return true;
        }
        return false;
    }

    private bool isPair(int col)
    {
        var cards = placedCards.Where(a => a != null && a.GetComponent<CardValue>() != null && Array.IndexOf(placedCards, a) % 5 == col)
            .Select(a => a.GetComponent<CardValue>().cardData).OrderBy(a => a.cardPower);
        if (cards.Count() < 2) return false;
        // Any power appearing exactly twice counts, even with fewer than five cards.
        var containsPair = cards.Select(a => cards.Where(b => b.cardPower == a.cardPower).Count()).Contains(2);
        if (containsPair)
        {
            return true;
        }
        return false;
    }

    private int GetScore(int col)
    {
        // Checks run from best hand to worst and the first match wins; an exception inside a check
        // only skips that check.
        try {
            if (isRoyalFlush(col)) return scores[0];
        } catch (Exception) { }
        try
        {
            if (isStraightFlush(col)) return scores[1];
        }
        catch (Exception) { }
        try
        {
            if (isFourOfAKind(col)) return scores[2];
        }
        catch (Exception) { }
        try
        {
            if (isFullHouse(col)) return scores[3];
        }
        catch (Exception) { }
        try {
            if (isFlush(col)) return scores[4];
        } catch (Exception){}
        try {
            if (isStraight(col)) return scores[5];
        } catch (Exception) { }
        try { 
        if (isThreeOfAKind(col)) return scores[6];
        } catch (Exception) { }
        try{
        if (isTwoPairs(col)) return scores[7];
        } catch (Exception){}
        try{
        if (isPair(col)) return scores[8];
        } catch (Exception) { }
        return 0;
    }

    /// <summary>
    /// Finds a hand name by comparing the value with scores; 0 gives "No Hand" and an unlisted
    /// value gives an empty string.
    /// </summary>
    private string GetString(int deltaScore)
    {
        if (deltaScore == scores[0]) return "Royal-Flush";
        if (deltaScore == scores[1]) return "Straight-Flush";
        if (deltaScore == scores[2]) return "Four-of-a-kind";
        if (deltaScore == scores[3]) return "Full-house";
        if (deltaScore == scores[4]) return "Flush";
        if (deltaScore == scores[5]) return "Straight";
        if (deltaScore == scores[6]) return "Three-of-a-kind";
        if (deltaScore == scores[7]) return "Two-pairs";
        if (deltaScore == scores[8]) return "Pair";
        if (deltaScore == 0) return "No Hand";
        return "";
    }

    private int CalculateRecord()
    {
        // Rebuilt on every call, so RecordHolder.score never piles up across placements.
        int score = 0;
        RecordHolder.score = "";
        // One total per hand type, indexed like scores, so two Pair columns are listed once as
        // "Pair 2000".
        int[] handTotals = new int[scores.Length];
        for (int i = 0; i < 5; i++)
        {
            int deltaScore = GetScore(i);
            if (deltaScore != 0)
            {
                handTotals[Array.IndexOf(scores, deltaScore)] += deltaScore;
                score += deltaScore;
            }
        }
        for (int i = 0; i < handTotals.Length; i++)
        {
            if (handTotals[i] != 0)
            {
                string name = GetString(scores[i]);
                RecordHolder.score += (name + " " + handTotals[i] + " ");
            }
        }
        // The bonus is whole remaining seconds times 10, or 0 once time is negative; e.g. 120.6 s
        // left gives "Time-left 1200", and the next line adds the same amount to score.
        RecordHolder.score += "Time-left " + ((int)(maxTime - minTime < 0 ? 0 : maxTime - minTime) * 10) + " ";
        score += (int)(maxTime - minTime < 0 ? 0 : maxTime - minTime) * 10;
        RecordHolder.scoreInt = score;
        return score;
    }
}
