/*
 * A scene singleton message bus: listeners join and leave through RegisterMessage and
 * UnRegisterMessage, and Send hands a string message type plus any objects to every subscriber.
 */
using UnityEngine;

public class EventHandler : SingletonUnity<EventHandler>
{
    // 定义委托
	public delegate void SendMyMessage(string messagetype, params object[] objects); 
    // 定义事件
    public event SendMyMessage sendMyMessage;

    // 增加监听事件（因为没有定义事件的set，需要用此方法增加监听函数，否则外界可以直接用=来赋值监听方法，会报错）
    public void RegisterMessage(SendMyMessage message)
    {
        sendMyMessage += message;
    }

    // 去除监听事件
    public void UnRegisterMessage(SendMyMessage message)
    {
        sendMyMessage -= message;
    }

    // 发送消息，参数是类型加任意个Object（因为没有定义传出的数据结构类型）
    public void Send(string messagetype, params object[] objects)
    {
        // With no subscribers the event is null, so sending then does nothing.
        if (sendMyMessage != null)
        {
            sendMyMessage(messagetype, objects);
        }
    }
}
