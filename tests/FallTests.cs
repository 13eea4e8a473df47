using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FallTests : Host
{
    /// <summary>
    /// The place of a kind here is its number: KindOf returns it from an item's sprite name, and
    /// Right treats lane k as the lane of kind k.
    /// </summary>
    static readonly string[] kinds = { "other", "kitchen", "harm", "reuse" };
    Transform[] foods = new Transform[3];
    Transform[] points = new Transform[4];
    GameObject[] images, drags, right_scores;
    /// <summary>
    /// Reads food_lanes from whichever datahandle the test built, so Land and KindOf serve both
    /// variants.
    /// </summary>
    Func<int[]> lanes;

    /// <summary>Three falling items over four lanes, from the height 1600 down to 200, with what
    /// both falling games look up.</summary>
    T Scene<T, D>() where T : MonoBehaviour, new() where D : MonoBehaviour, new()
    {
        GameObject answers = Panels();
        for (int i = 0; i != 4; i++)
        {
            GameObject item = Make("item_" + (i + 1), answers);
            // item_4 is made but not kept, so only three items are steered.
            if (i != 3)
                foods[i] = item.transform;
            // Start points are 250 apart at height 1600: x is 150, 400, 650 and 900.
            points[i] = At(Make("start_point" + (i + 1), answers), 150 + 250 * i, 1600).transform;
        }
        images = Many<Image>("food", 3);
        drags = Many<Image>("drag", 3);
        right_scores = Many<Text>("right", 4);
        for (int i = 0; i != 4; i++)
            right_scores[i].AddComponent<Animator>();
        for (int i = 0; i != 3; i++)
        {
            At(drags[i], 0, 0);
            // The index ties drag i to item i; it is set through whichever of the two drag types D
            // is.
            MonoBehaviour drag = drags[i].AddComponent<D>();
            if (drag is War_drag one)
                one.index = i;
            if (drag is War_speed_drag two)
                two.index = i;
        }
        // The caller fills Datas before the next step, which is when its Start runs.
        return With<T>("Datas", answers);
    }

    /// <summary>Sets what both datahandles share; their fields have the same names.</summary>
    void Fill(dynamic data)
    {
        // With dynamic, one method fills either datahandle; a field that is missing or misnamed
        // fails only at run time.
        data.m_images_other = Sprites("other", 3);
        data.m_images_kitchen = Sprites("kitchen", 3);
        data.m_images_harm = Sprites("harm", 3);
        data.m_images_reuse = Sprites("reuse", 3);
        data.foods = foods;
        data.foods_image = images;
        data.ondrag_foods_image = drags;
        data.start_points = points;
        data.destination = At(Make("destination"), 540, 200).transform;
        data.rightsound = With<AudioSource>("right_sound");
        data.endsound = With<AudioSource>("end");
        data.failsound = With<AudioSource>("fail");
        data.character_level_image = With<Text>("level").gameObject;
        data.progress_image = With<Image>("progress").gameObject;
        data.right_scores = right_scores;
        data.wrong_scores = Many<Animator>("wrong", 4);
    }

    war_datahandle War()
    {
        war_datahandle data = Scene<war_datahandle, War_drag>();
        Fill(data);
        lanes = () => data.food_lanes;
        data.foods_icons = Array.ConvertAll(Many<Image>("icon", 3), o => o.transform);
        data.small_icons = Sprites("icon", 5);
        Stars(data, 20);
        data.big_light_show = Many<Animator>("light", 4);
        data.dun_star = Many<Animator>("dun", 4);
        data.show_indicator = Array.ConvertAll(Many<Image>("indicator", 4), o => o.transform);
        Engine.Step(1);
        return data;
    }

    /// <summary>
    /// Kind by sprite-name prefix: kitchen2 gives 1, and a name matching no kind gives -1.
    /// </summary>
    int KindOf(int i) => Array.FindIndex(kinds, k => SpriteOf(images[i]).name.StartsWith(k));

    /// <summary>Steers every item into the lane that lane(kind) picks and steps until count items
    /// have landed; returns the lane of the last one.</summary>
    int Land(int count, Func<int, int> lane)
    {
        // Each round drags any item that is not in its wanted lane to that lane's x at height 900,
        // notes each item's height and lane, and runs one step. An item whose height went up was
        // put back at the top, so it counts as landed, and its lane from before the step is
        // returned.
        int last = -1;
        while (count > 0)
        {
            float[] heights = new float[3];
            int[] before = new int[3];
            for (int i = 0; i != 3; i++)
            {
                if (lanes()[i] != lane(KindOf(i)))
                    Drag((Component)drags[i].GetComponent<War_drag>() ?? drags[i].GetComponent<War_speed_drag>(), new Vector3(points[lane(KindOf(i))].position.x, 900, 0));
                heights[i] = foods[i].position.y;
                before[i] = lanes()[i];
            }
            Engine.Step(1);
            for (int i = 0; i != 3; i++)
                if (foods[i].position.y > heights[i])
                {
                    count--;
                    last = before[i];
                }
        }
        return last;
    }

    static int Right(int kind) => kind;

    /// <summary>How far the highest item falls in one step.</summary>
    float Fall()
    {
        // The highest item is measured, since a lower one may land during the step and be put back
        // up; falling gives a negative result, a pause gives 0.
        Transform top = foods[0];
        foreach (Transform food in foods)
            if (food.position.y > top.position.y)
                top = food;
        float y = top.position.y;
        Engine.Step(1);
        return top.position.y - y;
    }

    string Level(dynamic data) => TextOf(data.character_level_image);
    float Progress(dynamic data) => data.progress_image.GetComponent<Image>().fillAmount;

    [Fact]
    public void Falling_items_score_in_their_own_lane_raise_the_level_and_speed_and_next_count_begins_again()
    {
        war_datahandle data = War();
        War_start start = Button<War_start>("start");
        Engine.Step(1);
        Click(start);
        Assert.Equal(Vector3.zero, ScaleOf(GameObject.Find("Answers/pass_criteria")));
        // Falls 2 pixels a step at the start, 3 after one right landing and 4 at level 2.
        Assert.Equal(-2, Fall(), 3);
        Land(1, Right);
        Assert.Equal("+1", TextOf(right_scores[0]));
        Assert.Equal(0.03f, Progress(data), 3);
        Assert.Equal(-3, Fall(), 3);
        // The cap of 40 landings ends the loop even if the level never changes.
        for (int i = 0; i != 40 && Level(data) == "1"; i++)
            Land(1, Right);
        Assert.Equal("2", Level(data));
        Assert.Equal(0, Progress(data));
        Assert.Equal(-4, Fall(), 3);

        data.nextCount();
        Assert.Equal("1", Level(data));
        Assert.Equal(0, Progress(data));
        Assert.Equal(1600, foods[0].position.y);
        Assert.Equal(-3.8f, Fall(), 3);
    }

    [Fact]
    public void Falling_combo_stops_at_3_the_level_stays_at_least_1_and_a_shown_star_is_taken_instead_of_progress()
    {
        war_datahandle data = War();
        Land(1, Right);
        // Lane kind + 1, wrapping at 4, is never the right one: harm, 2, goes to lane 3 and reuse,
        // 3, to lane 0.
        Land(1, kind => (kind + 1) % 4);
        Assert.Equal(0, Progress(data));
        Assert.Equal("1", Level(data));

        // Four right landings in a row show +1, +2, +3, +3, as Math.Min caps the expected combo at
        // 3.
        for (int i = 1; i != 5; i++)
        {
            Land(1, Right);
            Assert.Equal("+" + Math.Min(i, 3), TextOf(right_scores[0]));
        }
        // Land returns the lane of the landing that gained a star; that lane's star images begin
        // at lane * 5.
        int lane = 0;
        while (data.star[lane] == 0)
            lane = Land(1, Right);
        Assert.Same(data.m_star_pic, SpriteOf(data.m_stars[lane * 5]));
        Assert.Equal("lighton", State(data.big_light_show[lane]));
        float progress;
        // Every landing here is wrong: items of the starred lane's kind go to the next lane, all
        // others into the starred lane. The loop ends after one lands in the starred lane, and
        // progress is read before that landing, so the asserts compare across exactly that drop.
        do
            progress = Progress(data);
        while (Land(1, kind => kind == lane ? (lane + 1) % 4 : lane) != lane);
        Assert.Equal(progress, Progress(data));
        Assert.Same(data.m_empty_star_pic, SpriteOf(data.m_stars[lane * 5]));
        Assert.Equal("score_positive", State(data.dun_star[lane]));

        // A drop 100 pixels right of lane 1's point still gives lane 1 and snaps the item to that
        // point's x.
        Drag(drags[0].GetComponent<War_drag>(), new Vector3(points[1].position.x + 100, 900, 0));
        Assert.Equal(1, data.food_lanes[0]);
        Assert.Equal(points[1].position.x, foods[0].position.x);
    }

    [Fact]
    public void Falling_slider_reward_and_close_buttons()
    {
        war_datahandle data = War();
        Slider slider = With<Slider>("slider");
        slider.gameObject.AddComponent<War_slider>();
        War_reward reward = Button<War_reward>("reward");
        reward.stars = Many<Image>("row", 10);
        reward.m_star_pic = data.m_star_pic;
        War_close close = Button<War_close>("close");
        Engine.Step(1);
        slider.value = 1;
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), data.show_indicator[0].localScale);
        slider.value = 0;
        Assert.Equal(Vector3.zero, data.show_indicator[0].localScale);

        int lane = 0;
        while (data.star[lane] == 0)
            lane = Land(1, Right);
        // After the reward click the items stop, each lane holds one star, and the last lane's
        // first star, entry 3 * 5 = 15, is lit; 175 steps, 3.5 s, later they fall again.
        Click(reward);
        Assert.Contains("TalkingData TrackEventWithLabel level reward", output.ToString());
        Assert.Equal(0, Fall());
        Assert.Equal(new[] { 1, 1, 1, 1 }, data.star);
        Assert.Same(data.m_star_pic, SpriteOf(data.m_stars[15]));
        Assert.Equal("awardwin", State(GameObject.Find("Answers/awardwin")));
        Engine.Step(175);
        Assert.NotEqual(0, Fall());

        data.godown = false;
        Click(close);
        Assert.Contains("TalkingData TrackEventWithLabel level thanks", output.ToString());
        Assert.NotEqual(0, Fall());
    }

    [Fact]
    public void Timed_falling_items_level_up_count_down_and_show_the_highest_level()
    {
        war_speed_datahandle data = Scene<war_speed_datahandle, War_speed_drag>();
        Fill(data);
        lanes = () => data.food_lanes;
        data.time_show = With<Text>("time").gameObject;
        data.init_time = 60;
        Engine.Step(1);
        Land(1, Right);
        Assert.Equal("+1", TextOf(right_scores[0]));
        // Each right landing adds 0.1 progress here, against 0.03 in the starred game.
        Assert.Equal(0.1f, Progress(data), 3);
        while (Level(data) == "1")
            Land(1, Right);
        data.init_time = 2;
        // With 2 seconds set, 50 steps, one second, leave 0:01; 100 more reach the end of the
        // round.
        Engine.Step(50);
        Assert.Equal("0:01", TextOf(data.time_show));
        Engine.Step(100);
        Assert.Equal("gamewin", State(GameObject.Find("Answers/gamewin")));
        Assert.Equal("2", TextOf(GameObject.Find("Answers/score/Text")));
        Engine.Step(151);
        Assert.Equal("2", TextOf(data.big_score_show));
        Assert.Equal("感谢为环保努力", TextOf(data.big_percentage_show));
        Assert.Equal(0, Fall());

        data.nextCount();
        Assert.Equal("1", Level(data));
        Assert.Equal(-3.8f, Fall(), 3);
        // The step inside Fall plus these 49 make 50, one second off the full 60.
        Engine.Step(49);
        Assert.Equal("0:59", TextOf(data.time_show));
    }
}
