/*
 * Builds the two effect timelines on screen. Each FX button click adds an icon under the camera or
 * element container and records the effect in GameManager's matching current timeline. Values
 * below EL_EFFECTS go to the camera timeline and values below AUDIO_EFFECTS go to the element
 * timeline, each capped at MAX_FX_NUMBER. The play button's interactable state follows whether
 * either timeline still holds an effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenFX : MonoBehaviour
{
    [SerializeField] private RectTransform timelineCamRt;
    [SerializeField] private RectTransform timelineElemRt;

    [SerializeField] private TimelineFxUI fxPrefab;

    [SerializeField] private Button playButton;

    /// <summary>
    /// Removes any children already in both containers so the timelines start empty, and starts
    /// with the play button disabled.
    /// </summary>
    private void Start()
    {
        //Cleanup
        foreach (RectTransform rt in timelineCamRt)
        {
            Destroy(rt.gameObject);
        }

        foreach (RectTransform rt in timelineElemRt)
        {
            Destroy(rt.gameObject);
        }
       if(playButton) playButton.interactable = false;
    }
    
    public void OnClick_FX(int effect)
    {
        // Accepts 0 to 9 and rejects COUNT (10) and INVALID (11).
        if (effect < 0 || effect >= (int)EFFECT.COUNT)
        {
            Debug.LogError("Invalid FX index");
            return;
        }

        if (effect >= 0 && effect < (int) EFFECT.EL_EFFECTS)
        {
            //cam timeline
            if (GameManager.Instance.CurrentCamTimeline.EffectsCount < Constants.MAX_FX_NUMBER)
            {
                TimelineFxUI newFx = Instantiate(fxPrefab, timelineCamRt);
                // The sprite is loaded by the enum name. For example, CAM_GRAIN loads the
                // Resources path FX/CAM_GRAIN.
                newFx.SetImage(Resources.Load<Sprite>("FX/" + ((EFFECT) effect)));
                GameManager.Instance.CurrentCamTimeline.AddEffect((EFFECT) effect);
            }
        }
        else if (effect >= (int) EFFECT.EL_EFFECTS && effect < (int) EFFECT.AUDIO_EFFECTS)
        {
            if (GameManager.Instance.CurrentElementTimeline.EffectsCount < Constants.MAX_FX_NUMBER)
            {
                TimelineFxUI newFx = Instantiate(fxPrefab, timelineElemRt);
                newFx.SetImage(Resources.Load<Sprite>("FX/" + ((EFFECT) effect)));
                GameManager.Instance.CurrentElementTimeline.AddEffect((EFFECT) effect);
            }
        }
        
        // Values 8 and 9 (AUDIO_EFFECTS, A_LOWPASS) match neither branch and add nothing, but the
        // button state is still recomputed here.
        if(playButton) playButton.interactable = GameManager.Instance.CurrentCamTimeline.EffectsCount != 0 || GameManager.Instance.CurrentElementTimeline.EffectsCount != 0;
    }

    /// <summary>
    /// Destroys the camera icons and clears the camera data. Play then stays enabled only if
    /// element effects remain.
    /// </summary>
    public void OnClick_ClearAllCam()
    {
        foreach (RectTransform rt in timelineCamRt)
        {
            Destroy(rt.gameObject);
        }
        
        GameManager.Instance.CurrentCamTimeline.ClearAll();

        if (playButton) playButton.interactable = GameManager.Instance.CurrentElementTimeline.EffectsCount != 0;;
    }

    /// <summary>
    /// The element-side counterpart of OnClick_ClearAllCam. Play then depends only on the camera
    /// timeline's count.
    /// </summary>
    public void OnClick_ClearAllElements()
    {
        foreach (RectTransform rt in timelineElemRt)
        {
            Destroy(rt.gameObject);
        }
        
        GameManager.Instance.CurrentElementTimeline.ClearAll();
        
        if (playButton) playButton.interactable = GameManager.Instance.CurrentCamTimeline.EffectsCount != 0;;
    }

}
