using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private static void Play(int frames, params string[] held)
    {
        Input.held.Clear();
        Input.held.UnionWith(held);
        for (int i = 0; i < frames; i++) PlayerLoop.Update();
    }

    [Fact]
    public void ControlsTakeHeldKeysAndFallBackOnRelease()
    {
        PlayerLoop.Clear();
        InputManager input = new GameObject("InputManager").AddComponent<InputManager>();
        Play(1, "d", "w", "leftArrow", "downArrow", "rightCtrl");
        Assert.Equal((1f, true, -1f, -1f, true), (input.p1Horizontal, input.p1Jump, input.p2Horizontal, input.p2Vertical, input.p2Atk));
        Play(1, "a", "upArrow");
        Assert.Equal((-1f, false, 0f, true, 1f, false), (input.p1Horizontal, input.p1Jump, input.p2Horizontal, input.p2Jump, input.p2Vertical, input.p2Atk));
        Play(1);
        Assert.Equal((0f, false, 0f), (input.p1Horizontal, input.p2Jump, input.p2Vertical));
    }
}
