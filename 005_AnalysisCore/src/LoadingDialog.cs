/*
 * Spins the loading image by rotateSpeed degrees every frame.
 */
#region

using SelbeRix.UI;
using UnityEngine;

#endregion

public class LoadingDialog : BaseView
{
	public RectTransform loadingImg;
	public Vector3 rotateSpeed;

	private void Update()
	{
		this.loadingImg.eulerAngles += this.rotateSpeed;
	}
}
