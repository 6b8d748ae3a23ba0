/*
 * List helpers that reorder a list at random in place and join items, or lists of lists, into one
 * string.
 */
using System.Collections.Generic;
using UnityEngine;


//集合类的拓展
public static class ListUtils
{

    public static System.Random list_utils_ran = new System.Random();
    //随机排序列表所有数据
    public static void ChaoList<T>(ref List<T> l)
    {
        int r = 0;
        for (int i = 0; i < l.Count; i++)
        {
            // Each position is swapped with a random index anywhere in the list, so earlier
            // positions can be moved again later.
            r = list_utils_ran.Next(0, l.Count);
            T tmp = l[i];
            l[i] = l[r];
            l[r] = tmp;
        }
    }

    //把列表转换为字符串
    public static string ListToString<T>(List<T> list, string separator = ",")
    {
        // Null and empty lists both give an empty string; [1,2,3] gives 1,2,3.
        if (list == null || list.Count == 0)
        {
            return string.Empty;
        }

        string result = list[0].ToString();

        for (int i = 1; i < list.Count; i++)
        {
            result = result + separator + list[i].ToString();
        }
        return result;
    }

    public static string ListToString<T>(List<List<T>> list, string separator1 = "-", string separator2 = "|")
    {
        if (list == null || list.Count == 0)
        {
            return string.Empty;
        }

        string[] strArray = new string[list.Count];
        for (int i = 0; i < list.Count; i ++)
        {
            // [[1,2],[3]] gives 1-2|3, and an empty inner list leaves an empty segment.
            strArray[i] = ListToString(list[i], separator1);   
        }

        return string.Join(separator2, strArray);
    }
}
