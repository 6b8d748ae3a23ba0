/*
 * One pooled UI star particle with two launch modes. StartMove fires it in a random direction
 * after an optional delay, can ease its speed to zero and shrink it, and fades it out over the
 * second half of its life. StartEmit spawns it around a point, grows it and fades it in, then
 * shrinks it and fades it out. While moving, Update applies downward acceleration and spin each
 * frame until life_time has passed; then Stop hides it and hands it back through OnLifeEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
public class StarPartical : MonoRecyclableObject
{	
	bool moving = false;
	float acc_speed = 0;
	float move_start_time = 0;
	float life_time = 0;
	static Vector3 half = new Vector3 (0.5f, 0.5f, 1f);

	Vector2 velocity;
	float velocity_factor;
	int rotate_speed;

	RectTransform _tran;
	RectTransform tran
	{
		get
		{
			if(_tran == null)
			{
				_tran = GetComponent<RectTransform> ();
				if (_tran == null) {
					_tran = gameObject.AddComponent<RectTransform> ();
				}
			}
			return _tran;
		}
	}

	Graphic _startGraphics;
	Graphic StartGraphics
	{
		get
		{
			if(_startGraphics == null)
			{
				_startGraphics = GetComponent<Image> ();
			}
			return _startGraphics;
		}
	}

	Image _image;
	public Image image
	{
		get
		{
			if(_image == null)
			{
				_image = GetComponent<Image> ();
			}
			return _image;
		}
	}

	void Update()
	{
		if (moving) {
			ParticalUpdate ();
		}
	}

	public void StartMove(Vector3 position,float init_speed,int rotate_speed,float acc_speed,float life_time, int size,float delay , float slow_down_time = 0f,bool scale_half = false, Color color = new Color())
	{
		OnLifeStart ();
		tran.position = position;
		tran.eulerAngles = new Vector3 (0f,0f,UnityEngine.Random.Range(0,360));
		tran.localScale = Vector3.one;
		tran.sizeDelta = new Vector2 (size,size);
		image.color = new Color(color.r,color.g,color.b,UnityEngine.Random.Range(0.65f,1f));

		this.rotate_speed = rotate_speed;
		this.acc_speed = acc_speed;
		this.life_time = life_time;
		// The direction is uniform on the unit circle and the magnitude is exactly init_speed.
		velocity = UnityEngine.Random.insideUnitCircle.normalized*init_speed;
		velocity_factor = 1f;

		GameUtils.WaitForSecondsDo (delay, () => {
			if(slow_down_time != 0f)
			{
				DOTween.To(()=>velocity_factor,x=> velocity_factor = x,0f,slow_down_time);
			}
			// Life is timed from here, after the delay, so a star launched with delay 0.05 and
			// life 0.6 stops 0.65 s after StartMove.
			move_start_time = Time.time;
			gameObject.SetActive (true);
			moving = true;
			if(scale_half)
			{
				tran.DOScale(half,life_time);
			}
			GameUtils.WaitForSecondsDo(life_time/2f,()=>
				{	
					StartGraphics.DOColor(new Color(color.r,color.g,color.b,0f),life_time/2f);
				});
		});
	}
	public void StartEmit(Vector3 position,float area_range,float init_speed,int rotate_speed,float acc_speed,float life_time, int size ,Color color = new Color())
	{
		OnLifeStart ();
		Vector2 rand_pos = UnityEngine.Random.insideUnitCircle;
		tran.position = position + new Vector3(rand_pos.x,rand_pos.y)*area_range;
		// Speed grows with distance from the centre: a star placed at half of area_range starts at
		// half of init_speed.
		velocity = rand_pos*init_speed;
		tran.eulerAngles = new Vector3 (0f,0f,UnityEngine.Random.Range(0,360));
		tran.sizeDelta = new Vector2 (size,size);
		this.rotate_speed = rotate_speed;
		this.acc_speed = acc_speed;
		this.life_time = life_time;
		image.color = new Color(color.r,color.g,color.b,0f);
		tran.localScale = Vector3.zero;
		move_start_time = Time.time;
		gameObject.SetActive (true);
		moving = true;
		StartGraphics.DOColor (new Color (color.r, color.g, color.b, 1f), life_time/4f);
		tran.DOScale (Vector3.one, life_time/4f);
		// With life_time 1.2 this fades in over 0.3 s, begins fading out at 0.8 s and finishes at
		// 1.2 s, when ParticalUpdate stops it.
		GameUtils.WaitForSecondsDo(life_time/3f*2f,()=>
			{
				StartGraphics.DOColor(new Color(color.r,color.g,color.b,0f),life_time/3f);
				tran.DOScale(half, life_time/3f);
			});
	}

	void ParticalUpdate()
	{
		if (Time.time - move_start_time >= life_time) {
			Stop ();
		} else {
			// acc_speed lowers the vertical velocity in anchored units, pulling the star down;
			// velocity_factor scales only the displacement, so the velocity itself keeps building
			// while the star is slowed.
			velocity.y -= acc_speed * Time.deltaTime;
			_tran.anchoredPosition += velocity * velocity_factor * Time.deltaTime;
			_tran.Rotate (Vector3.forward, rotate_speed * Time.deltaTime);
		}
	}

	public void Stop()
	{
		moving = false;
		gameObject.SetActive (false);
		OnLifeEnd ();
	}

	/// <summary>
	/// Paired with OnLifeEnd: it flags the star as exposed and unrecyclable for the length of its
	/// flight.
	/// </summary>
	public void OnLifeStart()
	{
		SetExposed ();
		SetUnrecyclable ();
	}

	public void OnLifeEnd()
	{
		SetUnexposed ();
		SetRecyclable ();
	}

	public override void IRecycledInit (object arg = null)
	{
		tran.SetParent (UIParticalSystem.Instance.transform);
		gameObject.SetActive (false);
		IRecycledReset ();
	}

	public override void IRecycledReset (object arg = null)
	{
	}

	public override void Dispose ()
	{
	}

	public Action<object> SetVelocityFactor()
	{
		return delegate(object a) {
			velocity_factor = (float)a;
		};
	}
}
