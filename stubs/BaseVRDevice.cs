// Stand-in for the phone viewer SDK's device class (not the SDK's code): only the back button,
// which the console host presses.
public class BaseVRDevice
{
    static readonly BaseVRDevice device = new BaseVRDevice();

    /// <summary>True for the frame in which the viewer's trigger or back button is pressed.</summary>
    public bool backButtonPressed;

    public static BaseVRDevice GetDevice() { return device; }
}
