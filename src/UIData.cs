/*
 * Describes one UI screen: its resource path, layer type, cache flag and live view, with the name
 * taken from the last path segment.
 */
using UnityEngine;

public class UIData
{
    public string path;
    public string name;
    public UIType uiType;

    public BaseView curView;

    public bool isCache = true;


    public UIData(string path1, UIType uiType1,bool cache = true)
    {
        path = path1;
        uiType = uiType1;
        isCache = cache;

        // The > 0 test also skips a leading slash: "UI/Pop" gives "Pop", while "/Pop" and "Pop"
        // keep the whole path as the name.
        int lastIndex = path1.LastIndexOf('/');
        if (lastIndex > 0)
        {
            name = path1.Substring(lastIndex + 1);
        }
        else
        {
            name = path1;
        }
    }

    // UI类型
    public enum UIType
    {
        TYPE_BASE,          //基础UI
        TYPE_POP,           //含BG的弹窗
        TYPE_TOP_BAR,       //顶栏
        TYPE_DIALOG,        //新加的按钮确认取消的界面
        TYPE_TIPS,          //提示
    }
}
