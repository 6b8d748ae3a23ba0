/*
 * Builds every ordering of the integers 0 to n-1 by depth-first recursion, and compares floats
 * within a fixed tolerance. GetFullPermutation fills a pool of unused numbers and passes it, with
 * a shared result list and a shared prefix list, to the recursive helper. The helper takes each
 * pool entry in turn, recurses on the smaller pool, and then puts the entry back.
 */
using System.Collections.Generic;
using System;

namespace AnalysisCore
{
    public static class MathUtils
    {

        /// <summary>
        /// 获得从0-（n - 1）的全排序，传入参数n
        /// </summary>
        /// <param name="n"></param>
        public static List<List<int>> GetFullPermutation(int n)
        {
            List<List<int>> results = new List<List<int>>();
            List<int> int_list = new List<int>();
            for (int i = 0; i < n; i++)
            {
                int_list.Add(i);
            }


            List<int> int_list_recursion = new List<int>();
            // Results come out in lexicographic order with n! entries; for n = 3 they are 012,
            // 021, 102, 120, 201, 210. An n of 0 gives one empty list and a negative n gives none,
            // because the helper only records a result when the count is exactly zero.
            GetFullPermutationRecursion(n, ref int_list, ref results, ref int_list_recursion);

            return results;
        }

        private static void GetFullPermutationRecursion(int rest_int_count,
                                                          ref List<int> rest_int,
                                                          ref List<List<int>> results,
                                                          ref List<int> int_list_recursion,
                                                          bool entrance = true)
        {
            if (entrance)
            {
                int_list_recursion.Clear();
            }


            if (rest_int_count == 0)
            {
                // A copy is stored because the prefix list keeps changing as the recursion
                // unwinds.
                results.Add(new List<int>(int_list_recursion));
            }
            for (int i = 0; i < rest_int_count; i++)
            {
                int fisrt_int = rest_int[i];
                int_list_recursion.Add(rest_int[i]);
                rest_int.RemoveAt(i);

                GetFullPermutationRecursion(rest_int_count - 1,
                                                     ref rest_int,
                                                     ref results,
                                                     ref int_list_recursion, false);

                // Reinserting at the same index and dropping the last prefix entry undo this step,
                // so the pool stays sorted for the next choice.
                rest_int.Insert(i, fisrt_int);

                int_list_recursion.RemoveAt(int_list_recursion.Count - 1);
            }


        }

        /// <summary>
        /// 使用样例
        /// </summary>
        public static void GetFullPermutationExample()
        {
            List<List<int>> results = new List<List<int>>();

            results = GetFullPermutation(6);
            for (int i = 0; i < results.Count; i++)
            {
                for (int j = 0; j < results[i].Count; j++)
                {
                    Console.Write(results[i][j] + "   ");
                }

                Console.Write("\n");
            }
        }



        /// <summary>
        /// 判断浮点数相等,单精度浮点数要忽略0.0001个单位
        /// </summary>
        /// <param name="p_fA"></param>
        /// <param name="p_fB"></param>
        /// <returns></returns>
        public static bool floatEquals(float p_fA, float p_fB)
        {
            // Uses an absolute tolerance: 1.00005 equals 1.0 but 1.0002 does not, whatever the
            // size of the values.
            if (Math.Abs(p_fA - p_fB) < 0.0001f)
            {
                return true;
            }
            return false;
        } // floatEquals
    }

}
