/*
 * Checks the particle showcase started in demo mode. Each test starts a fresh session through Play
 * and sends arrow keys, Space, clicks, taps, drags and swipes. It then reads the category and
 * effect labels from their Text components and counts the spawned effect copies in the scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DemoTests {
    static string Category => Play.Get<Text>("Text Category_Name").text;
    static string Effect => Play.Get<Text>("Text Particle_Name").text;
    /// <summary>
    /// Unity adds "(Clone)" to the names of instantiated copies, so this lists the effects that are
    /// currently spawned.
    /// </summary>
    static GameObject[] Shown => PlayerLoop.objects.Where(o => o.name.EndsWith("(Clone)")).ToArray();

    [Fact]
    public void ShowcaseShowsOneEffectAtATimeInItsCategoryColour() {
        Play.Start("", demo: true);
        Assert.Equal("FIRE", Category);
        // The label reads "(index/count) name": fire holds three effects, and the first one shows
        // at start.
        Assert.Equal("(1/3) fire 1", Effect);
        Assert.Equal("fire 1(Clone)", Assert.Single(Shown).name);
        // DownArrow moves to the next category and starts at its first effect, so RightArrow then
        // lands on water's 2 of 2.
        Play.Run("key DownArrow", "key RightArrow");
        Assert.Equal("WATER", Category);
        Assert.Equal("(2/2) water 2", Effect);
        Assert.Equal(new Color(0, 0.5f, 1, 1), Play.Get<Text>("Text Particle_Name").color);
        Assert.Equal(Play.Get<Text>("Text Category_Name").color, Play.Get<Text>("Text Particle_Name").color);
        Assert.Equal("water 2(Clone)", Assert.Single(Shown).name);
    }

    [Fact]
    public void CategoriesAndEffectsWrapAtBothEnds() {
        Play.Start("", demo: true);
        // UpArrow from the first category wraps to the last one, and LeftArrow from effect 1 wraps
        // to that category's last effect.
        Play.Run("key UpArrow", "key LeftArrow");
        Assert.Equal("DARKNESS", Category);
        Assert.Equal("(2/2) darkness 2", Effect);
        Play.Run("key RightArrow");
        Assert.Equal("(1/2) darkness 1", Effect);
        // DownArrow from the last category wraps to FIRE at effect 1, and LeftArrow then wraps to
        // 3/3.
        Play.Run("key DownArrow", "key LeftArrow");
        Assert.Equal("FIRE", Category);
        Assert.Equal("(3/3) fire 3", Effect);
        // An empty category shows no effect, and the next one shows again.
        Play.Get<GE_Elementals_Demo>("GE_Elementals_Demo").m_PrefabListWater = new GameObject[0];
        Play.Run("key DownArrow");
        Assert.Equal("WATER", Category);
        Assert.Equal("(0/0)", Effect);
        Assert.Empty(Shown);
        Play.Run("key DownArrow");
        Assert.Equal("(1/3) wind 1", Effect);
    }

    [Fact]
    public void SpaceClickAndTapRespawnButDragAndSwipeDoNot() {
        Play.Start("", demo: true);
        foreach (string command in new[] { "key Space", "click", "tap" }) {
            GameObject before = Assert.Single(Shown);
            Play.Run(command);
            Assert.NotSame(before, Assert.Single(Shown));
            // Unity's bool conversion of a destroyed object is false, so this proves the old
            // effect was removed and not just replaced alongside.
            Assert.False(before);
        }
        GameObject last = Shown[0];
        Play.Run("drag", "swipe");
        Assert.Same(last, Assert.Single(Shown));
    }
}
