/*
 * MessageEventMgr reads the interest names at registration and calls handleNotification on
 * dispatch.
 */
using System.Collections.Generic;

// 提供消息对象的接口，所有的消息对象都要实现该接口
public interface IMessageObserver
{
    void handleNotification(MessageEvent note);
    IList<string> ListNotificationInterests();
}
