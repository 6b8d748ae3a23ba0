/*
 * A MonoBehaviour whose Start and Update are empty.
 */
using UnityEngine;

public class DataView2View : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
