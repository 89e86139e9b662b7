/*
 * Applies one font, style, size, color, alignment and text width to every Text under this object
 * when it wakes, so a table's cells share a look set in one place.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableSettings : MonoBehaviour
{
    public Font font;
    public FontStyle fontStyle;
    public int fontSize;
    public Color fontColor;
    public TextAnchor textAnchor;
    public float textFieldWidth;
    private Text[] textSettings;

    private void Awake()
    {
        textSettings = new Text[GetComponentsInChildren<Text>().Length];
        // Without arguments, GetComponentsInChildren skips inactive objects, so Text objects that
        // are inactive at Awake keep their own style.
        textSettings = GetComponentsInChildren<Text>();
        foreach (var component in textSettings)
        {
            component.font = font;
            component.fontStyle = fontStyle;
            component.fontSize = fontSize;
            component.color = fontColor;
            component.alignment = textAnchor;
            // textFieldWidth sets the width of each text rect; the height is kept.
            component.GetComponent<RectTransform>().sizeDelta = new Vector2(textFieldWidth,
                component.GetComponent<RectTransform>().sizeDelta.y);
        }
    }
}
