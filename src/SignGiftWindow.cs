/// <summary>
/// The sign-in gift window, opened once the server time is known.
/// </summary>
public class SignGiftWindow : SingletonWindow<SignGiftWindow>
{
    public SignGiftWindow() : base(WindowDef.LayerType.Panel2)
    {
    }

    public override string Bundle
    {
        get { return WindowDef.WindowType.SignGift; }
    }
}
