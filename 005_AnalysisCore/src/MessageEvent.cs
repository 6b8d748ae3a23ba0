/*
 * Carries one notification: a name fixed at construction, which MessageEventMgr uses to find
 * observers, and a body and tag that can be changed later.
 */
using System;

// 消息类，用于包含一个具体的消息
public class MessageEvent
{

    // 构造一个包含名字的消息
    public MessageEvent(string name)
        : this(name, null, null)
    {
    }

    // 构造一个包含名字和内容的消息
    public MessageEvent(string name, object body)
        : this(name, body, null)
    {
    }

    // 构造一个包含名字、内容和类型的消息
    public MessageEvent(string p_strMsgName, object p_body, string p_strTag)
    {
        m_name = p_strMsgName;
        m_body = p_body;
        m_tag = p_strTag;
    }

    // 获取消息名字
    public string Name
    {
        get { return m_name; }
    }

    // 获取消息内容
    public object Body
    {
        get { return m_body; }
        set { m_body = value; }
    }

    // 获取消息类型
    public string Type
    {
        // Type reads and writes the tag; the shorter constructors leave both tag and body null.
        get { return m_tag; }
        set { m_tag = value; }
    }


    private string m_name;

    private string m_tag;

    private object m_body;
}
