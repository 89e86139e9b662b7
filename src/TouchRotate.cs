/*
 * Spins the current car and a platform together around one axis, driven by mouse drag or a single
 * touch, and falls back to a constant auto-rotation when there is no input. The first instance
 * becomes the static instance, and later copies remove their own component. Update only records
 * where a mouse press began; all rotation happens in FixedUpdate through MainMethod, which picks
 * the input path from type. Both objects always receive the same angle, each in its own local
 * space.
 */
using UnityEngine;

public class TouchRotate : MonoBehaviour
{
    public Transform platform;
    public bool autorotation = false;							// Автовращение

    public float TouchSpeed;									// Коэффициент скорости вращения от тача

    /// <summary>
    /// Applied every physics step with no time scaling, so 0.5 at 50 steps per second turns 25
    /// degrees a second.
    /// </summary>
    public float AutoSpeed;										// Скорость автовращения

    public enum RotationType {TOUCH, MOUSE}
    public RotationType type;
    public enum Axis {VERTICAL, HORIZONTAL}
    public Axis axis;

    /// <summary>
    /// Pointer position at the last rotation step, shared by Update and Mouse so that each drag
    /// step measures only new movement.
    /// </summary>
    Vector3 lastPos = Vector3.zero;
    public static TouchRotate instance;

    void Start ()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component; its GameObject stays.
            Destroy(this);
        }
    }

    void Update ()
    {
        // A press can fall in a frame with no physics step, where Mouse() would not see it.
        if (Input.GetMouseButtonDown(0))
        {
            lastPos = Input.mousePosition;
        }
    }

    void FixedUpdate () 
	{
        MainMethod();
	}

    void MainMethod()
    {
        switch (type)
        {
            case RotationType.MOUSE:
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
                {
                    Mouse();
                }
                else
                {
                    Auto();
                }
                break;
            case RotationType.TOUCH:
                // Exactly one finger rotates; no finger or several fingers fall back to
                // auto-rotation.
                if (Input.touchCount == 1)
                {
                    Touch();
                }
                else
                {
                    Auto();
                }
                break;
        }
    }
	
	void Touch()									// Метод вращения от тача
    {
        float TouchTempFloat = 0;
        Touch touch = Input.GetTouch(0);

        // Only a moving touch rotates; deltaPosition is its movement in pixels since the last
        // frame.
        if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            if (ContentManager.instance.carCurrent == null)
            {
                return;
            }
            switch (axis)
            {
                case Axis.HORIZONTAL:
                    float LengthXTemp = (new Vector3(touch.deltaPosition.x, 0, 0) - new Vector3(ContentManager.instance.carCurrent.transform.position.x, 0, 0)).magnitude;
                    if (LengthXTemp > 0.0f)
                    {

                        // Mathf.Sign returns 1 for zero, so the test below always passes. The
                        // angle is 0 only when the delta equals the car's world x exactly,
                        // otherwise it is −delta.x × TouchSpeed: a 10-pixel drag with TouchSpeed
                        // 0.2 turns −2 degrees.
                        float SignX = Mathf.Sign(touch.deltaPosition.x - ContentManager.instance.carCurrent.transform.position.x);

                        if (SignX > 0 || SignX < 0)
                        {
                            TouchTempFloat = touch.deltaPosition.x * (-1) * TouchSpeed;
                        }
                    }
                    ContentManager.instance.carCurrent.transform.Rotate(0, TouchTempFloat, 0, Space.Self);
                    platform.Rotate(0, TouchTempFloat, 0, Space.Self);
                    break;
                case Axis.VERTICAL:
                    float LengthYTemp = (new Vector3(0, touch.deltaPosition.y, 0) - new Vector3(0, ContentManager.instance.carCurrent.transform.position.y, 0)).magnitude;
                    if (LengthYTemp > 0.0f)
                    {

                        // The same length and sign tests as the horizontal case, measured against
                        // the car's world y.
                        float SignY = Mathf.Sign(touch.deltaPosition.y - ContentManager.instance.carCurrent.transform.position.y);

                        if (SignY > 0 || SignY < 0)
                        {
                            TouchTempFloat = touch.deltaPosition.y * (-1) * TouchSpeed;
                        }
                    }
                    ContentManager.instance.carCurrent.transform.Rotate(TouchTempFloat, 0, 0, Space.Self);
                    platform.Rotate(TouchTempFloat, 0, 0, Space.Self);
                    break;
            }
        }
    }

    void Mouse()                                    // Функция вращения при помощи мыши (для тестов в редакторе и на десктопных платформах)
    {
        Vector3 delta = Vector3.zero;
        float mouseTemp = 0;

        if (Input.GetMouseButtonDown(0))
        {
            lastPos = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            // Horizontal drags turn against their x direction and vertical ones with their y
            // direction, while the size comes from the whole 2D move: a delta of (3, 4) on the
            // horizontal axis with TouchSpeed 0.2 gives −1 × 5 × 0.2 = −1 degree.
            delta = (Input.mousePosition) - (lastPos);
            // Stays 0 when the chosen axis did not change, so a purely vertical drag does not turn
            // a horizontal rotator.
            int temp = 0;
            switch (axis)
            {
                case Axis.HORIZONTAL:
                    if (delta.x > 0)
                    {

                        temp = (-1);
                    }
                    if (delta.x < 0)
                    {
                        temp = 1;

                    }
                    break;
                case Axis.VERTICAL:
                    if (delta.y > 0)
                    {

                        temp = (1);
                    }
                    if (delta.y < 0)
                    {
                        temp = -1;

                    }
                    break;
            }
            mouseTemp = temp * delta.magnitude * TouchSpeed;
            RotateMain(mouseTemp);
            lastPos = Input.mousePosition;
        }
    }

    void Auto()                                 // Авторотация
    {
        if (autorotation)
        {
            RotateMain(AutoSpeed);
        }
    }

    void RotateMain(float speed)
    {
        switch (axis)
        {
            case Axis.HORIZONTAL:
                // With no current car nothing turns, the platform included.
                if (ContentManager.instance.carCurrent == null)
                {
                    return;
                }
                ContentManager.instance.carCurrent.Rotate(0, speed, 0, Space.Self);        // Поворачиваем платформу
                platform.Rotate(0, speed, 0, Space.Self);
                break;
            case Axis.VERTICAL:
                if (ContentManager.instance.carCurrent == null)
                {
                    return;
                }
                ContentManager.instance.carCurrent.Rotate(speed, 0, 0, Space.Self);        // Поворачиваем платформу
                platform.Rotate(speed, 0, 0, Space.Self);
                break;
        }
    }
}
