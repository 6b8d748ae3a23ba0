using UnityEngine;
/// <summary>
/// Empty placeholder for level-select animations.
/// </summary>
public class LevelSelectScreenAnim : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
