/*
 * A timeline icon view. It sets its sprite only when both the image and the sprite are present,
 * and it exposes its button to callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimelineFxUI : MonoBehaviour
{

    [SerializeField] private Image iconFxImage;
    [SerializeField] private Button buttonFx;

    public void SetImage(Sprite icon)
    {
        if(iconFxImage && icon) iconFxImage.sprite = icon;
    }

    public Button GetFxButton()
    {
        return buttonFx;
    }
}
