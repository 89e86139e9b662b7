/*
 * Scene-wide singleton that only stores references to the banner area, the content rect, the
 * canvas scaler and the background rects for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerInstance : MonoBehaviour
{
    #region Static
    public static BannerInstance instance;
    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }
    #endregion

    public RectTransform BANNER;
    public RectTransform CONTENT;
    public CanvasScaler CANVASSCALER;
    public RectTransform[] listBG;
}
