using UnityEngine;

/// <summary>
/// 根据设置更改渲染器的渲染层和层级顺序
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Renderer))]
public class RendererSorting : MonoBehaviour
{
    /// <summary>
    /// 渲染器
    /// </summary>
    public Renderer Renderer;

    /// <summary>
    /// 渲染层
    /// </summary>
    public string SortingLayer;

    /// <summary>
    /// 渲染层级
    /// </summary>
    public int SortingOrderInLayer;
    /// <summary>
    /// 默认层级
    /// </summary>
    private int DefaultSortingOrder;

    // Use this for initialization
    void Start()
    {
        if (Renderer == null)
        {
            Init();
        }
        // Captured before SortingOrderInLayer is applied, so SetLayerToDefault restores the order
        // the renderer had at start.
        DefaultSortingOrder = Renderer.sortingOrder;
        //将渲染器的层次顺序进行更新
        UpdateSortingLayer();
    }

    /// <summary>
    /// 初始化Init
    /// </summary>
    void Init()
    {
        Renderer = GetComponent<Renderer>();
        DefaultSortingOrder = Renderer.sortingOrder;
    }


    /// <summary>
    /// 设置渲染器的层次顺序和层名字
    /// </summary>
    /// <param name="sortOrder">层级</param>
    /// <param name="layerName">层名词</param>
    public void SetLayer(int sortOrder, string layerName)
    {
        SortingOrderInLayer = sortOrder;
        SortingLayer = layerName;
        UpdateSortingLayer();
    }

    /// <summary>
    /// 设置渲染器的层次顺序
    /// </summary>
    /// <param name="sortOrder"></param>
    public void SetLayer(int sortOrder)
    {
        // Changes only the order and keeps the current SortingLayer.
        SortingOrderInLayer = sortOrder;
        UpdateSortingLayer();
    }

    /// <summary>
    /// 设置为默认层次
    /// </summary>
    public void SetLayerToDefault()
    {
        SortingOrderInLayer = DefaultSortingOrder;
        UpdateSortingLayer();
    }

    /// <summary>
    /// 更新渲染器的层次顺序和名字
    /// </summary>
    void UpdateSortingLayer()
    {
        if (Renderer == null)
        {
            Init();
        }
        // Both values are reapplied every time, so the inspector fields always overwrite the
        // renderer.
        Renderer.sortingLayerName = SortingLayer;
        Renderer.sortingOrder = SortingOrderInLayer;
    }

    void Update()
    {
    }
}
