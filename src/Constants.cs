/// <summary>
/// Shared tuning values as compile-time constants. ScreenFX caps each effect timeline at
/// MAX_FX_NUMBER, and SongLoader reads the song list from the Resources asset named by
/// SONGS_FILE_PATH.
/// </summary>
public static class Constants
{
    public const float SAMPLE_SONG_DURATION = 10; //seconds
    public const string SONGS_FILE_PATH = "songsJson";
    public const string SONGS_FOLDER_PATH = "Songs/";
    public const float SAMPLE_DATE_VOLUME = 2;

    /// <summary>
    /// This cap is checked separately for the camera timeline and the element timeline, so each can
    /// hold up to 10 effects.
    /// </summary>
    public const int MAX_FX_NUMBER = 10;
    /// <summary>
    /// GameManager waits this long before the song starts, and UIController counts it down.
    /// </summary>
    public const float START_DELAY = 5;

    public const float FX_DURATION = 0.5f;
    public const float FX_EL_DURATION = 1.5f;
    
    public const float FX_A_TRANSITION = 0.05f;
    public const float FX_A_DELAY = 3f;

    public const float VIGNETTE_INTENSITY = 0.65f;
    public const float VIGNETTE_INTENSITY_MAX = 0.75f;
    
    public const float VIGNETTE_SMOOTH = 0.65f;
    public const float VIGNETTE_SMOOTH_MAX = 1f;
    
    public const float TINT = -20;
    public const float CONTRAST = 15;
    
}
