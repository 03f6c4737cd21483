/*
 * Removes a dead minion in a way chosen by death style: Standart fades it out over one second,
 * Fall over four seconds, and Squish flattens it under a spawned effect, waits until five seconds
 * after death, then fades it over one second.
 */
using UnityEngine;
using System.Collections;

public class MinionDeath : MonoBehaviour 
{
	public enum MinionMortalities{Standart, Fall, Squish};

	public GameObject squishEffect;


	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void Die(MinionMortalities deathStyle = MinionMortalities.Standart)//standart is default
	{
		switch (deathStyle) 
		{
		case MinionMortalities.Standart:
			StartCoroutine(RemoveMinion());
			break;
		case MinionMortalities.Fall:
			StartCoroutine(RemoveMinion(4));
			break;
		case MinionMortalities.Squish:
			StartCoroutine(SquishJuice());
			break;
		}

	}


	IEnumerator SquishJuice()
	{
		float startTime = Time.time;
		float deathTimer = startTime + 5;
		float squishTime = startTime + 1;
		Vector3 targetScale = new Vector3(1.5f, 0.06f, 1.5f);
		GameObject effect = (GameObject)Instantiate(squishEffect, transform.position, Quaternion.identity);

		while(Time.time < squishTime)
		{
			// Lerping from the current scale by a fraction that grows with time makes it flatten
			// faster than linear, nearly reaching targetScale by the one-second mark.
			transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Mathf.InverseLerp(startTime, squishTime, Time.time));
			yield return null;
		}

		while(Time.time < deathTimer)
		{
			yield return null;
		}

		Destroy(effect);
		StartCoroutine(RemoveMinion());
	}


	IEnumerator RemoveMinion(float duration = 1)
	{
		if(duration == 0)
		{
			Destroy(gameObject);
		}

		float alpha = 1;
		float progress = 0;
		Renderer rend = GetComponent<Renderer>();

		// These settings switch the renderer's material to alpha blending with depth writes off
		// and the transparent render queue, so changing the _Color alpha fades it.
		rend.material.SetFloat("_Mode", 2);
		rend.material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
		rend.material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
		rend.material.SetInt("_ZWrite", 0);
		rend.material.DisableKeyword("_ALPHATEST_ON");
		rend.material.EnableKeyword("_ALPHABLEND_ON");
		rend.material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
		rend.material.renderQueue = 3000;

		while(alpha > 0)
		{
			progress += Time.deltaTime;
			// Alpha falls linearly with elapsed time; with a duration of 4, it is 0.75 after one
			// second.
			alpha = 1 - Mathf.InverseLerp(0, duration, progress);
			rend.material.SetColor("_Color", 
				new Color(rend.material.color.r, rend.material.color.g, rend.material.color.b, alpha));
			yield return null;
		}

		Destroy(gameObject);
	}
}
