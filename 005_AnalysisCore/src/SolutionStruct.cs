/*
 * Holds one solution as three parallel lists: word indices, the words themselves and each word's
 * grid path. The copy constructor builds new lists from a source. is_strange flags null or
 * mismatched index and path lists, and IsSolutionEqual compares two solutions by their paths
 * alone, in order. Disposal only records a flag.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 解答结构：你能够通过单词的序列拿到字母的序列
/// </summary>
public class SolutionStruct: IDisposable
{
    public List<int> wordIndexSequence = new List<int>(); //指向单词表的指针
    public List<string> wordSequence = new List<string>(); //单词序列
    public List<GridPath> wordSolutionList = new List<GridPath>(); //单词的路径具体信息
    private bool m_disposed = false;

    public SolutionStruct()
    {
        
    }

    public SolutionStruct(SolutionStruct source)
    {
        // New lists, so adding to or removing from the copy leaves the source's lists unchanged.
        wordIndexSequence = new List<int>(source.wordIndexSequence);
        wordSequence = new List<string>(source.wordSequence);
        wordSolutionList = new List<GridPath>(source.wordSolutionList);
    }

    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!m_disposed)
        {
            m_disposed = true;
        }
    }

    ~SolutionStruct()
    {
        Dispose(false);
    }

    //判断解决方案是否有空值或长度不一致
    public bool is_strange
    {
        get
        {
            // wordSequence is not checked; only the index and path lists must exist and match in
            // count.
            if (wordIndexSequence == null || wordSolutionList == null)
            {
                return true;
            }
            if (wordIndexSequence.Count != wordSolutionList.Count)
            {
                return true;
            }

            return false;
        }
    }

    public static bool IsSolutionEqual(SolutionStruct x, SolutionStruct y)
    {
        // Equality is order-sensitive and ignores wordIndexSequence and wordSequence, so two
        // solutions with the same paths in a different order are unequal.
        if (x.wordSolutionList == null || y.wordSolutionList == null||x.wordSolutionList.Count != y.wordSolutionList.Count)//为null也不行,长度不相等也不行，得是长度相等
        {
            return false;
        }
        for (int i=0;i<x.wordSolutionList.Count;i++)
        {
            if (!x.wordSolutionList[i].PathEquals(y.wordSolutionList[i]))//任意一个单词不相等，就不是相同的solution
            {
                return false;
            }
        }
        return true;
    }
}
