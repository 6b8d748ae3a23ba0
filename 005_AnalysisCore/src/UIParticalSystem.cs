/*
 * Singleton that owns the pool of StarPartical objects and launches them. Init fills the pool in
 * two batches, and GetFreeStar reuses a recyclable star or instantiates another, so the pool grows
 * on demand. Brust fires a one-off burst, with its settings given either as parameters or as a
 * Hashtable with defaults. StartEmit runs a coroutine that sends out single stars at a steady rate
 * until EndEmit. The OnGUI buttons, shown only when gui_test is set, trigger these by hand.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelbeRix.Utils;
using UnityEngine;

public class UIParticalSystem : MonoSingleton<UIParticalSystem> 
{
	public GameObject star_prefab;
	public Color[] star_colors;
	public float init_speed;
	public int rotate_speed;
	public float acc_speed;
	public float life_time;
	public float delay_range;

	public bool gui_test;
	public int single_point_count = 5;
	public float interval;
	public float area_range;

	float emit_next_time;

	Coroutine emit_coroutine;

	public MonoRecyclablePool<StarPartical> pool = new MonoRecyclablePool<StarPartical>();

	void OnGUI()
	{
		if (gui_test) {
			if (GUILayout.Button ("my position", new GUILayoutOption[]{ })) {
				Debug.Log (this.transform.position);
			}
			if (GUILayout.Button ("test brust", new GUILayoutOption[]{ })) {
				Brust (this.transform.position, single_point_count, 0f, init_speed, rotate_speed, acc_speed, life_time, 70, 90, delay_range);
			}
			if (GUILayout.Button ("test emit start", new GUILayoutOption[]{ })) {
				StartEmit (this.transform.position, area_range, interval);
			}
			if (GUILayout.Button ("test emit end", new GUILayoutOption[]{ })) {
				EndEmit ();
			}
		}
	}

	public void Init()
	{
		// After 40 frames one batch of 25 is added, and 40 frames later another, giving 50 pooled
		// stars without creating them all in one frame.
		GameUtils.WaitForFramesDo (40, ()=> {
			SetBelowDialogLayer();
			AddNewStar(25);
			GameUtils.WaitForFramesDo(40,()=>{
				AddNewStar(25);
			});
		});
	}

	public void SetTransform (Transform parent ,int index)
	{
		this.transform.SetParent(parent, true);
		this.transform.SetSiblingIndex(index);
	}

	public void SetBelowDialogLayer()
	{
	}

	public void Brust (Vector3 basic_position,int count,float min_init_speed,float max_init_speed,int rotate_speed,float acc_speed,float life_time,int size_min,int size_max,float delay_range,float slow_down_time = 0f,bool scale_half = false,Vector2 area = new Vector2())
	{
		for(int i = 0; i < count; ++ i)
		{
			Vector3 point = basic_position;
			// area is a half extent in canvas units, converted to world units; left at zero, every
			// star starts on basic_position.
			if(area != new Vector2())
				point += new Vector3(UnityEngine.Random.Range(-area.x,area.x),UnityEngine.Random.Range(-area.y,area.y),0f)*UIPositionHelper.ui_to_world_rate;
			// Integer Range excludes its maximum, so sizes 70 and 90 give 70 to 89 and a
			// rotate_speed of 30 gives -30 to 29; star_colors must not be empty.
			GetFreeStar().StartMove(point,UnityEngine.Random.Range(min_init_speed,max_init_speed),UnityEngine.Random.Range(-rotate_speed,rotate_speed),acc_speed,life_time,UnityEngine.Random.Range(size_min,size_max),UnityEngine.Random.Range(0f,delay_range),slow_down_time,scale_half,star_colors[UnityEngine.Random.Range(0,star_colors.Length)]);
		}
	}

	public void Brust(Hashtable args)
	{
		// Values are unboxed with exact types: count and rotatespeedrange must be boxed ints and
		// the speeds and times boxed floats; position has no default and must be present.
		int count = args ["count"] != null ? (int)args ["count"] : 1;
		Vector3 position = (Vector3)args ["position"];
		// area is read as a Vector3 and its z is cleared, so only x and y spread the stars.
		Vector3 area = args ["area"] != null ? (Vector3)args ["area"] : Vector3.zero;
		area.z = 0;
		float initspeed = args ["initspeed"] != null ? (float)args ["initspeed"] : 400f;
		int rotatespeedrange = args ["rotatespeedrange"] != null ? (int)args ["rotatespeedrange"] : 0;
		float accspeed = args ["accspeed"] != null ? (float)args ["accspeed"] : 0;
		float lifetime = args ["lifetime"] != null ? (float)args ["lifetime"] : 0.6f;
		float delayrange = args ["delayrange"] != null ? (float)args ["delayrange"] : 0.1f;
		float slowdowntime = args ["slowdowntime"] != null ? (float)args ["slowdowntime"] : 0;
		bool scalehalf = args ["scalehalf"] != null && (bool)args ["scalehalf"];

		for(int i = 0; i < count; ++ i)
		{
			Vector3 point = position;
			if(area != Vector3.zero)
				point += new Vector3(UnityEngine.Random.Range(-area.x,area.x),UnityEngine.Random.Range(-area.y,area.y),0f)*UIPositionHelper.ui_to_world_rate;
			GetFreeStar().StartMove(point,initspeed,UnityEngine.Random.Range(-rotatespeedrange,rotatespeedrange),accspeed,lifetime,UnityEngine.Random.Range(70,90),UnityEngine.Random.Range(0f,delayrange),slowdowntime,scalehalf,star_colors[UnityEngine.Random.Range(0,star_colors.Length)]);
		}

	}

	public void StartEmit(Vector3 position,float area_range,float interval)
	{
		// A running emission is stopped first, so only one is ever left for EndEmit to stop.
		EndEmit ();
		emit_next_time = Time.time;
		emit_coroutine = StartCoroutine (Emit (position,area_range));
	}

	public IEnumerator Emit(Vector3 position,float area_range)
	{
		while (true) {
			yield return null;
			// At most one star is emitted per frame: each firing moves emit_next_time on by the
			// interval field, so an interval shorter than a frame lets the schedule fall behind
			// rather than emit extra stars.
			if (Time.time > emit_next_time) {
				emit_next_time += interval;
				GetFreeStar ().StartEmit (position, area_range, 400, UnityEngine.Random.Range (-rotate_speed, rotate_speed), 50, 1.2f, UnityEngine.Random.Range(50,70),star_colors[UnityEngine.Random.Range(0,star_colors.Length)]);
			}
		}
	}

	public void EndEmit()
	{
		if (emit_coroutine != null) {
			StopCoroutine (emit_coroutine);
		}
	}

	public StarPartical GetFreeStar()
	{
		StarPartical star = pool.GetRecyclableObject ();
		if (star == null) {
			star = AddNewStar ();
		}
		return star;
	}

	public void AddNewStar(int count)
	{
		int num = 0;
		while(num++ < count)
		{
			// Stars made in advance are marked unexposed and recyclable so GetFreeStar can hand
			// them out.
			AddNewStar ().SetUnexposed ().SetRecyclable ();
		}
	}

	public StarPartical AddNewStar()
	{
		StarPartical star = GameObject.Instantiate (star_prefab).GetComponent<StarPartical> ();
		pool.AddWithIRecycledInit (star);
		return star;
	}
}
