/*
 * Forwards an animation frame event's method name as a global "msg_anim_frame_event" notification
 * with no body.
 */
using UnityEngine;


/// <summary>
/// 动画的帧事件，发送消息广播
/// </summary>
public class AnimFrameEventSender : MonoBehaviour {
    public void SendAnimFrameEvent(string methodName) {
        MessageEventMgr.Instance.SendNotification("msg_anim_frame_event",null,methodName);
    }
}
