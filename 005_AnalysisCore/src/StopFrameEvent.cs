/*
 * Animation event receiver: "inactive" hides targetGo unless the linked word item reports game
 * over, and "destroy" destroys targetGo.
 */
using UnityEngine;

public class StopFrameEvent : MonoBehaviour {

    public GameObject targetGo;
    public MiniGameWordItem item;

    public void OnAnimComplete(string param)
    {
        if (param.Equals("inactive"))
        {
            if (item != null && item.IsGameOver())
            {

            }
            else
            {
                targetGo.SetActive(false);
            }
        }else if (param.Equals("destroy"))
        {
            Destroy(targetGo);
        }
    }
}
