using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public interface IMessageObserver
{
    /// <summary>
    /// One method receives every key listed below; branch on which one arrived.
    /// </summary>
    void handleNotification(MessageEvent notification);

	 /**
	  * @return 列出需要监听的通知      在handleNotification中判断收到的通知是不是需要的
	  */
	  IList<string> ListNotificationInterests();
}
