/*
 * Runs a five-star rating panel. Start moves the panel onto a shared canvas, wires the two
 * buttons, pauses the game and greys out every star, then fills the texts from RateSystem. Presses
 * and drags both go through CalculateAmount, which turns the cursor's horizontal position into a
 * star count and lights that many stars. Close restores time and destroys the panel; Rate calls it
 * after reporting a rating.
 */
using UnityEngine;
using UnityEngine.EventSystems;          //needed for pointerclick events
using UnityEngine.UI;

public class StarsPointer : MonoBehaviour, IDragHandler, IPointerDownHandler {
	public int stars;
	float fillAmount;

	public RectTransform rectPanel;
	Vector2 localCursor; 

	public Sprite _active;
	public Sprite _inActive;
	public Image[] _stars;

	public Button _buttonClose;
	public Button _buttonRate;

	public RectTransform _panelMain;
	public HorizontalLayoutGroup _layoutGroup;
	public Image _imgIcon;
	public Text _txtTitle, _txtMessage;
	public Text _txtClose, _txtRate;

	void Start(){
		InitRate ();

		InitUI ();
	}

	void InitRate(){
		_panelMain.SetParent ( BannerInstance.instance.CANVASSCALER.GetComponent<RectTransform>() );
		_panelMain.localPosition = Vector3.zero;
		_panelMain.localScale = new Vector3 (1, 1, 1);
		_panelMain.anchoredPosition = Vector2.zero;
		_panelMain.sizeDelta = Vector2.zero;
		_panelMain.SetAsLastSibling ();

		_buttonClose.onClick.AddListener (() => {
			Close ();
		});
		_buttonRate.onClick.AddListener (() => {
			Rate ();
		});

		Time.timeScale = 0f;

		foreach (Image image in _stars) {
			image.sprite = _inActive;
		}
	}

	public void OnPointerDown(PointerEventData data){
		CalculateAmount (data);
	}

	public void OnDrag(PointerEventData data){
		CalculateAmount (data);
	}

	void CalculateAmount(PointerEventData data){
		if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rectPanel, data.position, data.pressEventCamera, out localCursor))
			return;

		// Example: with width 500, padding 20 on each side and cursor x 0, this gives (250 + (0 -
		// 20)) / 460 = 0.5. That falls in the band from 0.4 to 0.6 and sets 3 stars. Values below
		// 0, or at 1 and above, match no band and leave stars unchanged.
		fillAmount = (rectPanel.rect.width/2 + (localCursor.x-_layoutGroup.padding.left))/ (rectPanel.rect.width-(_layoutGroup.padding.left+_layoutGroup.padding.right));

		for (int i = 0; i < 5; i++) {
			if (fillAmount >= i/5f && fillAmount < (i+1)/5f) {
				stars = i + 1;

				for(int f = 0; f<5; f++){
					_stars [f].sprite = f < stars ? _active : _inActive;
				}
				break;
			}
		}
	}

	void InitUI(){
		_imgIcon.sprite = VersionController.AppIcon;
		_txtTitle.text = RateSystem.title;
		_txtMessage.text = RateSystem.message;
		_txtClose.text = RateSystem.textButtonlater;
		_txtRate.text = RateSystem.textButtonNow;
	}

	void Close(){
		Time.timeScale = 1f;
		Destroy (_panelMain.gameObject);
	}

	void Rate(){
		// Only 4 or 5 stars, or no star chosen at all (stars still 0), are reported as rated.
		if (stars > 3 || stars == 0)
			RateSystem.RatedSuccessful ();

		Close ();
	}
}
