/*
 * Checks the one-item sorting games, where a single item is dragged onto one of four bins, and the
 * city speed game, where eight items on a row are dragged to bins. Single builds the bins, the
 * item and the shared datahandle fields; Divide and DivideSpeed add each game's extras, then step
 * three times so the first item shows. A right drop scores the combo times the bin's stars plus
 * one and brings the next item after 25 steps. A wrong bin plays the wrong sound and keeps the
 * item, and the timed games end in a result panel whose text depends on how many drops were right.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SortTests : Host
{
    /// <summary>
    /// Order differs from PairTests: Index 0 is reuse, 1 kitchen, 2 harm, 3 other, in step with
    /// m_images_1 to m_images_4.
    /// </summary>
    static readonly string[] bins = { "reuse", "kitchen", "harm", "other" };
    GameObject garbage;

    static Vector3 Bin(string name) => GameObject.Find("Answers/" + name).transform.position;

    /// <summary>The bins, the item and what both one-item games share.</summary>
    T Single<T, D>(int sprites) where T : MonoBehaviour, new() where D : MonoBehaviour, new()
    {
        GameObject answers = Panels();
        Bins(answers, bins);
        // The item starts at (540, 1200), away from the bins on the y 300 row.
        garbage = At(With<Image>("garbage", answers).gameObject, 540, 1200);
        garbage.AddComponent<D>();
        T data = With<T>("Datas", answers);
        dynamic fields = data;
        fields.m_images_1 = Sprites("reuse", sprites);
        fields.m_images_2 = Sprites("kitchen", sprites);
        fields.m_images_3 = Sprites("harm", sprites);
        fields.m_images_4 = Sprites("other", sprites);
        fields.wrongsound = With<AudioSource>("wrong");
        Scores(data);
        return data;
    }

    Divide_datahandle Divide(bool time_circle = false)
    {
        Divide_datahandle data = Single<Divide_datahandle, Divide_drag>(50);
        data.small_icons = Sprites("icon", 5);
        data.garbage_small_icon = With<Image>("icon").gameObject;
        Stars(data, 20);
        data.big_light_show = Many<Animator>("light", 4);
        data.time_circle = time_circle;
        data.time_animation = With<Animator>("time").gameObject;
        data.show_indicator = Make("indicator").transform;
        Engine.Step(3);
        return data;
    }

    /// <summary>
    /// The bin of the current item, as the drag script holds it; Right relies on it indexing bins.
    /// </summary>
    int Index => garbage.GetComponent<Divide_drag>().index;

    /// <summary>A drop on the item's bin, then the half second until the next item.</summary>
    void Right()
    {
        Drag(garbage.GetComponent<Divide_drag>(), Bin(bins[Index]));
        Engine.Step(25);
    }

    [Fact]
    public void Divide_scores_right_drops_by_combo_a_wrong_bin_resets_it_and_a_far_drop_does_nothing()
    {
        Divide_datahandle data = Divide();
        Sprite first = SpriteOf(garbage);
        Right();
        Assert.Equal("+1", TextOf(data.right_scores));
        Assert.Equal("1", TextOf(data.score_show));
        Assert.NotSame(first, SpriteOf(garbage));
        Assert.Equal(Vector3.one, ScaleOf(garbage));
        Right();
        Assert.Equal("+2", TextOf(data.right_scores));
        Assert.Equal("3", TextOf(data.score_show));

        Sprite item = SpriteOf(garbage);
        // (540, 1800) is on no bin, so nothing plays and the item stays for another try.
        Drag(garbage.GetComponent<Divide_drag>(), new Vector3(540, 1800, 0));
        Assert.False(data.wrongsound.isPlaying);
        // (Index + 1) % 4 is always a wrong bin; the item stays after the wait, and the next right
        // drop scores "+1", so the combo restarted and the score goes from 3 to 4.
        Drag(garbage.GetComponent<Divide_drag>(), Bin(bins[(Index + 1) % 4]));
        Assert.True(data.wrongsound.isPlaying);
        Engine.Step(25);
        Assert.Same(item, SpriteOf(garbage));
        Right();
        Assert.Equal("+1", TextOf(data.right_scores));
        Assert.Equal("4", TextOf(data.score_show));
    }

    [Fact]
    public void Divide_combo_stops_at_10_and_a_bin_earns_star_n_after_10n_plus_1_right_drops()
    {
        Divide_datahandle data = Divide();
        int[] right = new int[4];
        for (int k = 1; right[0] != 32 && right[1] != 32 && right[2] != 32 && right[3] != 32; k++)
        {
            int c = Index;
            Right();
            right[c]++;
            // Star 1 comes on a bin's 11th right drop and star 2 on its 32nd, 21 later, so star n
            // needs 10n + 1 more drops; e.g. an 11th drop with the combo at 10 shows "+20".
            int stars = right[c] > 31 ? 2 : right[c] > 10 ? 1 : 0;
            Assert.Equal(stars, data.star[c]);
            Assert.Equal("+" + Math.Min(k, 10) * (stars + 1), TextOf(data.right_scores));
            if (right[c] == 11 || right[c] == 32)
            {
                // The new star is image c * 5 + stars - 1, so bin 2's second star is image 11.
                Assert.Same(data.m_star_pic, SpriteOf(data.m_stars[c * 5 + stars - 1]));
                Assert.Equal("lighton", State(data.big_light_show[c]));
                bool equal = data.star[0] == data.star[1] && data.star[1] == data.star[2] && data.star[2] == data.star[3];
                Assert.Equal(equal ? "idle" : "buttonappear", State(data.button_award.gameObject));
            }
        }
    }

    [Fact]
    public void Divide_time_limit_brings_a_new_item_and_resets_the_combo_and_start_restarts_the_clock()
    {
        Divide_datahandle data = Divide(time_circle: true);
        Assert.Equal("time_circle", State(data.time_animation));
        Right();
        Sprite item = SpriteOf(garbage);
        // The item shown after the right drop stays for 330 more steps and is replaced on the
        // 331st, and the combo restarts with it.
        Engine.Step(330);
        Assert.Same(item, SpriteOf(garbage));
        Engine.Step(1);
        Assert.NotSame(item, SpriteOf(garbage));
        Right();
        Assert.Equal("+1", TextOf(data.right_scores));

        // Setting the time animator to idle first makes the start click's "time_circle" a visible
        // change.
        data.time_animation.GetComponent<Animator>().Play("idle");
        Divide_start start = Button<Divide_start>("start");
        Engine.Step(1);
        Click(start);
        Assert.Equal(Vector3.zero, ScaleOf(GameObject.Find("Answers/pass_criteria")));
        Assert.Equal("time_circle", State(data.time_animation));
    }

    [Fact]
    public void Divide_slider_shows_and_hides_the_indicator()
    {
        Divide_datahandle data = Divide();
        Slider slider = With<Slider>("slider");
        slider.gameObject.AddComponent<Divide_slider>();
        Engine.Step(1);
        slider.value = 1;
        // At 1 the indicator shows at 0.6 scale, not at 1.
        Assert.Equal(new Vector3(0.6f, 0.6f, 1), data.show_indicator.localScale);
        slider.value = 0;
        Assert.Equal(Vector3.zero, data.show_indicator.localScale);
    }

    [Fact]
    public void Divide_reward_raises_every_bin_to_the_highest_stars_and_restarts_the_timer()
    {
        Divide_datahandle data = Divide(time_circle: true);
        Divide_reward reward = Button<Divide_reward>("reward");
        reward.stars = Many<Image>("row", 10);
        reward.m_star_pic = data.m_star_pic;
        int c;
        // Drops right until the bin just served earns its first star, so a bin holds a star when
        // reward is clicked.
        do
        {
            c = Index;
            Right();
        } while (data.star[c] == 0);

        // The click stops the clock and shows upgrad_image at once; the bins are raised on the
        // next step.
        Click(reward);
        Assert.Equal("idle", State(data.time_animation));
        Assert.Equal(Vector3.one, ScaleOf(GameObject.Find("Answers/upgrad_image")));
        // Of the reward's ten images, index 5 gets the star picture and index 0 stays without a
        // sprite.
        Assert.Same(data.m_star_pic, SpriteOf(reward.stars[5]));
        Assert.Null(SpriteOf(reward.stars[0]));
        Assert.Contains("TalkingData TrackEventWithLabel level reward", output.ToString());
        Engine.Step(1);
        Assert.Equal(Vector3.zero, ScaleOf(GameObject.Find("Answers/upgrad_image")));
        Assert.Equal(new[] { 1, 1, 1, 1 }, data.star);
        for (int i = 0; i != 4; i++)
            Assert.Same(data.m_star_pic, SpriteOf(data.m_stars[i * 5]));
        Assert.Same(data.m_star_pic, SpriteOf(data.award_garbage_star[0]));
        Assert.Same(data.m_empty_star_pic, SpriteOf(data.award_garbage_star[1]));
        Assert.Equal("awardwin", State(GameObject.Find("Answers/awardwin")));
        // The clock stays idle for 170 more steps and runs again within the 10 after.
        Engine.Step(170);
        Assert.Equal("idle", State(data.time_animation));
        Engine.Step(10);
        Assert.Equal("time_circle", State(data.time_animation));
    }

    Divide_speed_datahandle DivideSpeed(int init_time)
    {
        Divide_speed_datahandle data = Single<Divide_speed_datahandle, Divide_speed_drag>(3);
        data.time_show = With<Text>("time").gameObject;
        // init_time is in seconds at 50 steps each: with 3, the clock reads "0:02" after 53 steps
        // and "0:00" after 150, and the win panel comes 50 steps later.
        data.init_time = init_time;
        Engine.Step(3);
        return data;
    }

    void SpeedRight()
    {
        Divide_speed_drag drag = garbage.GetComponent<Divide_speed_drag>();
        Drag(drag, Bin(bins[drag.index]));
        Engine.Step(25);
    }

    [Fact]
    public void Divide_speed_scores_by_combo_counts_down_and_shows_the_result()
    {
        Divide_speed_datahandle data = DivideSpeed(3);
        SpeedRight();
        Assert.Equal("+1", TextOf(data.right_scores));
        SpeedRight();
        Assert.Equal("+2", TextOf(data.right_scores));
        Assert.Equal("3", TextOf(data.score_show));
        Assert.Equal("0:02", TextOf(data.time_show));
        Engine.Step(97);
        Assert.Equal("0:00", TextOf(data.time_show));
        Assert.Null(State(GameObject.Find("Answers/gamewin")));
        Engine.Step(50);
        Assert.Equal("gamewin", State(GameObject.Find("Answers/gamewin")));
        Assert.True(data.endsound.isPlaying);
        // The big score counts up, showing "1" after 75 steps and the full "3" after 151.
        Engine.Step(75);
        Assert.Equal("1", TextOf(data.big_score_show));
        Engine.Step(76);
        Assert.Equal("3", TextOf(data.big_score_show));
        Assert.Equal("感谢为环保努力", TextOf(data.big_percentage_show));
    }

    /// <summary>
    /// Runs a fresh game with a long clock, makes the given number of right drops, then sets
    /// init_time to 0 so the next 201 steps end the game and fill the result text.
    /// </summary>
    string Band(int drops)
    {
        Fresh();
        Divide_speed_datahandle data = DivideSpeed(120);
        for (int i = 0; i != drops; i++)
            SpeedRight();
        data.init_time = 0;
        Engine.Step(201);
        return TextOf(data.big_percentage_show);
    }

    [Fact]
    public void Result_text_follows_the_percent_band()
    {
        // 85, 75 and 55 right drops each land in a different band and text.
        Assert.Equal("超越了80%用户", Band(85));
        Assert.Equal("成绩非常优秀", Band(75));
        Assert.Equal("超越大部分用户", Band(55));
    }

    /// <summary>
    /// Filled by City; item i sits at x = 100 + 120 * i, on y 1200.
    /// </summary>
    City_speed_drag[] items;

    City_speed_datahandle City(int init_time)
    {
        GameObject answers = Panels();
        Bins(answers, city_bins);
        foreach (string bin in city_bins)
            With<Animator>("star", GameObject.Find("Answers/" + bin));
        City_speed_datahandle data = With<City_speed_datahandle>("Datas", answers);
        data.garbage_pairs = new Transform[8];
        items = new City_speed_drag[8];
        for (int i = 0; i != 8; i++)
        {
            data.garbage_pairs[i] = Make("pair" + i, answers).transform;
            GameObject item = At(With<Image>("item", data.garbage_pairs[i].gameObject).gameObject, 100 + 120 * i, 1200);
            items[i] = item.AddComponent<City_speed_drag>();
            items[i].index = i;
        }
        data.m_images_other = Sprites("other", 3);
        data.m_images_kitchen = Sprites("kitchen", 3);
        data.m_images_reuse = Sprites("reuse", 3);
        data.m_images_harm = Sprites("harm", 3);
        Scores(data);
        data.wrongsound = With<AudioSource>("wrong");
        data.time_show = With<Text>("time").gameObject;
        data.big_score_show = GameObject.Find("Answers/gamewin/bigaward_panel/score_circle/Text");
        data.init_time = init_time;
        Engine.Step(3);
        return data;
    }

    /// <summary>
    /// Each item's category indexes this order: other, kitchen, reuse, harm.
    /// </summary>
    static readonly string[] city_bins = { "other", "kitchen", "reuse", "harm" };

    [Fact]
    public void City_speed_hides_a_right_item_scores_it_refills_the_slot_and_shows_the_result()
    {
        City_speed_datahandle data = City(2);
        Drag(items[0], Bin(city_bins[items[0].category]));
        // A right drop hides the item at once, leaving its slot empty.
        Assert.Equal(Vector3.zero, ScaleOf(items[0].gameObject));
        Assert.Equal("+1", TextOf(data.right_scores));
        Assert.Equal("star_show", State(GameObject.Find(city_bins[items[0].category] + "/star")));
        Drag(items[1], Bin(city_bins[(items[1].category + 1) % 4]));
        Assert.True(data.wrongsound.isPlaying);
        Assert.Equal(Vector3.one, ScaleOf(items[1].gameObject));
        Engine.Step(25);
        Assert.Equal("1", TextOf(data.score_show));
        Engine.Step(75);
        // 100 steps after the drop the slot is filled again, and with init_time 2 the clock
        // already reads "0:00".
        Assert.Equal(Vector3.one, ScaleOf(items[0].gameObject));
        Assert.Equal("0:00", TextOf(data.time_show));
        Engine.Step(47);
        Assert.Equal("gamewin", State(GameObject.Find("Answers/gamewin")));
        // The score is also shown in "Answers/score/Text" once the win panel plays.
        Assert.Equal("1", TextOf(GameObject.Find("Answers/score/Text")));
        Engine.Step(151);
        Assert.Equal("1", TextOf(data.big_score_show));
        Assert.Equal("感谢为环保努力", TextOf(GameObject.Find("Answers/gamewin/bigaward_panel/percent")));
    }
}
