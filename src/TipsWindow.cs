/*
 * Short-lived text popup on layer 11, one above LockPanel. The static Open stores the text and
 * position on the singleton, then closes and reopens it. Each activation plays two alpha tweens
 * one after the other and closes the window when the second one ends.
 */
using UnityEngine;

public class TipsWindow : SingletonWindow<TipsWindow> {

    private UILabel lb_tip;
    private string m_lb_tip = string.Empty;
    private float positionY = 0;
    private float positionX = 0;
    public TipsWindow() : base(WindowDef.LayerType.LockPanel + 1) {
    }

    public override string Bundle {
        get { return "TipsWindow"; }
    }

    protected override void OnStart()
    {
        base.OnStart();
        lb_tip = this.Find<UILabel>("AnchorCenter/lb_tip");
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if(active)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        lb_tip.text = m_lb_tip;
        lb_tip.transform.localPosition = new Vector3(positionX, positionY, 0f);
        lb_tip.gameObject.SetActive(true);
        // The label must carry at least two TweenAlpha components; the first plays, and when it
        // finishes the second plays, whose end closes the window.
        TweenAlpha[] tween = lb_tip.gameObject.GetComponents<TweenAlpha>();
        tween[0].ResetToBeginning();
        tween[0].PlayForward();
        tween[0].SetOnFinished(delegate ()
        {
            tween[1].ResetToBeginning();
            tween[1].PlayForward();
            tween[1].SetOnFinished(delegate ()
            {
                Close();
            });
        });
    }

    public static void Open(string tips,float pX = 0,float pY = 0)
    {
        SingletonWindow<TipsWindow>.Instance.positionY = pY;
        SingletonWindow<TipsWindow>.Instance.positionX = pX;

        SingletonWindow<TipsWindow>.Instance.m_lb_tip = tips;
        // Closing first makes a tip that is already showing restart its tween sequence with the
        // new text.
        SingletonWindow<TipsWindow>.Instance.Close();
        SingletonWindow<TipsWindow>.Instance.Open();
    }
}
