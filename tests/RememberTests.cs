/*
 * Checks the remember game and the vertical picture drag. The game shows each item with its icon
 * on the teach panel, then shows the exercise panel, where the item is dragged onto one of four
 * bins. A right drop hides the item and the next follows after 25 steps, while a wrong drop plays
 * the wrong sound and moves on at once. When all items have been asked, the missed ones are taught
 * and asked again until each is right, and the win panel plays.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RememberTests : Host
{
    [Fact]
    public void Remember_teaches_each_item_then_asks_them_again_until_all_are_right()
    {
        GameObject answers = Panels();
        GameObject teach = Make("teach", answers);
        GameObject exercise = Make("exercise", answers);
        Bins(exercise, "reuse", "kitchen", "harm", "other");
        GameObject garbage = At(With<Image>("garbage", exercise).gameObject, 540, 1200);
        Remember_drag drag = garbage.AddComponent<Remember_drag>();
        GameObject taught = With<Image>("garbage", teach).gameObject;
        GameObject icon = With<Image>("garbage_icon", teach).gameObject;
        With<Slider>("Slider", teach).value = 1;
        GameObject again = With<Animator>("again", teach).gameObject;
        Remember_datahandle data = With<Remember_datahandle>("Datas", answers);
        data.m_images = Sprites("item", 3);
        // Answers index the Bins order: item 0 belongs to reuse, item 1 to kitchen and item 2 to
        // harm.
        data.m_images_answers = new[] { 0, 1, 2 };
        data.m_garbage_icons = Sprites("icon", 8);
        data.fitsound = With<AudioSource>("fit");
        data.wrongsound = With<AudioSource>("wrong");
        data.endsound = With<AudioSource>("end");
        Vector3 Bin(string name) => GameObject.Find("Answers/exercise/" + name).transform.position;

        Engine.Step(1);
        Assert.Same(data.m_images[0], SpriteOf(taught));
        Assert.Same(data.m_garbage_icons[0], SpriteOf(icon));
        // Each item is taught for about 112 steps; after 1 + 112 + 226 steps all three are done
        // and the exercise shows item 0.
        Engine.Step(112);
        Assert.Same(data.m_images[1], SpriteOf(taught));
        Engine.Step(226);
        Assert.Equal(Vector3.one, ScaleOf(exercise));
        Assert.Same(data.m_images[0], SpriteOf(garbage));

        Drag(drag, Bin("reuse"));
        Assert.Equal(Vector3.zero, ScaleOf(garbage));
        Engine.Step(25);
        Assert.Same(data.m_images[1], SpriteOf(garbage));
        // Item 1 on "other" is wrong: the wrong sound plays and item 2 appears with no wait.
        Drag(drag, Bin("other"));
        Assert.True(data.wrongsound.isPlaying);
        Assert.Same(data.m_images[2], SpriteOf(garbage));
        Drag(drag, Bin("harm"));
        Engine.Step(25);
        // With one miss the again animation plays and the teach panel returns, now teaching only
        // item 1 with icon 1.
        Assert.Equal("again", State(again));
        Assert.Equal(Vector3.one, ScaleOf(teach));

        Engine.Step(150);
        Assert.Same(data.m_images[1], SpriteOf(taught));
        Assert.Same(data.m_garbage_icons[1], SpriteOf(icon));
        Engine.Step(113);
        Assert.Same(data.m_images[1], SpriteOf(garbage));
        Drag(drag, Bin("kitchen"));
        Engine.Step(25);
        Assert.Equal("gamewin", State(GameObject.Find("Answers/gamewin")));
        Assert.True(data.endsound.isPlaying);
    }

    [Fact]
    public void Pic_drag_moves_the_picture_up_and_down_only()
    {
        GameObject picture = At(Make("picture"), 300, 500);
        Pic_drag drag = picture.AddComponent<Pic_drag>();
        Engine.Step(1);
        Drag(drag, new Vector3(800, 900, 0));
        // Only y follows the pointer; x stays at 300.
        Assert.Equal(new Vector3(300, 900, 0), picture.transform.position);
    }
}
