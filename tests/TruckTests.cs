/*
 * Tests for a truck-sorting game in two variants: a plain one and a timed one. Scene builds the
 * objects the game uses and fills the data handle's fields. Engine.Step then advances frames, and
 * Drop drags item images onto the truck. The tests check scales, texts, sprite names and animator
 * states. The pairs and cars fields are shared state: Scene (or Trucks) must run before Item,
 * Find, Drop or Truck read them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TruckTests : Host
{
    /// <summary>
    /// Order matches the truck index. BinOf returns the position of the first name that prefixes
    /// the item's sprite name, so a sprite "kitchen2" gives 1, and an unmatched name gives -1.
    /// </summary>
    static readonly string[] bins = { "other", "kitchen", "reuse", "harm" };
    /// <summary>
    /// Children are used by creation order: 0 is the draggable item, 1 the sign, 2 the forbidden
    /// mark and 3 the small icon.
    /// </summary>
    Transform[] pairs;
    GameObject cars;

    /// <summary>Fifteen items with their sign, forbidden mark and small icon, the truck, the
    /// panels and what both truck games share; the items are dealt from 4 other, 4 kitchen,
    /// 4 recyclable and 3 hazardous.</summary>
    T Scene<T, D>() where T : MonoBehaviour, new() where D : MonoBehaviour, new()
    {
        GameObject answers = Panels();
        T data = With<T>("Datas", answers);
        Make("teach", answers);
        Make("exercise", answers);
        // The truck image is the drop target, and its sprite name tells which truck is shown.
        cars = At(With<Image>("cars", With<Animator>("car", answers).gameObject).gameObject, 540, 600);
        pairs = new Transform[15];
        // Items are laid in one row, 64 apart, starting at x 60, so pair 14 sits at x 956.
        for (int i = 0; i != 15; i++)
        {
            pairs[i] = Make("pair" + i, answers).transform;
            GameObject item = At(With<Image>("item", pairs[i].gameObject).gameObject, 60 + 64 * i, 1400);
            MonoBehaviour drag = item.AddComponent<D>();
            // Each drag type gets its pair's slot, since both carry an index.
            if (drag is Quick_remember_drag one)
                one.index = i;
            if (drag is Quick_remember_speed_drag two)
                two.index = i;
            With<Image>("sign", pairs[i].gameObject);
            With<Image>("forbidden", pairs[i].gameObject);
            With<Image>("icon", pairs[i].gameObject);
        }
        // A dynamic lets this one body fill either data handle by field name; a misspelled name
        // fails only when the test runs.
        dynamic fields = data;
        fields.garbage_pairs = pairs;
        fields.cars = cars;
        fields.m_images_other = Sprites("other", 4);
        fields.m_images_kitchen = Sprites("kitchen", 4);
        fields.m_images_reuse = Sprites("reuse", 4);
        // The sprite counts 4, 4, 4 and 3 add up to the fifteen pairs.
        fields.m_images_harm = Sprites("harm", 3);
        fields.m_garbage_icons = Sprites("icon", 5);
        fields.m_images_cars = Sprites("car", 8);
        fields.carsound = With<AudioSource>("car_sound");
        fields.wrongsound = With<AudioSource>("wrong");
        GameObject guan_scores = With<Text>("guan_scores").gameObject;
        guan_scores.AddComponent<Animator>();
        fields.guan_scores = guan_scores;
        fields.guan_animation = With<Animator>("guan").gameObject;
        Scores(data);
        return data;
    }

    Quick_remember_datahandle Trucks(bool time_circle = false)
    {
        Quick_remember_datahandle data = Scene<Quick_remember_datahandle, Quick_remember_drag>();
        data.big_light_show = With<Animator>("light").gameObject;
        Stars(data, 5);
        data.time_circle = time_circle;
        data.time_animation = With<Animator>("time").gameObject;
        // Three frames run before the test acts.
        Engine.Step(3);
        return data;
    }

    GameObject Item(int i) => pairs[i].GetChild(0).gameObject;
    int BinOf(int i) => Array.FindIndex(bins, b => SpriteOf(Item(i)).name.StartsWith(b));
    string Truck => SpriteOf(cars).name;
    string CarState => State(GameObject.Find("Answers/car"));

    /// <summary>A shown item of the bin, or of another bin for a negative one.</summary>
    int Find(int bin)
    {
        // A shown item has x scale 1, because a right drop scales it to zero. A negative bin means
        // "not bin -bin-1", so Find(-1) returns the first shown item outside bin 0.
        for (int i = 0; i != 15; i++)
            if (ScaleOf(Item(i)).x == 1 && (bin >= 0 ? BinOf(i) == bin : BinOf(i) != -bin - 1))
                return i;
        return -1;
    }

    /// <summary>
    /// Uses the plain drag if present, else the speed drag, and drags it to the truck's position.
    /// </summary>
    void Drop(int i) => Drag((Component)Item(i).GetComponent<Quick_remember_drag>() ?? Item(i).GetComponent<Quick_remember_speed_drag>(), cars.transform.position);

    /// <summary>Plays a round of four trucks with this many right drops, the lower trucks first;
    /// returns the round's bonus text once the next round's items are dealt.</summary>
    string Round(Quick_remember_datahandle data, Quick_remember_ok ok, int right)
    {
        for (int truck = 0; truck != 4; truck++)
        {
            // The budget is shared across trucks, so with 5, truck 0 takes its four items and
            // truck 1 gets one.
            for (int i = Find(truck); right != 0 && i >= 0; i = Find(truck), right--)
                Drop(i);
            // The next truck's sprite appears 50 steps after ok.
            Click(ok);
            Engine.Step(50);
        }
        // After the fourth truck, 50 more steps let the bonus text be set.
        Engine.Step(50);
        return TextOf(data.guan_scores);
    }

    [Fact]
    public void Trucks_teach_the_signs_then_judge_drops_against_the_truck_and_ok_sends_it_away()
    {
        Quick_remember_datahandle data = Trucks();
        Quick_remember_ok ok = Button<Quick_remember_ok>("ok");
        Assert.Equal(Vector3.one, pairs[0].GetChild(1).localScale);
        Assert.Equal(Vector3.one, ScaleOf(GameObject.Find("Answers/teach")));
        // The 150 teaching steps hide the signs and show the exercise panel.
        Engine.Step(150);
        Assert.Equal(Vector3.zero, pairs[0].GetChild(1).localScale);
        Assert.Equal(Vector3.one, ScaleOf(GameObject.Find("Answers/exercise")));
        Assert.Equal("car0", Truck);
        Assert.Equal("cars", CarState);

        int right = Find(0);
        Drop(right);
        Assert.Equal(Vector3.zero, ScaleOf(Item(right)));
        Assert.Equal("+1", TextOf(data.right_scores));
        // The first truck takes bin 0, so this picks an item it must reject.
        int wrong = Find(-1);
        Drop(wrong);
        // A wrong drop leaves the item in place and shows its forbidden mark.
        Assert.Equal(Vector3.one, ScaleOf(Item(wrong)));
        Assert.Equal(Vector3.one, pairs[wrong].GetChild(2).localScale);
        Engine.Step(25);
        // Only the right drop counts toward the score.
        Assert.Equal("1", TextOf(data.score_show));

        Click(ok);
        Assert.Equal("cars_out", CarState);
        // The sprite is still car0 one step before the 50th.
        Engine.Step(49);
        Assert.Equal("car0", Truck);
        Engine.Step(1);
        Assert.Equal("car1", Truck);
        Assert.Equal("cars", CarState);
    }

    [Fact]
    public void Truck_round_bonus_is_5_30_or_100_for_5_10_or_15_right_times_the_lowest_stars_plus_1()
    {
        Quick_remember_datahandle data = Trucks();
        Quick_remember_ok ok = Button<Quick_remember_ok>("ok");
        Engine.Step(150);
        // Bonus 0 below 5 right, then 5, 30 or 100; multiplied by the lowest star plus 1.
        Assert.Equal("+0", Round(data, ok, 4));
        // A new round shows the signs again and needs another 150 teaching steps.
        Assert.Equal(Vector3.one, pairs[0].GetChild(1).localScale);
        Engine.Step(150);
        Assert.Equal("+5", Round(data, ok, 5));
        Engine.Step(150);
        Assert.Equal("+30", Round(data, ok, 10));
        Engine.Step(150);
        Assert.Equal("+100", Round(data, ok, 15));
        Engine.Step(150);
        Assert.Equal("+100", Round(data, ok, 15));
        Engine.Step(150);
        Assert.Equal("+100", Round(data, ok, 15));
        Assert.Equal(new[] { 1, 1, 1, 0 }, data.star);
        Engine.Step(150);
        // All stars reached 1 before this round, so 100 times 2 gives +200.
        Assert.Equal("+200", Round(data, ok, 15));
        Assert.Equal(new[] { 1, 1, 1, 1 }, data.star);
    }

    [Fact]
    public void Truck_time_limit_sends_the_truck_after_440_steps()
    {
        Trucks(time_circle: true);
        Engine.Step(150);
        Assert.Equal("time_circle", State(GameObject.Find("time")));
        // The truck is still waiting 437 steps after teaching and leaves on the next step.
        Engine.Step(437);
        Assert.Equal("cars", CarState);
        Engine.Step(1);
        Assert.Equal("cars_out", CarState);
        Engine.Step(50);
        Assert.Equal("car1", Truck);
    }

    [Fact]
    public void Truck_start_slider_reward_and_close_buttons()
    {
        Quick_remember_datahandle data = Trucks();
        Quick_remember_start start = Button<Quick_remember_start>("start");
        Slider slider = With<Slider>("slider");
        slider.gameObject.AddComponent<Quick_remember_slider>();
        Quick_remember_reward reward = Button<Quick_remember_reward>("reward");
        reward.stars = Many<Image>("row", 10);
        reward.m_star_pic = data.m_star_pic;
        Quick_remember_ok ok = Button<Quick_remember_ok>("ok");
        Quick_remember_close close = Button<Quick_remember_close>("close");
        Engine.Step(1);
        Click(start);
        // Start hides the pass panel and reopens teaching.
        Assert.Equal(Vector3.zero, ScaleOf(GameObject.Find("Answers/pass_criteria")));
        Assert.Equal(Vector3.one, ScaleOf(GameObject.Find("Answers/teach")));

        Engine.Step(150);
        // The slider at 1 shows every small icon, and at 0 hides it.
        slider.value = 1;
        Assert.Equal(Vector3.one, pairs[0].GetChild(3).localScale);
        slider.value = 0;
        Assert.Equal(Vector3.zero, pairs[0].GetChild(3).localScale);

        for (int round = 0; round != 3; round++)
        {
            // All bin 0 items go onto the first truck. Round with 0 right then only clicks ok for
            // each truck.
            for (int i = Find(0); i >= 0; i = Find(0))
                Drop(i);
            Round(data, ok, 0);
            Engine.Step(150);
        }
        // Three such rounds give only the first star.
        Assert.Equal(new[] { 1, 0, 0, 0 }, data.star);
        Click(reward);
        // The reward fills slot 5 of the star row and logs a tracking event.
        Assert.Same(data.m_star_pic, SpriteOf(reward.stars[5]));
        Assert.Contains("TalkingData TrackEventWithLabel level reward", output.ToString());
        Engine.Step(1);
        // One step after the reward, every star is set.
        Assert.Equal(new[] { 1, 1, 1, 1 }, data.star);
        Assert.Same(data.m_star_pic, SpriteOf(data.m_stars[0]));
        Assert.Equal("awardwin", State(GameObject.Find("Answers/awardwin")));
        Click(close);
        Assert.Contains("TalkingData TrackEventWithLabel level thanks", output.ToString());
    }

    [Fact]
    public void Timed_trucks_score_by_combo_count_down_and_show_the_result()
    {
        Quick_remember_speed_datahandle data = Scene<Quick_remember_speed_datahandle, Quick_remember_speed_drag>();
        data.time_show = With<Text>("time").gameObject;
        data.big_score_show = GameObject.Find("Answers/gamewin/bigaward_panel/score_circle/Text");
        data.init_time = 3;
        Quick_remember_speed_ok ok = Button<Quick_remember_speed_ok>("ok");
        Engine.Step(150);
        Assert.Equal("car0", Truck);
        // Two right drops in a row show +2 for the second, so the total becomes 1 + 2 = 3.
        Drop(Find(0));
        Drop(Find(0));
        Assert.Equal("+2", TextOf(data.right_scores));
        Drop(Find(-1));
        Assert.True(data.wrongsound.isPlaying);
        Click(ok);
        Engine.Step(50);
        Assert.Equal("car1", Truck);
        // With a start of 3, the clock reads 0:02 by now and 0:00 after 100 more steps.
        Assert.Equal("0:02", TextOf(data.time_show));
        Engine.Step(100);
        Assert.Equal("0:00", TextOf(data.time_show));
        Engine.Step(50);
        Assert.Equal("gamewin", State(GameObject.Find("Answers/gamewin")));
        Assert.Equal("3", TextOf(GameObject.Find("Answers/score/Text")));
        Engine.Step(151);
        // After 151 more steps, the big score panel repeats the total of 3.
        Assert.Equal("3", TextOf(data.big_score_show));
        Assert.Equal("感谢为环保努力", TextOf(GameObject.Find("Answers/gamewin/bigaward_panel/percent")));
    }
}
