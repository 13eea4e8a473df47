/*
 * Checks the pair-matching games: twenty cells are dealt, two picked cells of one bin are cleared
 * and scored by combo and stars, and a pick from another bin moves the selection. The timed and
 * speed variants add a clock and a result panel. Board builds the shared cells and datahandle;
 * Double and the speed test fill the extra fields, then step three times so the board is dealt
 * before any pick. The helpers read a cell's bin from its sprite name, so the bins array must list
 * the same prefixes that Board passes to Sprites.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PairTests : Host
{
    /// <summary>
    /// Index order for BinOf and the star arrays: 0 other, 1 kitchen, 2 reuse, 3 harm.
    /// </summary>
    static readonly string[] bins = { "other", "kitchen", "reuse", "harm" };
    /// <summary>
    /// Set by Board and read by every helper; in each entry, child 0 is the cell, child 1 its
    /// forbidden mark and, with icons, child 2 the icon.
    /// </summary>
    Transform[] pairs;

    /// <summary>Twenty cells, each the item (a button) and its forbidden mark, with a small icon
    /// for the untimed game, dealt from 4 other, 6 kitchen, 6 recyclable and 4 hazardous.</summary>
    T Board<T, J>(bool icons) where T : MonoBehaviour, new() where J : MonoBehaviour, new()
    {
        GameObject answers = Panels();
        T data = With<T>("Datas", answers);
        pairs = new Transform[20];
        for (int i = 0; i != 20; i++)
        {
            pairs[i] = Make("pair" + i, answers).transform;
            // index tells the cell its slot; it is set through whichever of the two cell types J
            // is.
            MonoBehaviour cell = Button<J>("cell", pairs[i].gameObject);
            cell.gameObject.AddComponent<Image>();
            if (cell is Double_judgeanswers judge)
                judge.index = i;
            if (cell is Double_speed_judgeanswers speed_judge)
                speed_judge.index = i;
            With<Image>("forbidden", pairs[i].gameObject);
            if (icons)
                With<Image>("icon", pairs[i].gameObject);
        }
        // The datahandle types share these field names but no type the test can name, so dynamic
        // sets them.
        dynamic fields = data;
        fields.garbage_pairs = pairs;
        fields.m_images_other = Sprites("other", 4);
        fields.m_images_kitchen = Sprites("kitchen", 6);
        fields.m_images_reuse = Sprites("reuse", 6);
        fields.m_images_harm = Sprites("harm", 4);
        Scores(data);
        return data;
    }

    Double_datahandle Double(bool time_circle = false)
    {
        Double_datahandle data = Board<Double_datahandle, Double_judgeanswers>(true);
        data.m_garbage_icons = Sprites("icon", 5);
        data.titles = new[] { Make("title0").transform, Make("title1").transform };
        data.garbage_pets = Many<Animator>("pet", 4);
        // 20 star images, five per bin, with bin b's first star at b * 5.
        Stars(data, 20);
        data.big_light_show = Many<Animator>("light", 4);
        data.time_circle = time_circle;
        data.time_animation = With<Animator>("time").gameObject;
        Engine.Step(3);
        return data;
    }

    GameObject Cell(int i) => pairs[i].GetChild(0).gameObject;
    GameObject Mark(int i) => pairs[i].GetChild(1).gameObject;
    /// <summary>
    /// A cell counts as shown when its x scale is 1; cleared cells are scaled away.
    /// </summary>
    bool Shown(int i) => ScaleOf(Cell(i)).x == 1;
    /// <summary>
    /// Returns -1 when no prefix matches the sprite name.
    /// </summary>
    int BinOf(int i) => Array.FindIndex(bins, b => SpriteOf(Cell(i)).name.StartsWith(b));
    void Pick(int i) => Click(Cell(i).transform);

    /// <summary>The first shown cell of the bin (any bin for -1) other than the one given.</summary>
    int Find(int bin, int not = -1)
    {
        for (int i = 0; i != 20; i++)
            if (Shown(i) && i != not && (bin < 0 || BinOf(i) == bin))
                return i;
        return -1;
    }

    /// <summary>Picks a pair of the bin, or of any bin with a pair left, then waits half a second.</summary>
    int ClearPair(int bin = -1)
    {
        int a = -1;
        // Takes the first shown cell whose bin still has a second shown cell, so a lone leftover
        // is never picked.
        for (int i = 0; a < 0 && i != 20; i++)
            if (Shown(i) && (bin < 0 || BinOf(i) == bin) && Find(BinOf(i), i) >= 0)
                a = i;
        bin = BinOf(a);
        Pick(a);
        Pick(Find(bin, a));
        Engine.Step(25);
        return bin;
    }

    [Fact]
    public void Double_clears_a_matched_pair_moves_a_mismatched_pick_and_deals_again_after_ten_pairs()
    {
        Double_datahandle data = Double();
        int a = Find(-1);
        int b = Find(BinOf(a), a);
        Pick(a);
        // A second pick of the same cell keeps it selected: it stays shown with its mark at scale
        // one.
        Pick(a);
        Assert.True(Shown(a));
        Assert.Equal(Vector3.one, ScaleOf(Mark(a)));
        Pick(b);
        Assert.False(Shown(a) || Shown(b));
        Assert.Equal("+1", TextOf(data.right_scores));
        Engine.Step(25);
        Assert.Equal("1", TextOf(data.score_show));

        a = Find(-1);
        int c = 0;
        while (!Shown(c) || BinOf(c) == BinOf(a))
            c++;
        Pick(a);
        Pick(c);
        // The pick from another bin moves the mark from a to c, and the next match scores "+1"
        // again, so the mismatch restarted the combo.
        Assert.Equal(Vector3.zero, ScaleOf(Mark(a)));
        Assert.Equal(Vector3.one, ScaleOf(Mark(c)));
        Assert.True(Shown(a));
        Pick(Find(BinOf(c), c));
        Assert.Equal("+1", TextOf(data.right_scores));
        Engine.Step(25);

        while (data.right_pairs != 9)
            ClearPair();
        Assert.False(Shown(a));
        ClearPair();
        for (int i = 0; i != 20; i++)
            Assert.True(Shown(i));
    }

    [Fact]
    public void Double_combo_stops_at_10_and_stars_come_after_5_times_stars_plus_1_matches_with_bin_2_ahead_by_3()
    {
        Double_datahandle data = Double();
        int[] matches = new int[4];
        for (int k = 1; k != 31; k++)
        {
            int bin = ClearPair();
            matches[bin]++;
            // Bin 2 is credited three matches ahead, so it earns its star on its third match while
            // the others need six; e.g. at k = 12, with the combo held at 10 and one star, the
            // text is "+20".
            int stars = matches[bin] + (bin == 2 ? 3 : 0) > 5 ? 1 : 0;
            Assert.Equal(stars, data.star[bin]);
            Assert.Equal("+" + Math.Min(k, 10) * (stars + 1), TextOf(data.right_scores));
            if (matches[bin] + (bin == 2 ? 3 : 0) == 6)
            {
                Assert.Same(data.m_star_pic, SpriteOf(data.m_stars[bin * 5]));
                bool equal = data.star[0] == data.star[1] && data.star[1] == data.star[2] && data.star[2] == data.star[3];
                Assert.Equal(equal ? "idle" : "buttonappear", State(data.button_award.gameObject));
            }
        }
        // Each deal holds 2, 3, 3 and 2 pairs of the four bins, so three deals of ten pairs give
        // 6, 9, 9 and 6.
        Assert.Equal(new[] { 6, 9, 9, 6 }, matches);
    }

    [Fact]
    public void Double_time_limit_deals_a_new_board_and_resets_the_combo_and_start_restarts_the_clock()
    {
        Double_datahandle data = Double(time_circle: true);
        Assert.Equal(0.25f, data.time_animation.GetComponent<Animator>().speed);
        ClearPair();
        // The 18 cells left after the cleared pair are still shown; the limit falls on the step
        // between the next two picks, so the half-made pair is lost, all twenty cells show again,
        // and the next pair scores "+1".
        Engine.Step(1202);
        Assert.Equal(18, Array.FindAll(pairs, p => p.GetChild(0).localScale.x == 1).Length);
        int bin = BinOf(Find(-1));
        Pick(Find(-1));
        Engine.Step(1);
        Pick(Find(bin));
        for (int i = 0; i != 20; i++)
            Assert.True(Shown(i));
        ClearPair();
        Assert.Equal("+1", TextOf(data.right_scores));

        data.pauselevel();
        Double_start start = Button<Double_start>("start");
        Engine.Step(1);
        Click(start);
        Assert.Equal(Vector3.zero, ScaleOf(GameObject.Find("Answers/pass_criteria")));
        Assert.Equal("time_circle", State(data.time_animation));
    }

    [Fact]
    public void Double_slider_hides_the_icons_reward_raises_the_bins_and_close_says_thanks()
    {
        Double_datahandle data = Double();
        Slider slider = With<Slider>("slider");
        slider.gameObject.AddComponent<Double_slider>();
        Double_reward reward = Button<Double_reward>("reward");
        reward.stars = Many<Image>("row", 10);
        reward.m_star_pic = data.m_star_pic;
        Double_close close = Button<Double_close>("close");
        Engine.Step(1);
        // At 0 the icons (child 2) hide, and at 1 they show again.
        slider.value = 1;
        slider.value = 0;
        Assert.Equal(Vector3.zero, pairs[0].GetChild(2).localScale);
        slider.value = 1;
        Assert.Equal(Vector3.one, pairs[0].GetChild(2).localScale);

        for (int i = 0; i != 3; i++)
            ClearPair(2);
        Assert.Equal(1, data.star[2]);
        // The click shows the upgrading panel and logs the reward label; one step later every bin
        // holds one star, and image 15, bin 3's first star, has the star picture.
        Click(reward);
        Assert.Equal(Vector3.one, ScaleOf(GameObject.Find("Answers/upgrading_background")));
        Assert.Contains("TalkingData TrackEventWithLabel level reward", output.ToString());
        Engine.Step(1);
        Assert.Equal(new[] { 1, 1, 1, 1 }, data.star);
        Assert.Same(data.m_star_pic, SpriteOf(data.m_stars[15]));
        Assert.Equal("awardwin", State(GameObject.Find("Answers/awardwin")));
        Click(close);
        Assert.Contains("TalkingData TrackEventWithLabel level thanks", output.ToString());
    }

    [Fact]
    public void Double_speed_scores_pairs_counts_down_and_shows_the_result()
    {
        Double_speed_datahandle data = Board<Double_speed_datahandle, Double_speed_judgeanswers>(false);
        data.time_show = With<Text>("time").gameObject;
        // A two-second clock: 3 + 25 + 25 steps in it reads "0:01", 97 more steps bring the win
        // panel, and 151 after that the big score.
        data.init_time = 2;
        Engine.Step(3);
        Pick(0);
        Pick(0);
        Assert.True(Shown(0));
        ClearPair();
        Assert.Equal("+1", TextOf(data.right_scores));
        ClearPair();
        Assert.Equal("+2", TextOf(data.right_scores));
        Assert.Equal("3", TextOf(data.score_show));
        Assert.Equal("0:01", TextOf(data.time_show));
        Engine.Step(97);
        Assert.Equal("gamewin", State(GameObject.Find("Answers/gamewin")));
        Engine.Step(151);
        Assert.Equal("3", TextOf(data.big_score_show));
        Assert.Equal("感谢为环保努力", TextOf(data.big_percentage_show));
    }
}
