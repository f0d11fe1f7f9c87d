using UnityEngine;

/// <summary>
///  游戏输入
/// </summary>
public class GameInput : SingletonUnity<GameInput>
{

    private float mDPI;
    private readonly float mInchToCentimeter = 2.54f;//英寸转厘米
    [HideInInspector]
    public bool IsDown;

    private float mStartPosX;
    private float mOffsetX;//X方向的偏移量
    public float Horizontal
    {
        get
        {
            // Swipe distance in pixels is turned into centimetres, e.g. 160 px at 320 dpi gives
            // 0.5 inch, 1.27 cm.
            float result = (mOffsetX / mDPI) * mInchToCentimeter;
            if (SingletonUnity<SnakeSetting>.Instance.IsReverse)
            {
                result *= -1;
            }
            return result;
        }
    }

    void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    void Start()
    {
        IsDown = false;
        // dpi is read once at start; an unknown dpi (0) counts as Android's baseline 160.
        mDPI = Screen.dpi > 0 ? Screen.dpi : 160f;
    }

    //手指按下响应
    public void On_TouchStart(Gesture gesture)
    {
        IsDown = true;
        mStartPosX = gesture.position.x;

        //去除新手指引
        Messenger.Broadcast(MsgType.OnFingerDown);
    }

    //滑动手指响应
    public void On_TouchDown(Gesture gesture)
    {
        float moveX = gesture.position.x;
        // Offset is measured from where the finger first touched, not from the previous frame, so
        // holding still keeps steering.
        mOffsetX = moveX - mStartPosX;
    }

    //手指抬起响应
    public void On_TouchUp(Gesture gesture)
    {
        IsDown = false;
        // Releasing resets the offset so Horizontal returns 0 until the next touch.
        mOffsetX = 0f;
    }
}
