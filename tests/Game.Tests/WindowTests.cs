/*
 * Checks TipsWindow timing: opening shows the tip and fades in, and a second open while visible
 * only swaps the text. The label then reaches full alpha, and later fades to zero as the window
 * closes and deactivates.
 */
using UnityEngine;
using Xunit;

public class WindowTests : GameTest
{
    [Fact]
    public void TipsWindowFadesInAndOutThenClosesAndANewTipReplacesTheText()
    {
        TipsWindow.Open("金币不足");
        UILabel label = GameObject.Find("TipsWindow/AnchorCenter/lb_tip").GetComponent<UILabel>();
        Assert.Equal("金币不足", label.text);
        Step(0.2f);
        Assert.InRange(label.alpha, 0.3f, 0.9f);
        TipsWindow.Open("钻石不足");
        Assert.Equal("钻石不足", label.text);
        Step(0.5f);
        Assert.Equal(1f, label.alpha);
        Assert.True(SingletonWindow<TipsWindow>.Instance.IsOpened);
        Step(1.2f);
        Assert.Equal(0f, label.alpha);
        Assert.False(SingletonWindow<TipsWindow>.Instance.IsOpened);
        Assert.False(label.gameObject.activeInHierarchy);
    }
}
