using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that a scene of the game holds, as the Unity editor would, and runs
/// its frames as Unity's player loop does. The example host and the tests share it.
/// </summary>
public class GameScene
{
    public GameHolder holder;
    public GameTest tester;
    public CardPause pause;
    public GameObject logo;
    // The object whose scripts get Start and Update.
    private GameObject scripts;

    /// <summary>
    /// The round's scene, with a match in progress or not; GameHolder's Start has not run yet.
    /// </summary>
    public static GameScene Round(bool match)
    {
        GameScene scene = new GameScene();
        Begin("Game", match);
        // A new round starts with no record, as the menu leaves it.
        RecordHolder.score = "";
        RecordHolder.scoreInt = 0;
        RecordHolder.finished = false;
        RecordHolder.abandoned = false;
        new GameObject("CardPool").AddComponent<CardPool>();
        GameObject canvas = Make("Canvas", 0f, 0f, null, true);
        scene.pause = Make("Modal Close", 0f, 0f, canvas, false).AddComponent<CardPause>();
        scene.logo = Make("logo", -7f, 4f, null, true);
        GameHolder holder = new GameObject("GameHolder").AddComponent<GameHolder>();
        holder.quitWarning = Make("Quit Warning", 0f, 0f, canvas, false);
        // The card prefab: its face, then the overlay that marks the newest cards.
        holder.prefabCard = Make("Card", 0f, -20f, null, true);
        holder.prefabCard.AddComponent<CardValue>();
        Make("Face", 0f, -20f, holder.prefabCard, true).AddComponent<SpriteRenderer>();
        Make("Overlay", 0f, -20f, holder.prefabCard, true).AddComponent<SpriteRenderer>();
        holder.originalCard = UnityEngine.Object.Instantiate(holder.prefabCard);
        holder.originalCard.name = "Open Card";
        holder.originalCard.tag = "Draggable";
        holder.originalCard.transform.position = new Vector3(6f, -3f, 0f);
        holder.spriteGood = new Sprite();
        holder.spriteBad = new Sprite();
        holder.slots = Enumerable.Range(0, 5).Select(i => Make(i.ToString(), -4f + 2f * i, 3f, null, true)).ToArray();
        holder.delta = new Vector3(0f, -1f, 0f);
        holder.textMesh = Make("Clock", 5f, 4f, null, true).AddComponent<TextMeshPro>();
        holder.textMesh.text = "5:00";
        holder.cardCountMesh = Make("Cards Left", 6f, -2f, null, true).AddComponent<TextMeshPro>();
        GameObject results = Make("Results", 0f, 0f, canvas, false);
        holder.scoreExplain = new[] { results };
        holder.scoreSlots = Enumerable.Range(0, 5).Select(i => Make("Col " + i, -4f + 2f * i, 4f, results, false)).ToArray();
        holder.scoreTextName = Make("Hand Name", 0f, 0f, results, true).AddComponent<TextMeshProUGUI>();
        holder.scoreTextAmount = Make("Hand Amount", 0f, -1f, results, true).AddComponent<TextMeshProUGUI>();
        holder.loadOverlay = Make("Load Overlay", 0f, 0f, canvas, false);
        scene.holder = holder;
        scene.scripts = holder.gameObject;
        return scene;
    }

    /// <summary>
    /// The harness's scene: GameTest in a match, with its "Score" text.
    /// </summary>
    public static GameScene Harness()
    {
        GameScene scene = new GameScene();
        Begin("Test", true);
        new GameObject("Score").AddComponent<Text>().text = "0";
        scene.tester = new GameObject("GameTest").AddComponent<GameTest>();
        scene.scripts = scene.tester.gameObject;
        return scene;
    }

    private static void Begin(string sceneName, bool match)
    {
        SceneManager.CreateScene(sceneName);
        SkillzCrossPlatform.matchInProgress = match;
        SkillzCrossPlatform.streamedScore = null;
        SkillzCrossPlatform.finalScore = null;
    }

    private static GameObject Make(string name, float x, float y, GameObject parent, bool active)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0f);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    public void Start()
    {
        scripts.SendMessage("Start");
    }

    /// <summary>
    /// Runs one frame of the given length, then clears the frame's input.
    /// </summary>
    public void Frame(float seconds)
    {
        Time.deltaTime = seconds;
        scripts.SendMessage("Update");
        Input.keyDown = KeyCode.None;
        Input.mouseButtonDown = -1;
    }

    /// <summary>
    /// Lets the given seconds pass, in frames of at most 0.1 s.
    /// </summary>
    public void Wait(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds * 10f);
        for (int i = 0; i < frames; i++)
        {
            Frame(seconds / frames);
        }
    }

    /// <summary>
    /// The face-up card that can be dragged, or null once all are down.
    /// </summary>
    public GameObject OpenCard()
    {
        return new[] { holder.originalCard }.Concat(holder.backups).FirstOrDefault(card => card.tag == "Draggable");
    }

    /// <summary>
    /// Drops the open card on a column's slot, as a drag does. Returns null, or why it was refused.
    /// </summary>
    public string Drop(int column)
    {
        GameObject card = OpenCard();
        if (pause.cardPause || card == null) return "the round is over";
        if (!holder.Place(card, holder.slots[column], true)) return "column " + column + " is already filled in this row";
        return null;
    }
}
