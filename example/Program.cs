/*
 * Reads commands from standard input, one a line, and turns each into frame input or a direct call
 * on a scene built by GameScene, then prints the resulting state. With "test" as the first
 * argument it drives the harness scene with wait, finish and abort. Otherwise it plays a round,
 * inside a match only when the argument is "match". In a round, each accepted command but wait is
 * followed by one zero-length frame, so the scripts read the input set for it, and the loop ends
 * once a scene load is requested or input runs out.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The example host: builds the game's scene and drives GameHolder, or GameTest with "test", from
/// commands typed one a line, printing the state after each.
/// </summary>
public static class Program
{
    private const string RoundUsage = "commands: 0-4 (drop the open card on that column), wait S, esc, click X Y, next, abandon";
    private const string HarnessUsage = "commands: wait S, finish, abort";

    public static void Main(string[] args)
    {
        // No argument, or any argument other than "test" or "match", gives a round outside a
        // match.
        string mode = args.Length > 0 ? args[0] : "";
        if (mode == "test")
        {
            RunHarness();
        }
        else
        {
            RunRound(mode == "match");
        }
    }

    private static void RunRound(bool match)
    {
        // Round leaves GameHolder's Start unrun, so the match parameters are fetched before the
        // Start message is sent.
        GameScene scene = GameScene.Round(match);
        GameHolder holder = scene.holder;
        if (match) GameHolder.GetSkillzMatchParams();
        scene.Start();
        PrintRound(scene, match);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries keeps repeated or leading spaces from making empty words; an
            // empty line gives the command "", which matches no branch and prints the usage.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            int column;
            float x, y, seconds;
            // Only a lone number from 0 to 4 drops; "5", "-1" or "2 3" fall through to the usage.
            if (words.Length == 1 && int.TryParse(command, out column) && column >= 0 && column < 5)
            {
                string refusal = scene.Drop(column);
                if (refusal != null) Console.WriteLine("refused: " + refusal);
            }
            else if (words.Length == 2 && command == "wait" && Number(words[1], out seconds))
            {
                // Wait splits the time into frames of at most 0.1 s: "wait 0.25" runs ceiling(2.5)
                // = 3 frames of about 0.083 s. A zero or negative time runs no frame, and none is
                // added below.
                scene.Wait(seconds);
            }
            else if (words.Length == 1 && command == "esc")
            {
                // Frame clears the key after the frame below, so Escape counts for exactly one
                // frame.
                Input.keyDown = KeyCode.Escape;
            }
            else if (words.Length == 3 && command == "click" && Number(words[1], out x) && Number(words[2], out y))
            {
                // The coordinates reach the hit test unchanged, as world units; button 0 is reset
                // to -1 after the frame, so a click lasts one frame.
                Input.mousePosition = new Vector3(x, y, 0f);
                Input.mouseButtonDown = 0;
            }
            else if (words.Length == 1 && command == "next")
            {
                // The Next button is on the results panel.
                if (holder.scoreExplain[0].activeSelf) holder.NextScore();
                else Console.WriteLine("refused: the results panel is not shown");
            }
            else if (words.Length == 1 && command == "abandon")
            {
                // The confirm button is on the quit warning.
                if (!holder.quitWarning.activeSelf)
                {
                    Console.WriteLine("refused: the quit warning is not shown");
                }
                else
                {
                    // The tests show Abandon requests the results scene, so after the frame below
                    // the state is printed and the loop returns.
                    holder.Abandon();
                    if (match)
                    {
                        GameHolder.AbortSkillzMatch();
                        Console.WriteLine("the match is over");
                    }
                }
            }
            else
            {
                // Continue skips the frame and the print, so a malformed line changes nothing.
                Console.WriteLine(RoundUsage);
                continue;
            }
            // Every command but wait runs one frame that takes no time.
            if (command != "wait") scene.Frame(0f);
            PrintRound(scene, match);
            // The requested scene is not built here, so any load request, such as "ScoreScene"
            // after Abandon or after the last NextScore, ends the host.
            if (SceneManager.sceneRequested != null)
            {
                Console.WriteLine("scene loaded: " + SceneManager.sceneRequested);
                return;
            }
        }
    }

    private static void PrintRound(GameScene scene, bool match)
    {
        GameHolder holder = scene.holder;
        Console.WriteLine("clock " + holder.textMesh.text + ", cards left " + holder.cardCountMesh.text);
        for (int row = 0; row < 5; row++)
        {
            // placedCards is row-major, index row * 5 + column, so each printed line is one row;
            // empty cells print " --".
            Console.WriteLine("  " + string.Join(" ", Enumerable.Range(0, 5).Select(column => Name(holder.placedCards[row * 5 + column]))));
        }
        // Trim drops Name's padding, so no open card prints "--".
        Console.WriteLine("open card " + Name(scene.OpenCard()).Trim() + (holder.quitWarning.activeSelf ? ", quit warning shows" : ""));
        Console.WriteLine("record \"" + RecordHolder.score + "\" = " + RecordHolder.scoreInt);
        if (holder.scoreExplain[0].activeSelf)
        {
            // The first active score slot names the column whose hand is shown, such as "Col 1";
            // none is active when the round ends with no hand.
            GameObject marker = holder.scoreSlots.FirstOrDefault(slot => slot.activeSelf);
            Console.WriteLine("results: " + (marker == null ? "no marker" : marker.name) + ", " + holder.scoreTextName.text + ", " + holder.scoreTextAmount.text);
        }
        if (match) Console.WriteLine("streamed " + Score(SkillzCrossPlatform.streamedScore));
    }

    /// <summary>
    /// A card as rank and suit letter, such as 10H, QS or AD.
    /// </summary>
    private static string Name(GameObject card)
    {
        if (card == null) return " --";
        Card data = card.GetComponent<CardValue>().cardData;
        // Ranks 11 to 14 index "JQKA" at power - 11, so 13 gives K; 10 stays "10".
        string rank = data.cardPower <= 10 ? data.cardPower.ToString() : "JQKA"[data.cardPower - 11].ToString();
        // The suit letter is the enum name's first letter, and padding to three keeps columns
        // aligned: queen of Hearts prints " QH".
        return (rank + data.cardType.ToString()[0]).PadLeft(3);
    }

    private static void RunHarness()
    {
        GameScene scene = GameScene.Harness();
        scene.Start();
        PrintHarness();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float seconds;
            if (words.Length == 2 && words[0] == "wait" && Number(words[1], out seconds))
            {
                scene.Wait(seconds);
            }
            else if (words.Length == 1 && words[0] == "finish")
            {
                scene.tester.Finish();
            }
            else if (words.Length == 1 && words[0] == "abort")
            {
                scene.tester.Abort();
            }
            else
            {
                Console.WriteLine(HarnessUsage);
                continue;
            }
            PrintHarness();
        }
    }

    private static void PrintHarness()
    {
        // GameObject.Find sees only active objects; Harness makes "Score" active.
        Console.WriteLine("Score " + GameObject.Find("Score").GetComponent<UnityEngine.UI.Text>().text
            + ", streamed " + Score(SkillzCrossPlatform.streamedScore)
            + ", final " + Score(SkillzCrossPlatform.finalScore)
            + ", match " + (SkillzCrossPlatform.IsMatchInProgress() ? "in progress" : "over"));
    }

    private static string Score(float? score)
    {
        // Invariant culture prints 0.5 as "0.5" on any locale.
        return score.HasValue ? score.Value.ToString(CultureInfo.InvariantCulture) : "none";
    }

    private static bool Number(string word, out float value)
    {
        // Invariant culture with NumberStyles.Float accepts a sign, a decimal point and an
        // exponent, and refuses "0,5".
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
