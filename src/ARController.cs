using UnityEngine;

/// <summary>
/// A persistent singleton that shows the scene's element objects: their root while a song plays,
/// water and fire for a timeline slot, and each one's bounce reaction for a moment.
/// </summary>
public class ARController : MonoBehaviour
{
    static ARController instance;

    [SerializeField] GameObject elementsRoot = default;
    [SerializeField] GameObject water = default;
    [SerializeField] GameObject fire = default;
    [SerializeField] GameObject waterBounce = default;
    [SerializeField] GameObject fireBounce = default;

    // Seconds left before each element hides again; 0 when nothing is pending.
    float waterTimer = 0f;
    float fireTimer = 0f;
    float waterBounceTimer = 0f;
    float fireBounceTimer = 0f;

    public static ARController Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(this);
    }

    void Update()
    {
        waterTimer = HideWhenDone(water, waterTimer);
        fireTimer = HideWhenDone(fire, fireTimer);
        waterBounceTimer = HideWhenDone(waterBounce, waterBounceTimer);
        fireBounceTimer = HideWhenDone(fireBounce, fireBounceTimer);
    }

    float HideWhenDone(GameObject element, float timer)
    {
        if (timer <= 0f)
            return 0f;

        timer -= Time.deltaTime;
        if (timer <= 0f && element != null)
            element.SetActive(false);
        return timer;
    }

    /// <summary>
    /// Shows the element for duration seconds, counted from this call; returns the new timer.
    /// </summary>
    float Show(GameObject element, float duration)
    {
        if (element == null)
        {
            Debug.LogError("Cannot show element : object is missing");
            return 0f;
        }

        element.SetActive(true);
        return duration;
    }

    public void StartFX()
    {
        Show(elementsRoot, 0f);
    }

    public void ShowWater(float duration)
    {
        waterTimer = Show(water, duration);
    }

    public void ShowFire(float duration)
    {
        fireTimer = Show(fire, duration);
    }

    public void PlayWaterBounce()
    {
        waterBounceTimer = Show(waterBounce, Constants.FX_EL_DURATION);
    }

    public void PlayFireBounce()
    {
        fireBounceTimer = Show(fireBounce, Constants.FX_EL_DURATION);
    }

    public void ResetAll()
    {
        waterTimer = 0f;
        fireTimer = 0f;
        waterBounceTimer = 0f;
        fireBounceTimer = 0f;

        foreach (GameObject element in new[] { elementsRoot, water, fire, waterBounce, fireBounce })
        {
            if (element != null)
                element.SetActive(false);
        }
    }
}
