/// <summary>
/// Blocking overlay shown while a purchase or a server request is pending.
/// </summary>
public class BusyWindow : SingletonWindow<BusyWindow>
{
    public BusyWindow() : base(WindowDef.LayerType.LockPanel)
    {
    }

    public override string Bundle
    {
        get { return "BusyWindow"; }
    }
}
