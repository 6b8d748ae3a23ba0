/*
 * Shared contract for background builders: generate from a cell map, or clear.
 */
using UnityEngine;

public abstract class CellBgControllerBase : MonoBehaviour
{
    public abstract void GenerateByMapArr(int[,] mapArr);

    public abstract void Clear();
}
