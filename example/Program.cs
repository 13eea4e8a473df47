// The host's part, done here in code since the scenes are not included: builds the objects of
// the one-item sorting scene, plays it through the scripts in src/ on the engine stand-in, and
// prints what the player sees. The game's rules stay in src/.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// The drop loop reads Divide_drag.index as a place in this array, both to find the matching
    /// bin by name and to print it, so the bins are made in this order.
    /// </summary>
    static readonly string[] bins = { "reuse", "kitchen", "harm", "other" };

    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
            o.transform.SetParent(parent.transform);
        return o;
    }

    static T With<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Sprites told apart only by name: Sprites("reuse", 3) gives reuse0, reuse1 and reuse2.
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i != count; i++)
            sprites[i] = new Sprite { name = name + i };
        return sprites;
    }

    /// <summary>
    /// A whole gesture in one call: begin, drag and end all carry the same pointer at the target's
    /// x and y, and the target's z is dropped.
    /// </summary>
    static void Drag(GameObject item, Vector3 to)
    {
        Divide_drag drag = item.GetComponent<Divide_drag>();
        PointerEventData pointer = new PointerEventData { position = new Vector2(to.x, to.y) };
        drag.OnBeginDrag(pointer);
        drag.OnDrag(pointer);
        drag.OnEndDrag(pointer);
    }

    static void Main()
    {
        Screen.SetResolution(1080, 1920, true);
        // Loading destroys every object the engine knows, so the scene is built after this line,
        // not before.
        SceneManager.LoadScene("divide");
        GameObject answers = Make("Answers");
        GameObject pass_level = Make("pass_level", answers);
        GameObject panel = Make("bigaward_panel", pass_level);
        for (int i = 1; i != 4; i++)
            Make("star_" + i, panel);
        With<Animator>("gamewin", answers);
        With<Animator>("awardwin", answers);
        for (int i = 0; i != 4; i++)
        {
            Animator bin = With<Animator>(bins[i], answers);
            // Bins sit in a row 250 pixels apart at height 300: x is 150, 400, 650 and 900.
            bin.transform.position = new Vector3(150 + 250 * i, 300, 0);
        }
        GameObject garbage = Make("garbage", answers);
        garbage.AddComponent<Image>();
        // A 100 by 100 item at the middle x of 540, high above the bins.
        garbage.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        garbage.transform.position = new Vector3(540, 1200, 0);
        garbage.AddComponent<Divide_drag>();

        Divide_datahandle data = With<Divide_datahandle>("Datas", answers);
        data.m_images_1 = Sprites("reuse", 3);
        data.m_images_2 = Sprites("kitchen", 3);
        data.m_images_3 = Sprites("harm", 3);
        data.m_images_4 = Sprites("other", 3);
        data.small_icons = Sprites("icon", 5);
        data.garbage_small_icon = With<Image>("garbage_icon", answers).gameObject;
        data.m_star_pic = new Sprite { name = "star" };
        data.m_empty_star_pic = new Sprite { name = "empty_star" };
        // Five star images per bin, read back at index * 5 + star - 1: the third star of kitchen,
        // index 1, is entry 7.
        data.m_stars = new GameObject[20];
        for (int i = 0; i != 20; i++)
            data.m_stars[i] = With<Image>("star", answers).gameObject;
        data.big_light_show = new GameObject[4];
        for (int i = 0; i != 4; i++)
            data.big_light_show[i] = With<Animator>("light", answers).gameObject;
        data.button_award = With<Animator>("award", answers).transform;
        data.score_show = With<Text>("score", answers).gameObject;
        data.right_scores = With<Text>("right_scores", answers).gameObject;
        data.right_scores.AddComponent<Animator>();
        data.fitsound = With<AudioSource>("fit", answers);
        data.wrongsound = With<AudioSource>("wrong", answers);
        data.endsound = With<AudioSource>("end", answers);

        // Start runs on every behaviour added above during the first of these steps, before any
        // drag.
        Engine.Step(3);
        Text score = data.score_show.GetComponent<Text>();
        Text plus = data.right_scores.GetComponent<Text>();
        // The last total of data.star seen, so a star line is printed only when the total changes.
        int stars = 0;
        for (int drop = 1; drop != 51; drop++)
        {
            int index = garbage.GetComponent<Divide_drag>().index;
            if (drop == 6)
            {
                // Drop 6 goes to the next bin round instead: kitchen, index 1, goes to harm, 2,
                // and other, 3, wraps to reuse, 0.
                int wrong = (index + 1) % 4;
                Drag(garbage, GameObject.Find("Answers/" + bins[wrong]).transform.position);
                Engine.Step(5);
                Console.WriteLine("drop " + drop + ": a " + bins[index] + " item onto " + bins[wrong] + ": wrong, the combo starts again");
                continue;
            }
            Drag(garbage, GameObject.Find("Answers/" + bins[index]).transform.position);
            // 26 steps are 0.52 s of game time at 50 steps a second; the combo and score texts are
            // read after them.
            Engine.Step(26);
            Console.WriteLine("drop " + drop + ": a " + bins[index] + " item onto " + bins[index] + ": " + plus.text + ", score " + score.text);
            if (Sum(data.star) != stars)
            {
                stars = Sum(data.star);
                // The new star is looked up in this drop's bin: star 2 of harm, index 2, is
                // m_stars[11], and lit means it shows m_star_pic.
                bool lit = data.m_stars[index * 5 + data.star[index] - 1].GetComponent<Image>().sprite == data.m_star_pic;
                Console.WriteLine("  star " + data.star[index] + " of " + bins[index] + (lit ? " is lit" : " is not lit"));
            }
        }
    }

    /// <summary>
    /// An empty array gives 0.
    /// </summary>
    static int Sum(int[] values)
    {
        int sum = 0;
        foreach (int v in values)
            sum += v;
        return sum;
    }
}
