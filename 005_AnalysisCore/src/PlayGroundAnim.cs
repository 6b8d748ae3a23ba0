using UnityEngine;

/// <summary>
/// Empty placeholder for play screen animations.
/// </summary>
public class PlayGroundAnim : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
