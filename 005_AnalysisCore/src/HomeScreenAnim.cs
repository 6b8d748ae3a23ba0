using UnityEngine;

/// <summary>
/// Holds empty hooks for home screen animations, which do nothing yet.
/// </summary>
public class HomeScreenAnim : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAnimalByName(string p_strName)
    {

    }

    void PlayAnimalOnExit()
    {

    }

    void PlayAnimalOnEnter()
    {
    }


}
