/*
 * Keeps one persistent SongLoader, which parses the song list JSON from Resources in Awake and
 * hands out its songs. GetSongsList returns null when the asset failed to load or parse into a
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SongLoader : MonoBehaviour
{
    private static SongLoader instance;
    public static SongLoader Instance
    {
        get { return instance; }
    }

    private SongsList songsList = null;
    
    private void Awake()
    {
        // The first instance becomes the static one and is kept across scene loads. Any later one
        // removes only its own component.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }

        LoadSongs();
    }

    private void LoadSongs()
    {
        // The path has no file extension, as Resources.Load expects. The as-cast yields null if
        // the asset is missing or is not a TextAsset.
        var rawData = Resources.Load(Constants.SONGS_FILE_PATH) as TextAsset;
        if (rawData == null)
        {
            Debug.LogError("Null Songs asset");
            return;
        }
        
        string dataAsJson = rawData.text;
 
        songsList = SongsList.FromJson(dataAsJson);
    }

    public List<SongData> GetSongsList()
    {
        if (songsList == null) return null;
        return songsList.songs;
    }
}
