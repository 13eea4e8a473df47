// The host's part for the tests: each test starts in a newly loaded scene with empty
// PlayerPrefs, builds the objects that the scripts look up, and steps the engine stand-in.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host
{
    /// <summary>
    /// Collects what the scripts write to the console once the constructor redirects it; tests
    /// search this text for the analytics lines for page begin, page end and event labels.
    /// </summary>
    protected readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test method, so each test gets its own fresh scene and
    /// output buffer; with parallel runs disabled, no two tests touch the console and static scene
    /// state at once.
    /// </summary>
    protected Host()
    {
        Fresh();
        Console.SetOut(output);
    }

    /// <summary>A newly loaded scene "level", empty PlayerPrefs, a phone screen.</summary>
    protected static void Fresh()
    {
        // Loading "level" first puts every object made afterwards in the new scene, and scripts
        // see "level" as the active scene until they load another one.
        SceneManager.LoadScene("level");
        PlayerPrefs.DeleteAll();
        // 1080 x 1920 is the phone case; tests that want a tablet set 1536 x 2048 after this call.
        Screen.SetResolution(1080, 1920, true);
        // A fixed seed makes the random deals and item order repeat from run to run, so the
        // asserted counts and positions stay stable.
        UnityEngine.Random.InitState(7);
    }

    protected static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// The parent link lets GameObject.Find resolve paths such as "Answers/exercise/reuse".
    /// </summary>
    protected static GameObject Make(string name, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
            o.transform.SetParent(parent.transform);
        return o;
    }

    protected static T With<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Places the object in screen space and gives it a 100 by 100 size, so drags aimed at this
    /// position have a sized target.
    /// </summary>
    protected static GameObject At(GameObject o, float x, float y)
    {
        o.transform.position = new Vector3(x, y, 0);
        o.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        return o;
    }

    /// <summary>Four bins with their animators, 250 px apart at the height 300.</summary>
    protected static void Bins(GameObject parent, params string[] names)
    {
        // The bins sit left to right on one row at y 300: the first name at x 150, then 400, 650
        // and 900.
        for (int i = 0; i != names.Length; i++)
            At(With<Animator>(names[i], parent).gameObject, 150 + 250 * i, 300);
    }

    /// <summary>
    /// The objects are named name0, name1 and so on, each holding one T.
    /// </summary>
    protected static GameObject[] Many<T>(string name, int count, GameObject parent = null) where T : Component, new()
    {
        GameObject[] all = new GameObject[count];
        for (int i = 0; i != count; i++)
            all[i] = With<T>(name + i, parent).gameObject;
        return all;
    }

    protected static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        // The index suffix keeps each sprite distinct, and the prefix still names its bin, which
        // PairTests reads back with StartsWith.
        for (int i = 0; i != count; i++)
            sprites[i] = new Sprite { name = name + i };
        return sprites;
    }

    protected static T Button<T>(string name, GameObject parent = null) where T : Component, new()
    {
        // The Button is what Click invokes and the Animator gives State something to read.
        GameObject o = Make(name, parent);
        o.AddComponent<Button>();
        o.AddComponent<Animator>();
        return o.AddComponent<T>();
    }

    /// <summary>
    /// Invokes the onClick listeners directly, with no pointer event, so the script must already
    /// have added its listener; tests step the engine once before the first click.
    /// </summary>
    protected static void Click(Component button) => button.GetComponent<Button>().onClick.Invoke();

    protected static void Drag(Component item, Vector3 to)
    {
        // One pointer at the target is passed to begin, drag and end in turn, so the whole gesture
        // runs in one call with no steps between; the item must implement all three handler
        // interfaces or the cast throws.
        PointerEventData pointer = new PointerEventData { position = new Vector2(to.x, to.y) };
        ((IBeginDragHandler)item).OnBeginDrag(pointer);
        ((IDragHandler)item).OnDrag(pointer);
        ((IEndDragHandler)item).OnEndDrag(pointer);
    }

    protected static string TextOf(GameObject o) => o.GetComponent<Text>().text;
    /// <summary>
    /// SortTests expects null from an animator that nothing has played yet.
    /// </summary>
    protected static string State(GameObject o) => o.GetComponent<Animator>().state;
    protected static Sprite SpriteOf(GameObject o) => o.GetComponent<Image>().sprite;
    protected static Vector3 ScaleOf(GameObject o) => o.transform.localScale;

    /// <summary>The score texts and sounds of a game's datahandle; the games name them alike.</summary>
    protected static void Scores(dynamic data)
    {
        GameObject right_scores = With<Text>("right_scores").gameObject;
        right_scores.AddComponent<Animator>();
        data.right_scores = right_scores;
        data.score_show = With<Text>("score_show").gameObject;
        data.fitsound = With<AudioSource>("fit");
        data.endsound = With<AudioSource>("end");
    }

    /// <summary>The star pictures, star rows and award button of a game's datahandle.</summary>
    protected static void Stars(dynamic data, int count)
    {
        // The tests index m_stars as bin * 5 + star - 1, so a count of 20 gives four bins five
        // stars each.
        data.m_star_pic = new Sprite();
        data.m_empty_star_pic = new Sprite();
        data.m_stars = Many<Image>("star", count);
        data.button_award = With<Animator>("award").transform;
        data.award_garbage_star = Many<Image>("award_star", 5);
    }

    /// <summary>The objects that the games' datahandles and buttons look up under "Answers".</summary>
    protected static GameObject Panels()
    {
        // Builds the tree that the scripts and tests reach by path, such as
        // "Answers/gamewin/bigaward_panel/score_circle/Text" and "Answers/pass_criteria".
        GameObject answers = Make("Answers");
        GameObject pass_level = Make("bigaward_panel", Make("pass_level", answers));
        // Makes star_1, star_2 and star_3; the loop stops when i reaches 4.
        for (int i = 1; i != 4; i++)
            Make("star_" + i, pass_level);
        GameObject win = Make("bigaward_panel", With<Animator>("gamewin", answers).gameObject);
        With<Text>("Text", Make("score_circle", win));
        With<Text>("percent", win);
        With<Text>("Text", Make("score", answers));
        With<Animator>("awardwin", answers);
        Make("pass_criteria", answers);
        Make("upgrading_background", answers);
        Make("upgrad_image", answers);
        return answers;
    }
}
