/// <summary>
/// Three video reward kinds with implicit values 0, 1 and 2.
/// </summary>
public enum VideoType
{
    VideoType_Normal,
    VideoType_Try,
    VideoType_Saveme,
}
