/*
 * Resizes the attached UI widget's width to the screen aspect, fixes its height, matches any
 * BoxCollider to the new size, and repeats on every UICamera screen-resize event.
 */
using UnityEngine;

public class UIWidgetResizePortrait : MonoBehaviour
{
	/// <summary>
	/// 对界面适配
	/// </summary>
	private UIWidget uiWidget;
    public int width = 480;
    public int height = 800;
    private float originWidth = 480f;
	void Awake ()
	{
		uiWidget = GetComponent<UIWidget>();
		if (uiWidget != null)
		{
            // Example: a 1080×1920 screen gives 1080/1920×800 = 450; with width 480 the factor is
            // 1, so widthT = 450.
            float newWidth = (float)Screen.width / (float)Screen.height * 800f;
            int widthT = Mathf.FloorToInt(newWidth * (width / originWidth));
			if (widthT != uiWidget.width)
			{
                uiWidget.width = widthT;
				uiWidget.height = height;
			}

			// 调整碰撞盒的大小，使碰撞能与视图区域匹配，因为碰撞区域都是在中心对称的
			BoxCollider colliderT = GetComponent<BoxCollider>();
			if (colliderT != null)
			{
                colliderT.size = new Vector3(widthT, height, 1f);
			}
		}
	}

	void Start()
	{
		UICamera.onScreenResize += ScreenSizeChanged;
	}

	void Update()
	{
	}

	void ScreenSizeChanged()
	{
		Awake();
	}

	void OnDestroy()
	{
		UICamera.onScreenResize -= ScreenSizeChanged;
	}
}
