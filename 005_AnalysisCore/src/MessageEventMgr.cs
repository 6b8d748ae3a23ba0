/*
 * Keeps one shared map from notification name to the observers interested in it, and delivers
 * MessageEvent objects by name. Observers are added and removed under the names their
 * ListNotificationInterests returns. NotifyObservers snapshots the matching list under the lock
 * and calls each handler outside it. The Send helpers build the event first, and the delayed one
 * does so after a wait run through GameUtils.
 */
using System;
using System.Collections.Generic;
using System.Collections;

// 这是一个消息管理类，用于管理一个具体的消息
public class MessageEventMgr
{

    public static MessageEventMgr Instance
    {
        get
        {
            // Support thread-safe double-checked locking
            if (m_instance == null)
            {
                // Double-checked locking: the inner null test stops two threads that both passed
                // the outer test from creating two instances.
                lock (m_staticSyncRoot)
                {
                    if (m_instance == null)
                    {
                        m_instance = new MessageEventMgr();
                    }
                }
            }

            return m_instance;
        }
    }


    // 注册一个消息，首先把这个消息监听器和监听对象添加到字典中
    public void RegisterObserver(IMessageObserver observer)
    {
        lock (m_syncRoot)
        {
            IList<string> interests = observer.ListNotificationInterests();

            // 首先读出自己关心的消息，然后添加到字典中，如果不存在则直接添加
            // 如果已经存在，则添加到消息链的末尾
            for (int index = 0; index < interests.Count; index++)
            {
                string notificationName = interests[index];

                if (!m_observerMap.ContainsKey(notificationName))
                {
                    m_observerMap[notificationName] = new List<IMessageObserver>();
                }
                // An observer is stored at most once per name, so registering twice does not
                // deliver twice; list order is registration order, which is also delivery order.
                if (!m_observerMap[notificationName].Contains(observer))
                {
                    m_observerMap[notificationName].Add(observer);
                }
            }
        }
    } // RegisterObserver


    // 删除一个观察者/监听者，把字典中的消息监听者全部删除
    public void RemoveObserver(IMessageObserver observer)
    {
        // The interests are read again here, so only the names the observer lists now are cleaned
        // up.
        IList<string> interests = observer.ListNotificationInterests();

        // 找到所有的自己关心的消息，然后删除
        for (int index = 0; index < interests.Count; index++)
        {
            RemoveObserver(interests[index], observer);
        }
    } // RemoveObserver


    /// <summary>
    /// 删除指定的消息监听者
    /// </summary>
    /// <param name="notificationName"></param>
    /// <param name="observer"></param>
    public void RemoveObserver(string notificationName, IMessageObserver observer)
    {
        lock (m_syncRoot)
        {
            if (m_observerMap.ContainsKey(notificationName))
            {
                IList<IMessageObserver> observers = m_observerMap[notificationName];
                for (int i = 0; i < observers.Count; i++)
                {
                    // Only the first match by Equals is removed; an observer that is not in the
                    // list leaves it unchanged.
                    if (observers[i].Equals(observer))
                    {
                        observers.RemoveAt(i);
                        break;
                    }
                }

                // 消息链为空时移除该消息
                if (observers.Count == 0)
                {
                    m_observerMap.Remove(notificationName);  // Also remove the mapping
                }
            }
        }
    } // RemoveObserver


    //通知观察者 每当接受到一个消息后，把消息先copy一份，然后传递给其他的观察者
    public void NotifyObservers(MessageEvent notification)
    {
        IList<IMessageObserver> observersRef = null;

        lock (m_syncRoot)
        {
            if (m_observerMap.ContainsKey(notification.Name))
            {
                IList<IMessageObserver> observers = m_observerMap[notification.Name];
                // Handlers run on this copy outside the lock. A handler can register or remove
                // observers without changing who receives the current event, and other threads are
                // not blocked while handlers run.
                observersRef = new List<IMessageObserver>(observers);
            }
        }


        if (observersRef != null)
        {
            // Notify Observers from the Copy 
            for (int i = 0; i < observersRef.Count; i++)
            {
                IMessageObserver observer = observersRef[i];
                // Handlers run in list order; an exception from one propagates, and the later
                // handlers on the copy are not called.
                observer.handleNotification(notification);
            }

        }
    } // NotifyObservers


    /// <summary>
    /// 向所有的观察者发送消息,就是直接调用发送消息的方法，这个方法为简化过的
    /// </summary>
    /// <param name="notificationName"></param>
    /// <param name="body"></param>
    /// <param name="tag"></param>
    public void SendNotification(string notificationName, object body = null, string tag = "")
    {
        // The tag defaults to an empty string rather than null.
        NotifyObservers(new MessageEvent(notificationName, body, tag));
    }

    /// <summary>
    /// 向所有的观察者，在指定时间后发送消息,，就是直接调用发送消息的方法，这个方法为简化过的
    /// </summary>
    /// <param name="notificationName"></param>
    /// <param name="body"></param>
    /// <param name="type"></param>
    /// <param name="delay"></param>
    public void SendNotificationWithDelay(string notificationName, object body = null, string type = "", float delay = 0.0f)
    {
        // The delay runs through WaitForSeconds on GameApp.Instance, and the event is built only
        // when the wait ends.
        GameUtils.WaitForSecondsDo(delay, delegate () {
            SendNotification(notificationName, body, type);
        });
    }

    // 使用字典来管理
    protected IDictionary<string, IList<IMessageObserver>> m_observerMap =
        new Dictionary<string, IList<IMessageObserver>>();



    protected static MessageEventMgr m_instance;
    protected readonly Object m_syncRoot = new Object();
    protected static readonly Object m_staticSyncRoot = new Object();

}
