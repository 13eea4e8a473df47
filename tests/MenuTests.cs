/*
 * Checks the menu scripts: the title screens with their channel, session line, ad flag and timed
 * move to "start", the buttons that change scenes, the category selection, and the pictures, locks
 * and star rows that follow saved PlayerPrefs keys and the screen shape. Each test builds only the
 * objects the script under test reads and steps the engine once so the script can start. It then
 * clicks or steps further and checks the active scene, PlayerPrefs, console lines, scales and
 * sprites. Several tests call Fresh partway through to run a second case, such as a tablet
 * resolution, in a new scene.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Host
{
    [Fact]
    public void Title_saves_the_channel_starts_the_session_turns_ads_on_and_opens_start()
    {
        With<titletostart>("title");
        // One step lets the title script start; by then the channel, the session line and the ad
        // flag are expected.
        Engine.Step(1);
        Assert.Equal("others", PlayerPrefs.GetString("channel"));
        Assert.Contains("TalkingData SessionStarted YOUR_TALKINGDATA_APP_ID others", output.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("ad"));
        // After 100 steps in all the scene is still "level"; the 101st step loads "start".
        Engine.Step(99);
        Assert.Equal("level", Active);
        Engine.Step(1);
        Assert.Equal("start", Active);
    }

    [Fact]
    public void Title_asks_the_remote_switch_only_for_huawei_and_vivo_before_their_end_date()
    {
        titletostart title = With<titletostart>("title");
        // With end_year left untouched, one step already turns ads on, so this case never waits on
        // the remote switch.
        title.channel = "huawei";
        Engine.Step(1);
        Assert.Equal(1, PlayerPrefs.GetInt("ad"));

        // The switch gets no answer here: start loads at once and ads stay off.
        Fresh();
        title = With<titletostart>("title");
        title.channel = "vivo";
        // An end year one ahead of the current one puts this channel before its end date, so the
        // title asks the switch.
        title.end_year = DateTime.Now.Year + 1;
        int steps = 0;
        // Each step is followed by 50 ms of real time, so a request that finishes in real time can
        // complete; the loop ends on the scene change or after 90 steps, and steps < 90 shows that
        // "start" opened before the usual 100-step wait.
        for (; steps != 90 && Active == "level"; steps++)
        {
            Engine.Step(1);
            Thread.Sleep(50);
        }
        Assert.Equal("start", Active);
        Assert.True(steps < 90);
        Assert.False(PlayerPrefs.HasKey("ad"));

        // A saved "ad" key skips the switch, and the title stays its 100 steps.
        Fresh();
        // With the key already saved the switch is skipped, so after 100 steps the title still
        // holds "level" and the channel is saved as usual.
        PlayerPrefs.SetInt("ad", 1);
        title = With<titletostart>("title");
        title.channel = "huawei";
        title.end_year = DateTime.Now.Year + 1;
        Engine.Step(100);
        Assert.Equal("level", Active);
        Assert.Equal("huawei", PlayerPrefs.GetString("channel"));
    }

    [Fact]
    public void Samsung_title_turns_ads_on_starts_its_session_and_opens_start_after_75_steps()
    {
        With<titletostart_samsung>("title");
        // This title writes the same keys with a 75-step wait: after 1 + 74 steps the scene is
        // still "level", and the 76th step loads "start".
        Engine.Step(1);
        Assert.Equal(1, PlayerPrefs.GetInt("ad"));
        Assert.Contains("TalkingData SessionStarted YOUR_TALKINGDATA_APP_ID samsung", output.ToString());
        Engine.Step(74);
        Assert.Equal("level", Active);
        Engine.Step(1);
        Assert.Equal("start", Active);
    }

    [Fact]
    public void Gotoany_records_the_page_and_opens_the_next_scene()
    {
        gotoany go = Button<gotoany>("go");
        go.nextscene = "express";
        Engine.Step(1);
        Click(go);
        Assert.Contains("TalkingData TrackPageBegin express", output.ToString());
        Assert.Equal("express", Active);
    }

    [Fact]
    public void Gotoanytwo_opens_the_phone_scene_on_a_phone_and_the_pingban_scene_on_a_tablet()
    {
        gotoanytwo go = Button<gotoanytwo>("go");
        Engine.Step(1);
        Click(go);
        Assert.Equal("express", Active);

        Fresh();
        Screen.SetResolution(1536, 2048, true);
        go = Button<gotoanytwo>("go");
        Engine.Step(1);
        Click(go);
        Assert.Equal("express_pingban", Active);
        Assert.Contains("TalkingData TrackPageBegin express_pingban", output.ToString());
    }

    [Fact]
    public void Gotostart_records_the_page_end_and_goes_back_by_click_or_escape()
    {
        PlayerPrefs.SetInt("ad", 1);
        gotostart back = Button<gotostart>("back");
        Engine.Step(1);
        Click(back);
        // The page-end line names the scene being left, "level" here, while the click opens
        // "start" with previousscene unset.
        Assert.Contains("TalkingData TrackPageEnd level", output.ToString());
        Assert.Equal("start", Active);

        Fresh();
        back = Button<gotostart>("back");
        back.previousscene = "menu";
        Engine.Step(1);
        // The key is read on the next step, so the scene changes only after Engine.Step(1), to the
        // scene named in previousscene.
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(1);
        Assert.Equal("menu", Active);
    }

    [Fact]
    public void Restart_loads_the_active_scene_again()
    {
        restart again = Button<restart>("again");
        Engine.Step(1);
        Click(again);
        Assert.Equal("level", Active);
        // The reload replaces the scene, so the button made before it no longer exists.
        Assert.Null(GameObject.Find("again"));
    }

    [Fact]
    public void Showshare_shows_the_share_panel()
    {
        GameObject panel = Make("share");
        // Starting at zero scale makes the change to Vector3.one the visible effect of the click.
        panel.transform.localScale = Vector3.zero;
        showshare share = Button<showshare>("share_button");
        share.share_panel = panel.transform;
        Engine.Step(1);
        Click(share);
        Assert.Equal(Vector3.one, ScaleOf(panel));
    }

    static (showcategory, GameObject) Category()
    {
        // The panel sits under "Answers" with the confirm button inside it, which the test later
        // finds by the path "category_select/confirm".
        GameObject select = Make("category_select", Make("Answers"));
        select.transform.localScale = Vector3.zero;
        Button<confirm_category>("confirm", select);
        showcategory show = Button<showcategory>("category");
        show.selection_panel = select.transform;
        // Four entries each, while kitchen has four sprites and other has two, so index 1 is valid
        // for both lists.
        show.selection_default = new Transform[4];
        show.detail_texts = new Transform[4];
        for (int i = 0; i != 4; i++)
        {
            show.selection_default[i] = Make("default" + i).transform;
            show.detail_texts[i] = Make("detail" + i).transform;
        }
        show.kitchen_default = With<Image>("kitchen_default").gameObject;
        show.other_default = With<Image>("other_default").gameObject;
        show.kitchen_images = Sprites("kitchen", 4);
        show.other_images = Sprites("other", 2);
        return (show, select);
    }

    [Fact]
    public void Category_selection_opens_on_the_saved_option_and_confirm_saves_it()
    {
        (showcategory show, GameObject select) = Category();
        // With no saved kitchen_index the panel opens by itself on the first step, showing option
        // 0.
        Engine.Step(1);
        Assert.Equal(Vector3.one, ScaleOf(select));
        Assert.Equal(Vector3.one, show.detail_texts[0].localScale);
        Click(GameObject.Find("category_select/confirm").transform);
        Assert.Equal(0, PlayerPrefs.GetInt("kitchen_index"));
        Assert.Equal(0, PlayerPrefs.GetInt("other_index"));
        Assert.Equal(Vector3.zero, ScaleOf(select));

        Fresh();
        // With kitchen_index saved as 1 the panel stays hidden until the category button is
        // clicked.
        PlayerPrefs.SetInt("kitchen_index", 1);
        (show, select) = Category();
        Engine.Step(1);
        Assert.Equal(Vector3.zero, ScaleOf(select));
        Click(show);
        Assert.Equal(Vector3.one, ScaleOf(select));
        Assert.Equal(Vector3.one, show.detail_texts[1].localScale);
        Assert.Equal(Vector3.zero, show.detail_texts[0].localScale);
        Assert.Equal(Vector3.zero, show.selection_default[1].localScale);
        Assert.Same(show.kitchen_images[1], SpriteOf(show.kitchen_default));
        Assert.Same(show.other_images[1], SpriteOf(show.other_default));
        Click(GameObject.Find("category_select/confirm").transform);
        // Confirm writes index 1 to both keys, though only kitchen_index was saved before.
        Assert.Equal(1, PlayerPrefs.GetInt("kitchen_index"));
        Assert.Equal(1, PlayerPrefs.GetInt("other_index"));
    }

    [Fact]
    public void Bin_pictures_follow_the_saved_index_or_entry_0()
    {
        // Only kitchen_index is saved, so the kitchen picture takes sprite 2 and the other picture
        // falls back to entry 0.
        PlayerPrefs.SetInt("kitchen_index", 2);
        adjuststatickitchen kitchen = With<Image>("kitchen").gameObject.AddComponent<adjuststatickitchen>();
        kitchen.m_images = Sprites("kitchen", 4);
        adjuststaticother other = With<Image>("other").gameObject.AddComponent<adjuststaticother>();
        other.m_images = Sprites("other", 2);
        Engine.Step(1);
        Assert.Same(kitchen.m_images[2], SpriteOf(kitchen.gameObject));
        Assert.Same(other.m_images[0], SpriteOf(other.gameObject));
    }

    [Fact]
    public void Canvas_matches_width_on_a_phone_and_height_on_a_tablet()
    {
        CanvasScaler phone = With<CanvasScaler>("canvas");
        phone.matchWidthOrHeight = 0.5f;
        phone.gameObject.AddComponent<adjustresolution>();
        // The 0.5 start value makes the change to 0 visible.
        Engine.Step(1);
        Assert.Equal(0, phone.matchWidthOrHeight);

        Fresh();
        Screen.SetResolution(1536, 2048, true);
        CanvasScaler tablet = With<CanvasScaler>("canvas");
        tablet.gameObject.AddComponent<adjustresolution>();
        Engine.Step(1);
        Assert.Equal(1, tablet.matchWidthOrHeight);
    }

    [Fact]
    public void Level_locks_hide_once_their_key_is_saved()
    {
        // Only level2 is saved: its lock hides, the level3 lock stays at scale one, and on a phone
        // the two-key lock reads check_string and hides too.
        PlayerPrefs.SetInt("level2", 1);
        lockcontrol open = With<lockcontrol>("lock2");
        open.check_string = "level2";
        lockcontrol shut = With<lockcontrol>("lock3");
        shut.check_string = "level3";
        lockcontroltwo phone = With<lockcontroltwo>("lock2two");
        phone.check_string = "level2";
        Engine.Step(1);
        Assert.Equal(Vector3.zero, open.transform.localScale);
        Assert.Equal(Vector3.one, shut.transform.localScale);
        Assert.Equal(Vector3.zero, phone.transform.localScale);
    }

    [Fact]
    public void Checklock_hides_only_while_the_deadline_is_in_the_future()
    {
        // The deadline is stored as DateTime.ToString text one day ahead; one day behind and no
        // key at all both leave the object at scale one.
        PlayerPrefs.SetString("deadline_time", DateTime.Now.AddDays(1).ToString());
        checklock future = With<checklock>("future");
        Engine.Step(1);
        Assert.Equal(Vector3.zero, future.transform.localScale);

        Fresh();
        PlayerPrefs.SetString("deadline_time", DateTime.Now.AddDays(-1).ToString());
        checklock past = With<checklock>("past");
        Engine.Step(1);
        Assert.Equal(Vector3.one, past.transform.localScale);

        Fresh();
        checklock none = With<checklock>("none");
        Engine.Step(1);
        Assert.Equal(Vector3.one, none.transform.localScale);
    }

    /// <summary>
    /// Builds a row of three hidden stars with the star script on the row itself; the key fields
    /// are set only for the two script types it tests for.
    /// </summary>
    static GameObject Stars<T>(string key, string pingban_key = null) where T : MonoBehaviour, new()
    {
        GameObject row = Make("stars");
        for (int i = 0; i != 3; i++)
            Make("star" + i, row).transform.localScale = Vector3.zero;
        MonoBehaviour show = row.AddComponent<T>();
        if (show is starshow one)
            one.check_string = key;
        if (show is starshowtwo two)
        {
            two.check_string = key;
            two.check_string_pingban = pingban_key;
        }
        return row;
    }

    [Fact]
    public void Star_rows_show_the_saved_count()
    {
        // With 2 saved, children 0 and 1 show and child 2 stays hidden; with 3 saved all three
        // show.
        PlayerPrefs.SetInt("stars1", 2);
        PlayerPrefs.SetInt("stars2", 3);
        GameObject one = Stars<starshow>("stars1");
        GameObject two = Stars<starshowtwo>("stars2", "stars2_pingban");
        Engine.Step(1);
        Assert.Equal(Vector3.one, one.transform.GetChild(1).localScale);
        Assert.Equal(Vector3.zero, one.transform.GetChild(2).localScale);
        Assert.Equal(Vector3.one, two.transform.GetChild(2).localScale);
    }

    [Fact]
    public void A_tablet_reads_the_pingban_keys()
    {
        // On a tablet the two-key scripts read the pingban keys: level2_pingban is not saved, so
        // the lock stays, and stars2_pingban is 1, so only the first star shows even though stars2
        // is 3.
        Screen.SetResolution(1536, 2048, true);
        PlayerPrefs.SetInt("level2", 1);
        PlayerPrefs.SetInt("stars2", 3);
        PlayerPrefs.SetInt("stars2_pingban", 1);
        lockcontroltwo locked = With<lockcontroltwo>("lock2");
        locked.check_string = "level2";
        locked.check_string_pingban = "level2_pingban";
        GameObject row = Stars<starshowtwo>("stars2", "stars2_pingban");
        Engine.Step(1);
        Assert.Equal(Vector3.one, locked.transform.localScale);
        Assert.Equal(Vector3.one, row.transform.GetChild(0).localScale);
        Assert.Equal(Vector3.zero, row.transform.GetChild(1).localScale);
    }
}
