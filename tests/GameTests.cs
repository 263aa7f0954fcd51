/*
 * Checks the round's dealing, dropping, clock, quit warning, results, abandoning and scoring, and
 * the harness's streaming, on scenes made by GameScene. Each test builds a fresh scene, which
 * empties the object list and clears the match service's scores; Round also clears RecordHolder.
 * Tests then drive the scene through Start, Frame, Wait and Drop, or call GameHolder's methods
 * directly, and assert on the board, the record and the match service. The hand tests skip Start,
 * fill placedCards themselves from names such as "10H", and expect CalculateScore to return the
 * hand's points plus the time bonus.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's jobs and hand rules, run on the example's scene. The game's state is static, so these
/// tests are kept in one class, which xunit runs one test at a time.
/// </summary>
public class GameTests
{
    [Fact]
    public void StartDealsTheFirstRowAndLeavesNineteenFaceDownCards()
    {
        GameHolder holder = Started(false).holder;

        // Of the pool's 25 cards, five fill the first row and one is open, leaving 19 that must
        // lie face down (180° on y) and untagged, so they cannot be dragged.
        Assert.Equal(19, holder.backups.Count(card => card.transform.eulerAngles.y == 180f && card.tag == "Untagged"));
        Assert.All(holder.placedCards.Take(5), card => Assert.NotNull(card));
        Assert.All(holder.placedCards.Skip(5), card => Assert.Null(card));
        Assert.Equal(1, holder.rows);
        // 20 is 25 minus the five dealt.
        Assert.Equal("20", holder.cardCountMesh.text);
    }

    [Fact]
    public void DropFillsTheColumnForThisRowAndTurnsUpTheNextCard()
    {
        GameScene scene = Started(false);
        GameHolder holder = scene.holder;
        GameObject open = scene.OpenCard();
        GameObject next = holder.backups[0];

        Assert.Null(scene.Drop(2));
        // Column 2 of the second row is index 1 * 5 + 2 = 7.
        Assert.Same(open, holder.placedCards[7]);
        // The dropped card's overlay holds spriteBad while its row is unfinished; the dealt first
        // row has no overlay sprite.
        Assert.Same(holder.spriteBad, Overlay(open));
        Assert.Null(Overlay(holder.placedCards[2]));
        Assert.Same(next, scene.OpenCard());
        // The next card moves to the open spot (6, -3) at z -5, face up.
        Assert.Equal(new Vector3(6f, -3f, -5f), next.transform.position);
        Assert.Equal(0f, next.transform.eulerAngles.y % 360f);
        Assert.Equal("19", holder.cardCountMesh.text);

        // A second drop in column 2 of the same row is refused, and so is a place on an object
        // that is no slot; either way the open card stays.
        Assert.NotNull(scene.Drop(2));
        Assert.False(holder.Place(next, scene.logo, true));
        Assert.Same(next, scene.OpenCard());

        foreach (int column in new[] { 0, 1, 3, 4 })
        {
            Assert.Null(scene.Drop(column));
        }
        // The other four columns complete the second row, so rows becomes 2, every slot frees up
        // and the row's overlays turn to spriteGood.
        Assert.Equal(2, holder.rows);
        Assert.All(holder.slotsAvailable, Assert.True);
        Assert.All(holder.placedCards.Skip(5).Take(5), card => Assert.Same(holder.spriteGood, Overlay(card)));
    }

    [Fact]
    public void ClockCountsDownAndPastZeroEndsTheRoundWithNoHand()
    {
        GameScene scene = Started(false);
        GameHolder holder = scene.holder;
        holder.maxTime = 125.8f;

        scene.Frame(0.1f);
        // 125.7 s left is 2 minutes and 5.7 s, shown as "2:05": the fraction is dropped, not
        // rounded up to 2:06.
        Assert.Equal("2:05", holder.textMesh.text);
        Assert.False(RecordHolder.finished);

        // 1260 frames of 0.1 s carry the clock past zero.
        scene.Wait(126f);
        Assert.True(RecordHolder.finished);
        // One card a column holds no hand.
        AssertResults(holder, "", "No Hand", "+0 pt");
        // With no scored column, one NextScore goes straight to the results scene.
        holder.NextScore();
        Assert.Equal("ScoreScene", SceneManager.sceneRequested);
    }

    [Fact]
    public void EscapeOrAClickOnTheLogoShowsTheQuitWarning()
    {
        GameScene scene = Started(false);
        GameObject warning = scene.holder.quitWarning;

        // Slot 0 at (-4, 3) is far from the logo at (-7, 4); the second click is off by 0.4 on
        // each axis, inside the hit test's half unit.
        Click(scene, scene.holder.slots[0].transform.position);
        Assert.False(warning.activeSelf);
        Click(scene, scene.logo.transform.position + new Vector3(0.4f, -0.4f, 0f));
        Assert.True(warning.activeSelf);

        warning.SetActive(false);
        Input.keyDown = KeyCode.Escape;
        scene.Frame(0f);
        Assert.True(warning.activeSelf);
    }

    [Fact]
    public void FullBoardEndsTheRoundAndStepsThroughTheScoredColumns()
    {
        GameScene scene = Started(false);
        GameHolder holder = scene.holder;
        // Row by row: column 1 is a flush, column 3 a pair, the others hold no hand.
        string[] cards = ("2C 2H 3C 4C 5C  5D 4H 7D 4D 7S  9H 6H JC 8C 9D  JS 8H QD KD JD  KC 10H AS 9S AC")
            .Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The first row was dealt at Start, so its card data is overwritten instead of placed.
        for (int i = 0; i < 5; i++)
        {
            holder.placedCards[i].GetComponent<CardValue>().cardData = Data(cards[i]);
        }
        for (int i = 5; i < 25; i++)
        {
            // Card i goes to column i % 5, rows filling in order: i = 12, JC, lands in column 2 of
            // the third row.
            Assert.True(holder.Place(Create(holder, cards[i]), holder.slots[i % 5], false));
        }
        Assert.All(holder.placedCards.Skip(20), card => Assert.Null(Overlay(card)));
        Assert.False(RecordHolder.finished);

        // The board is full, so the next frame ends the round.
        scene.Frame(0f);
        Assert.True(scene.pause.cardPause);
        Assert.True(RecordHolder.finished);
        // 3000 is ten points for each of 300 whole seconds left, as no time has passed.
        Assert.Equal("Flush 9300 Pair 1000 Time-left 3000 ", RecordHolder.score);
        AssertResults(holder, "Col 1", "Flush", "+9300 pt");
        holder.NextScore();
        AssertResults(holder, "Col 3", "Pair", "+1000 pt");
        // No scene is requested until NextScore passes the last scored column.
        Assert.Null(SceneManager.sceneRequested);
        holder.NextScore();
        Assert.Equal("ScoreScene", SceneManager.sceneRequested);
    }

    [Fact]
    public void AbandonRecordsAnAbortedRoundAndLoadsTheResults()
    {
        GameScene scene = Started(false);

        scene.holder.Abandon();
        Assert.Equal("Aborted 0", RecordHolder.score);
        Assert.Equal(0, RecordHolder.scoreInt);
        Assert.True(RecordHolder.abandoned);
        Assert.Equal("ScoreScene", SceneManager.sceneRequested);

        // The request comes back on the next frame, so an abandoned round keeps asking for the
        // results.
        SceneManager.sceneRequested = null;
        scene.Frame(0f);
        Assert.Equal("ScoreScene", SceneManager.sceneRequested);
    }

    [Fact]
    public void EachDropStreamsTheScoreOnlyInAMatch()
    {
        GameScene scene = Started(true);
        scene.holder.maxTime = 200.5f;
        SkillzCrossPlatform.streamedScore = null;
        scene.Drop(0);
        Assert.Equal(RecordHolder.scoreInt, SkillzCrossPlatform.streamedScore);

        // Started rebuilds the scene and clears streamedScore, so only this round's drop is
        // checked.
        Started(false).Drop(0);
        Assert.Null(SkillzCrossPlatform.streamedScore);
    }

    [Fact]
    public void HarnessStreamsElapsedTimeAndReportsOnlyInAMatch()
    {
        GameScene scene = GameScene.Harness();
        scene.Start();

        // A 0.5 s frame shows and streams the elapsed 0.5 s.
        scene.Frame(0.5f);
        Assert.Equal("0.5", GameObject.Find("Score").GetComponent<Text>().text);
        Assert.Equal(0.5f, SkillzCrossPlatform.streamedScore);

        // Finish reports only during a match; Abort then ends the match.
        SkillzCrossPlatform.matchInProgress = false;
        scene.tester.Finish();
        Assert.Null(SkillzCrossPlatform.finalScore);
        SkillzCrossPlatform.matchInProgress = true;
        scene.tester.Finish();
        Assert.Equal(0.5f, SkillzCrossPlatform.finalScore);

        SkillzCrossPlatform.matchInProgress = true;
        scene.tester.Abort();
        Assert.False(SkillzCrossPlatform.IsMatchInProgress());
    }

    /// <summary>
    /// "/" separates columns, so the last case scores two full houses: 2 × 12000. Four cards still
    /// make four of a kind, and A 2 3 4 5 counts as a straight.
    /// </summary>
    [Theory]
    [InlineData("10H JH QH KH AH", "Royal-Flush 60000")]
    [InlineData("9S 10S JS QS KS", "Straight-Flush 40000")]
    [InlineData("9C 9D 9H 9S 2C", "Four-of-a-kind 26800")]
    [InlineData("9C 9D 9H 9S", "Four-of-a-kind 26800")]
    [InlineData("KC KD KH 2S 2C", "Full-house 12000")]
    [InlineData("2D 7D 9D JD KD", "Flush 9300")]
    [InlineData("8C 9D 10H JS QC", "Straight 6700")]
    [InlineData("AC 2D 3H 4S 5C", "Straight 6700")]
    [InlineData("5C 5D 5H 9S KC", "Three-of-a-kind 4000")]
    [InlineData("5C 5D 9H 9S KC", "Two-pairs 2300")]
    [InlineData("5C 5D 8H 9S KC", "Pair 1000")]
    [InlineData("2C 5D 9H JS KC", "")]
    [InlineData("KC KD KH 2S 2C/3C 3D 3H 4S 4C", "Full-house 24000")]
    public void EachColumnScoresItsHand(string columns, string hand)
    {
        // Without Start nothing is dealt, so the board is filled here.
        GameHolder holder = GameScene.Round(false).holder;
        holder.placedCards = new GameObject[25];
        string[] cardsByColumn = columns.Split('/');
        for (int column = 0; column < cardsByColumn.Length; column++)
        {
            string[] cards = cardsByColumn[column].Split(' ');
            for (int row = 0; row < cards.Length; row++)
            {
                holder.placedCards[row * 5 + column] = Create(holder, cards[row]);
            }
        }

        // The hand's points come from its second word, "Flush 9300" giving 9300; the untouched
        // clock adds 3000.
        int points = hand == "" ? 0 : int.Parse(hand.Split(' ')[1]);
        Assert.Equal(points + 3000, holder.CalculateScore());
        Assert.Equal((hand == "" ? "" : hand + " ") + "Time-left 3000 ", RecordHolder.score);
    }

    [Theory]
    [InlineData(42.9f, 420)]
    [InlineData(-0.5f, 0)]
    public void TimeBonusIsTenPointsAWholeSecondLeft(float timeLeft, int bonus)
    {
        GameHolder holder = GameScene.Round(false).holder;
        holder.placedCards = new GameObject[25];
        // With an empty board there is no hand and the score is the bonus alone: 42.9 s gives 42 ×
        // 10 = 420, and a negative time gives 0.
        holder.maxTime = timeLeft;

        Assert.Equal(bonus, holder.CalculateScore());
        Assert.Equal("Time-left " + bonus + " ", RecordHolder.score);
    }

    private static GameScene Started(bool match)
    {
        GameScene scene = GameScene.Round(match);
        scene.Start();
        return scene;
    }

    private static void Click(GameScene scene, Vector3 position)
    {
        Input.mousePosition = position;
        Input.mouseButtonDown = 0;
        // A zero-length frame leaves the clock where it is.
        scene.Frame(0f);
    }

    private static void AssertResults(GameHolder holder, string marker, string hand, string amount)
    {
        Assert.True(holder.scoreExplain[0].activeSelf);
        // Joining active slot names shows a missing marker as "" and extra ones as "Col 1,Col 3".
        Assert.Equal(marker, string.Join(",", holder.scoreSlots.Where(slot => slot.activeSelf).Select(slot => slot.name)));
        Assert.Equal(hand, holder.scoreTextName.text);
        Assert.Equal(amount, holder.scoreTextAmount.text);
    }

    private static Sprite Overlay(GameObject card)
    {
        // Child 1 is the Overlay that Round adds after Face.
        return card.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite;
    }

    // A card named as rank and suit letter, such as 10H, QS or AD.
    private static Card Data(string name)
    {
        string rank = name.Substring(0, name.Length - 1);
        // "10H" gives rank "10" and power 10; "QS" gives 12 and "AD" 14.
        int power = "JQKA".Contains(rank) ? 11 + "JQKA".IndexOf(rank) : int.Parse(rank);
        // The suit is the enum whose name starts with the last letter; GetCard indexes type * 13 +
        // power - 2, so QS is 3 * 13 + 10 = 49.
        return CardPool.instance.GetCard(Enum.GetValues<CardType>().First(type => type.ToString()[0] == name[^1]), power);
    }

    private static GameObject Create(GameHolder holder, string name)
    {
        Card card = Data(name);
        return holder.CreateCard(card.cardType, card.cardPower);
    }
}
