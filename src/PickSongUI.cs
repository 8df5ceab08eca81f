/*
 * One row in the song list, showing a song's title and whether it is the selected song. The
 * selection is a static reference shared by all rows, so at most one row is selected at a time. A
 * click makes this row the selection, asks UIController to refresh the selection display and plays
 * a preview of the song. Refresh sets the check mark and background from that shared reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickSongUI : MonoBehaviour
{
    [SerializeField] Text songTitleText = default;
    [SerializeField] GameObject checkImage = default;
    [SerializeField] Image backgroundImage = default;
    
    SongData songData;

    /// <summary>
    /// Shared by all rows; it holds the row clicked last, or null before any click.
    /// </summary>
    static PickSongUI selectedSongUI;

    Color selectedColor = Color.white;
    Color initColor = Color.grey;

    public static PickSongUI SelectedSongUI
    {
        get
        {
            return selectedSongUI;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        checkImage.SetActive(false);
    }

    public void Set(SongData songData)
    {
        // A null song is ignored, so the row keeps its earlier data.
        if (songData != null)
        {
            this.songData = songData;
            Refresh();
        }
    }

    public SongData GetSong()
    {
        return songData;
    }

    public void Refresh()
    {
        // A row with no song is not drawn, so its title, check mark and colour are left as they
        // are.
        if (songData == null)
            return;

        if (songTitleText)
            songTitleText.text = songData.title;

        checkImage.SetActive(selectedSongUI == this);
        // The selected row is drawn white and the others grey.
        backgroundImage.color = selectedSongUI == this ? selectedColor : initColor;
    }

    public void OnClick_Song()
    {
        selectedSongUI = this;
        UIController.Instance.RefreshSelectedSong();
        // Picking a row also plays its preview through the AudioManager singleton.
        AudioManager.Instance.PlaySample(songData);
    }
}
