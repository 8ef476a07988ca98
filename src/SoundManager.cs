/*
 * Plays randomly picked voice clips as one-shots on this object's AudioSource, one method per clip
 * group, reached through the static p. One second after start it plays a greeting unless
 * StaticsVars.autoGameStart is set. Most methods return early when GameManager.p.Sound is off. The
 * exit pair still pick a clip and return a value.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityPersianPatcher;

[Serializable]
public class SoundManager : MonoBehaviour
{
	public virtual void Awake()
	{
		// Set in Awake so other scripts can already reach p from their own Start.
		p = this;
	}

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(1);
		if (!StaticsVars.autoGameStart)
		{
			PlaySalam();
		}
	}

	public virtual void PlaySalam()
	{
		if (!GameManager.p.Sound)
		{
			return;
		}
		// Integer Range excludes the upper bound, so n is always a valid index; an empty array
		// gives 0 and the indexing throws.
		int n = UnityEngine.Random.Range(0, salam.Length);
		audio.PlayOneShot(salam[n], 1);
	}

	public virtual void PlayStartPlaying()
	{
		if (!GameManager.p.Sound)
		{
			return;
		}
		int n = UnityEngine.Random.Range(0, StartPlaying.Length);
		audio.PlayOneShot(StartPlaying[n], 1);
	}

	public virtual void PlayAkh()
	{
		if (!GameManager.p.Sound)
		{
			return;
		}
		int n = UnityEngine.Random.Range(0, akh.Length);
		audio.PlayOneShot(akh[n]);
	}

	public virtual void PlayYoohoo()
	{
		if (!GameManager.p.Sound)
		{
			return;
		}
		int n = UnityEngine.Random.Range(0, yoohoo.Length);
		audio.PlayOneShot(yoohoo[n]);
	}

	public virtual void PlayFly()
	{
		if (!GameManager.p.Sound)
		{
			return;
		}
		int n = UnityEngine.Random.Range(0, fly.Length);
		audio.PlayOneShot(fly[n]);
	}

	public virtual void PlayKaleske()
	{
		if (!GameManager.p.Sound)
		{
			return;
		}
		int n = UnityEngine.Random.Range(0, kalseke.Length);
		audio.PlayOneShot(kalseke[n]);
	}

	public virtual void PlayDie()
	{
		if (!GameManager.p.Sound)
		{
			return;
		}
		int n = UnityEngine.Random.Range(0, die.Length);
		audio.PlayOneShot(die[n]);
	}

	public virtual void PlayPick()
	{
		if (!GameManager.p.Sound)
		{
			return;
		}
		int n = UnityEngine.Random.Range(0, Pick.Length);
		audio.PlayOneShot(Pick[n]);
	}

	public virtual int PlayBeforeExit()
	{
		int n = UnityEngine.Random.Range(0, BeforeExit.Length);
		if (GameManager.p.Sound)
		{
			audio.PlayOneShot(BeforeExit[n]);
		}
		// The chosen index is returned whether or not sound is on.
		return n;
	}

	public virtual float PlayExit()
	{
		int n = UnityEngine.Random.Range(0, Exit.Length);
		if (GameManager.p.Sound)
		{
			audio.PlayOneShot(Exit[n]);
			// The clip length in seconds, or 0 when muted, tells a caller how long to wait.
			return Exit[n].length;
		}
		return 0;
	}

	[NonSerialized]
    
	public static SoundManager p;
    
	public AudioClip[] salam;
    
	public AudioClip[] StartPlaying;
    
	public AudioClip[] akh;
    
	public AudioClip[] yoohoo;
    
	public AudioClip[] fly;
    
	public AudioClip[] kalseke;
    
	public AudioClip[] die;
    
	public AudioClip[] Pick;
    
	public AudioClip[] BeforeExit;
    
	public AudioClip[] Exit;
    
	public AudioClip[] others;
}
