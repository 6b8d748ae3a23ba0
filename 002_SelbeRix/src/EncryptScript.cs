/*
 * Encodes text reversibly by XOR with the first 16 characters of a key and prefixes an 8-character
 * marker. DecryptByKey uses that marker to tell encoded text from plain text, and it returns plain
 * text unchanged.
 */
using System;
using System.Text;

public class EncryptScript
{
    /// <summary>
    /// Written in front of encoded output and checked before decoding.
    /// </summary>
    static char[] head = new char[] { 'E', 'N', 'C', 'O', 'D', 'E', '1', '6' };

    public static string DefaultKey = "15F2A8C16C46EACF828A37FA32FBFF5E";



    public static byte[] EncypeDataWithKey(string data, string key)
    {
        char[] chars = new char[data.Length];
        char[] dataChar = data.ToCharArray();
        char[] keyChars = key.ToCharArray();
        for (int i = 0; i < dataChar.Length; i++)
        {
            // i & 0xF cycles through the key every 16 characters, so index 17 uses key[1]. A key
            // shorter than 16 characters throws IndexOutOfRangeException once i & 0xF reaches its
            // length.
            chars[i] = (char)(dataChar[i] ^ keyChars[i & 0xF]);
        }
        var headData = new char[head.Length + chars.Length];
        // Buffer.BlockCopy counts bytes, so the char counts are doubled for the 2-byte chars.
        Buffer.BlockCopy(head, 0, headData, 0, head.Length * 2);
        Buffer.BlockCopy(chars, 0, headData, head.Length * 2, chars.Length * 2);
        return Encoding.UTF8.GetBytes(new string(headData));
    }

    public static string DecryptByKey(string content, string keyStr)
    {

        char[] key = keyStr.ToCharArray();
        return DecryptInner(content, key);
    }



    private static string DecryptInner(string content, char[] key)
    {
        char[] ch = content.ToCharArray();
        bool hasHead = true;
        // Input that is shorter than the marker, or does not start with it, is returned as given.
        if (ch.Length < head.Length)
        {
            hasHead = false;
        }
        else
        {
            for (int i = 0; i < head.Length; i++)
            {
                if (ch[i] != head[i])
                {
                    hasHead = false;
                    break;
                }
            }
        }

        if (hasHead)
        {
            char[] valueWithoutHead = new char[ch.Length - head.Length];
            char[] data = new char[valueWithoutHead.Length];
            Buffer.BlockCopy(ch, head.Length * 2, valueWithoutHead, 0, valueWithoutHead.Length * 2);
            for (int i = 0; i < valueWithoutHead.Length; i++)
            {
                // This is the same XOR used for encoding, so applying the same key restores the
                // text.
                data[i] = (char)(valueWithoutHead[i] ^ key[i & 0xF]);
            }
            return new string(data);
        }
        else
        {
            return content;
        }
    }


}
