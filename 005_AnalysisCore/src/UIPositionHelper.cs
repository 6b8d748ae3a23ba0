/*
 * Measures the canvas in world units and converts lengths between canvas and world space. Start
 * places four zero-size markers on the corners of this object's rect. GetWidth and GetHeight move
 * one marker between corners to read the world distance, and ui_to_world_rate divides that width
 * by the canvas width. Results are cached, with zero meaning not yet measured, so the first read
 * must come after Start.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using SelbeRix.Utils;

public class UIPositionHelper : MonoSingleton<UIPositionHelper>
{
	static float _ui_to_world_rate = 0;
	public static float ui_to_world_rate
	{
		get {
			if (_ui_to_world_rate == 0) {
				// Example: a world width of 10 over a canvas width of 1080 gives about 0.00926, so
				// 100 canvas units become about 0.93 world units.
				_ui_to_world_rate = MonoSingleton<UIPositionHelper>.Instance.ui_real_width / MonoSingleton<UIPositionHelper>.Instance.ui_canvas.GetComponent<RectTransform>().rect.width;
			}
			return _ui_to_world_rate;
		}
	}

	public static float World2UICanvas(float world)
	{
		return world / ui_to_world_rate;
	}

	public static float UICanvas2World(float ui)
	{
		return ui * ui_to_world_rate;
	}

	public bool gui_test;
	public Canvas ui_canvas;
	RectTransform left_down;
	RectTransform right_down;
	RectTransform left_up;
	RectTransform right_up ;

	float _ui_real_width;
	float _ui_real_height;
	float ui_real_width
	{
		get {
			if (_ui_real_width == 0) {
				GetWidth ();
			}
			return _ui_real_width;
		}
	}
	float ui_real_height
	{
		get {
			if (_ui_real_height == 0) {
				GetHeight ();
			}
			return _ui_real_height;
		}
	}

	void GetWidth()
	{
		// left_up is borrowed as a probe: placed on right_down and then on left_down, the
		// difference in x is the world width, and SetAnchor afterwards puts it back on its
		// top-left corner.
		left_up.anchorMin = new Vector2(0.5f,0.5f);
		left_up.anchorMax = new Vector2(0.5f,0.5f);
		left_up.position = right_down.position;
		var x = left_up.position.x;
		left_up.position = left_down.position;
		_ui_real_width = x - left_up.position.x;
		SetAnchor (left_up,true,false);
	}

	void GetHeight()
	{
		left_up.anchorMin = new Vector2(0.5f,0.5f);
		left_up.anchorMax = new Vector2(0.5f,0.5f);
		// Height is the y of right_up minus that of right_down, both on the right edge.
		left_up.position = right_up.position;
		var y = left_up.position.y;
		left_up.position = right_down.position;
		_ui_real_height = y - left_up.position.y;
		SetAnchor (left_up,true,false);
	}

	void OnGUI()
	{
		if (gui_test) {
			if (GUILayout.Button ("show ui width", new GUILayoutOption[]{ })) {
				Debug.Log (ui_real_width);
			}
			if (GUILayout.Button ("show ui height", new GUILayoutOption[]{ })) {
				Debug.Log (ui_real_height);
			}
			if (GUILayout.Button ("show rate", new GUILayoutOption[]{ })) {
				Debug.Log (ui_to_world_rate);
			}
			if (GUILayout.Button ("show rate test", new GUILayoutOption[]{ })) {
				Debug.Log (ui_canvas.GetComponent<CanvasScaler>().scaleFactor);
				Debug.Log (ui_canvas.GetComponent<CanvasScaler>().matchWidthOrHeight);
			}

		}
	}

	void Start()
	{
		AddEmpty (ref left_down,"left_down");
		AddEmpty (ref right_down,"right_down");
		AddEmpty (ref left_up,"left_up");
		AddEmpty (ref right_up,"right_up");
		SetAnchor (left_down,true,true);
		SetAnchor (right_down,false,true);
		SetAnchor (left_up,true,false);
		SetAnchor (right_up,false,false);
	}

	void AddEmpty( ref RectTransform record ,string name )
	{
		GameObject markerObject = new GameObject (name);
		markerObject.transform.SetParent (transform);
		// A plain new GameObject has a Transform but no RectTransform, so one is added here.
		record = markerObject.GetComponent<RectTransform> ();
		if (record == null) {
			record = markerObject.AddComponent<RectTransform> ();
		}
	}

	void SetAnchor (RectTransform tran,bool left ,bool down)
	{
		tran.localScale = Vector3.one;
		tran.sizeDelta = Vector2.zero;
		tran.anchorMin = new Vector2(left ? 0 : 1 ,down ? 0 : 1);
		tran.anchorMax = new Vector2(left ? 0 : 1 ,down ? 0 : 1);
		tran.anchoredPosition = Vector2.zero;
	} 
}
