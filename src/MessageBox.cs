/*
 * Shared dialog. The static Open overloads store the caption, text, button labels, mode and
 * callbacks on the single instance. They then either refresh the open dialog or open it, and
 * OnActive(true) does the refresh. Labels are found and the prefab's button texts are captured
 * once, when the view is made. A null okText or cancelText falls back to those texts. Each button
 * plays the click sound, runs its callback with null and then closes.
 */
using System;
using UnityEngine;

/// <summary>
/// Dialog with a caption, a text, an OK button and, except in Ok mode, a Cancel button. A new Open
/// replaces what is shown.
/// </summary>
public class MessageBox : SingletonWindow<MessageBox>
{
    public enum Mode
    {
        Ok,
        OkCancel,
        OkCancelMiddle
    }

    private UILabel _lbCaption;
    private UILabel _lbContent;
    private UILabel _lbOk;
    private UILabel _lbCancel;
    private GameObject _btnCancel;
    private string _okText;
    private string _cancelText;

    private string _caption;
    private string _content;
    private string _showOkText;
    private string _showCancelText;
    private Mode _mode;
    private Action<Array> _onOk;
    private Action<Array> _onCancel;

    public MessageBox() : base(WindowDef.LayerType.Message1)
    {
    }

    public override string Bundle
    {
        get { return "MessageBox"; }
    }

    public static void Open(string caption, string content, Mode mode = Mode.Ok, Action<Array> onOk = null, Action<Array> onCancel = null, Action<Array> onClose = null)
    {
        // Passes null texts so both buttons keep the prefab's labels.
        Open(caption, content, null, null, mode, onOk, onCancel);
    }

    public static void Open(string caption, string content, string okText, string cancelText, Mode mode, Action<Array> onOk = null)
    {
        // No cancel callback is stored, so Cancel only closes.
        Open(caption, content, okText, cancelText, mode, onOk, null);
    }

    private static void Open(string caption, string content, string okText, string cancelText, Mode mode, Action<Array> onOk, Action<Array> onCancel)
    {
        MessageBox box = SingletonWindow<MessageBox>.Instance;
        box._caption = caption;
        box._content = content;
        box._showOkText = okText;
        box._showCancelText = cancelText;
        box._mode = mode;
        box._onOk = onOk;
        box._onCancel = onCancel;
        // Open does nothing while the dialog is open, so an open box is refreshed in place and the
        // earlier callbacks are replaced.
        if (box.IsOpened)
        {
            box.Refresh();
        }
        else
        {
            box.Open();
        }
    }

    protected override void OnStart()
    {
        base.OnStart();
        _lbCaption = Find<UILabel>("AnchorCenter/lb_caption");
        _lbContent = Find<UILabel>("AnchorCenter/lb_content");
        _lbOk = Find<UILabel>("AnchorCenter/BtnOk/Label");
        _lbCancel = Find<UILabel>("AnchorCenter/BtnCancel/Label");
        _btnCancel = Find("AnchorCenter/BtnCancel");
        // These are read before any Refresh writes the labels, so they remain the prefab's default
        // texts.
        _okText = _lbOk.text;
        _cancelText = _lbCancel.text;
        Register("AnchorCenter/BtnOk").onClick = OnClickOk;
        Register(_btnCancel).onClick = OnClickCancel;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        _lbCaption.text = _caption;
        _lbContent.text = _content;
        _lbOk.text = _showOkText ?? _okText;
        _lbCancel.text = _showCancelText ?? _cancelText;
        // Both OkCancel and OkCancelMiddle show the Cancel button.
        _btnCancel.SetActive(_mode != Mode.Ok);
    }

    private void OnClickOk(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        if (_onOk != null)
        {
            // The callback runs before Close. If it opens another message through Open, that
            // message replaces this one in the still-open box and the Close below then closes it.
            _onOk(null);
        }
        Close();
    }

    private void OnClickCancel(GameObject go)
    {
        SoundManager.PlayBtnClickSnd();
        if (_onCancel != null)
        {
            _onCancel(null);
        }
        Close();
    }
}
