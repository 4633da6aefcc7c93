/// <summary>
/// The pad's buttons and axes, as NBInput reads them.
/// </summary>
public class NBInputManager
{
    public enum EButton
    {
        Start,
        Select,
        FaceButtonDown,
        FaceButtonRight,
    }

    public enum EAxis
    {
        dPadVertical,
        leftStickVertical,
    }
}
