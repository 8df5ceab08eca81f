/*
 * Drives the menu flow from one persistent instance. It shows one screen object per SCREEN value,
 * fills the song list from SongLoader, passes the picked song to GameManager, and on start runs a
 * visible countdown while hiding the play-time controls. Next is enabled only while PickSongUI
 * reports a selected song. Every screen change stops AudioManager audio first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public enum SCREEN
    {
        MENU,
        SELECT_SONG,
        SELECT_FX,
        PLAY,
        COUNT
    }
    
    private static UIController instance;

    public static UIController Instance
    {
        get { return instance; }
    }

    [SerializeField] private RectTransform contentSongsList;
    [SerializeField] private PickSongUI songListPrefab;
    private List<PickSongUI> pickSongList;

    [SerializeField] private Button nextButton;

    [Header("Screens - 0 = Menu / 1 = SongSelect / 2 = FX / 3 = Play")]
    [SerializeField] private List<GameObject> screens;
    private SCREEN currentScreen;

    [SerializeField] private Text countdownText;
    
    [SerializeField] private GameObject toHideOnPlay;
    [SerializeField] private GameObject backButton;

    /// <summary>
    /// The first instance becomes the persistent static one. Later instances remove only their
    /// component and leave their GameObject in place.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(this);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // This is a precondition for RefreshScreens, which indexes screens 0 to 3 directly. A
        // mismatch is only logged here.
        if (screens.Count != (int) SCREEN.COUNT)
        {
            Debug.LogError("Incorrect number of screens");
        }

        currentScreen = SCREEN.MENU;
        RefreshScreens();

        RefreshSongs();
        
        if(countdownText == null) return;
        countdownText.gameObject.SetActive(false);
    }

    private void RefreshScreens()
    {
        AudioManager.Instance?.StopAudio();
        
        // Enables the current screen and disables every other non-null one. For example,
        // currentScreen PLAY (3) leaves only screens[3] active.
        for (int i = 0; i < (int) SCREEN.COUNT; i++)
        {
            if(screens[i] == null) continue;
            screens[i].SetActive(i == (int) currentScreen);
        }
    }

    public void OnClick_GoScreen(int newScreen)
    {
        // Accepts 0 to 3. Any other index is logged and ignored, and the current screen stays
        // unchanged.
        if (newScreen < 0 || newScreen >= (int) SCREEN.COUNT)
        {
            Debug.LogError("Invalid Screen Index");
            return;
        }

        currentScreen = (SCREEN) newScreen;

        RefreshScreens();
    }

    private void RefreshSongs()
    {
        if (contentSongsList == null)
        {
            Debug.LogError("Null content songs List");
            return;
        }

        // Starts a fresh list, and the old row objects are destroyed below.
        pickSongList = new List<PickSongUI>();

        foreach (Transform t in contentSongsList.transform)
        {
            Destroy(t.gameObject);
        }

        List<SongData> songs = SongLoader.Instance.GetSongsList();
        // A null list yields an empty menu instead of an exception.
        foreach (SongData song in songs ?? new List<SongData>())
        {
            var songUI = Instantiate(songListPrefab, contentSongsList);
            songUI.Set(song);
            pickSongList.Add(songUI);
        }
        
        // The selection lives in a static on PickSongUI, so a song picked earlier can keep Next
        // enabled after a rebuild.
        nextButton.interactable = PickSongUI.SelectedSongUI != null;
    }

    public void RefreshSelectedSong()
    {
        // Does nothing before RefreshSongs has built the list. Otherwise it redraws every row from
        // the shared selection and re-evaluates Next.
        if (pickSongList == null) return;
        
        foreach (PickSongUI p in pickSongList)
        {
            p.Refresh();
        }
        
        nextButton.interactable = PickSongUI.SelectedSongUI != null;
    }
    

    public void OnClick_Next()
    {
        // This is null when nothing is selected.
        SongData song = PickSongUI.SelectedSongUI?.GetSong();
        if (song == null)
        {
            Debug.LogError("Should not be able to click Next");
            return;
        }

        if (GameManager.Instance == null)
        {
            Debug.LogError("There is no game manager, you messed up.");
            return;
        }
        
        GameManager.Instance?.SetSelectedSong(song);
        OnClick_GoScreen((int) SCREEN.SELECT_FX);
    }

    public void OnClick_StartSong()
    {
        // The GameManager start and the countdown begin in the same call, so the on-screen
        // countdown runs alongside GameManager's START_DELAY wait.
        if (GameManager.Instance) GameManager.Instance.StartSong();
        ShowCountdown();
        toHideOnPlay?.SetActive(false);
        backButton?.SetActive(false);
    }

    public void ShowTextPlay()
    {
        toHideOnPlay?.SetActive(true);
        backButton.SetActive(true);
    }

    public void ShowBackButton()
    {
        backButton?.SetActive(true);
        // Shows Back for five seconds. HideBackButton hides it again only if GameManager reports
        // that a song is still playing, and otherwise it stays visible.
        Invoke(nameof(HideBackButton), 5);
    }

    private void HideBackButton()
    {
        if (GameManager.Instance.Playing)
        {
            if (backButton == null) return;
            backButton.SetActive(false);
        }
    }

    public void ShowCountdown()
    {
        if(countdownText) StartCoroutine(CountdownCoroutine());
    }

    /// <summary>
    /// Counts down once per frame from START_DELAY. After 4.6 s the timer is 0.4 and shows 0, and
    /// the text is hidden once the timer reaches zero or below.
    /// </summary>
    private IEnumerator CountdownCoroutine()
    {
        countdownText.gameObject.SetActive(true);
        // The text shows the remaining time rounded, so 4.6 displays as 5.
        float timer = Constants.START_DELAY;

        while (timer > 0)
        {
            timer -= Time.deltaTime;
            countdownText.text = timer.ToString("0");
            yield return null;
        }
        
        countdownText.gameObject.SetActive(false);
        yield return null;
    }

    public void OnClick_Link(string url)
    {
        // Null or empty URLs are skipped, and any other string is passed to Application.OpenURL.
        if (string.IsNullOrEmpty(url)) return;
        Application.OpenURL(url);
    }
    
}
