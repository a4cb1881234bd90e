// Stand-in for Unity's UnityEngine enums KeyCode, RuntimePlatform, WrapMode and SendMessageOptions.
namespace UnityEngine
{
    public enum KeyCode
    {
        Space
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }

    public enum WrapMode
    {
        Once
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
