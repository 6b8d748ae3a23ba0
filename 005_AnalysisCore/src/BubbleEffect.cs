/*
 * Picks child objects one at a time in random order. Init hides each child with a CanvasGroup at
 * alpha 0 and queues it, and Effect passes a random queued child to LoopRandomMove every dur /
 * count seconds until the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BubbleEffect : MonoBehaviour 
{
    private int count;
    private List<GameObject> bubbles;
	// Use this for initialization
	public void Init () 
    {
        bubbles = new List<GameObject>();
        count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            bubbles.Add(go);
            var cg = go.AddComponent<CanvasGroup>();
            cg.alpha = 0;
        }
	}

    public void DoEffect(float dur = 0.3f, float perTime = 0.2f) 
    {
        if(gameObject.activeSelf)
            StartCoroutine(Effect(dur, perTime));
    }

    public IEnumerator Effect(float dur, float perTime) 
    {
        // With dur 0.3 and 3 children, a child is taken every 0.1 s.
        float interval = dur / count;
        // The queue is emptied as it runs, so DoEffect does nothing again until Init refills it;
        // with no children the loop ends at once.
        while (bubbles.Count > 0)
        {
            var go = bubbles[Random.Range(0, bubbles.Count)];
            LoopRandomMove(go);
            bubbles.Remove(go);
            yield return new WaitForSeconds(interval);
        }
    }

    void LoopRandomMove(GameObject go)
    {
    }

    public void CloseEffect()
    {
        count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
        }
    }
}
