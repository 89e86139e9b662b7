/*
 * Styles a floating score popup once at Start from the scores, description and duration its
 * creator sets, then fades its text color out over duration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresAnimation : MonoBehaviour
{
    [HideInInspector]
    public RectTransform rTrans;
    [HideInInspector]
    public Text textComponent;
    Color textColor;
    Vector2 x = new Vector2(300, 0);

    [HideInInspector]
    public int scores;
    [HideInInspector]
    public string description;
    [HideInInspector]
    public float duration;
    public float speed;

    void Start()
    {
        // A popup with no description goes to a random x and is tinted by its score band.
        if(description == string.Empty)
        {
            rTrans.position = new Vector2(Random.Range(50, 500), 0);
            if (scores < 50)
            {
                textColor = Color.Lerp(Color.white, Color.green, scores / 50f);
            }
            if (scores >= 50 && scores < 100)
            {
                // Each band lerps by the score over the band's top, not its width, so the bands
                // above the first start partway: a score of 75 gives 0.75, three quarters of the
                // way from green to yellow.
                textColor = Color.Lerp(Color.green, Color.yellow, scores / 100f);
            }
            if (scores >= 100 && scores < 150)
            {
                textColor = Color.Lerp(Color.yellow, Color.red, scores / 150f);
            }
            if (scores >= 150 && scores < 200)
            {
                textColor = Color.Lerp(Color.red, Color.blue, scores / 200f);
            }
            if (scores >= 200)
            {
                textColor = Color.Lerp(Color.blue, Color.black, scores / 500f);
            }
            textComponent.text = description + " +" + scores;
        }
        // An x popup gets a fixed color, a font 20 larger and x 800, and reads "x" followed by the
        // number with no plus sign.
        if (description == "x")
        {
            textColor = new Color(197 / 255f, 112 / 255f, 0 / 255f);
            rTrans.position = new Vector2(800, 0);
            textComponent.fontSize+=20;
            textComponent.text = description + scores;
        }
        if(description != string.Empty && description != "x")
        {
            textColor = new Color(173 / 255f, 0 / 255f, 32 / 255f);
            rTrans.position = new Vector2(1200, 0);
            textComponent.fontSize += 5;
            textComponent.text = description + " +" + scores;
        }
    }

    private void Update()
    {
        // Alpha starts at 1 in every color set above and drops by deltaTime / duration each frame,
        // so it reaches 0 after duration seconds, which is when UIManager destroys the popup.
        textColor.a -= Time.deltaTime / duration;
        textComponent.color = textColor;
    }
}
