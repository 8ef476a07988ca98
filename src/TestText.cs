/*
 * Shows Text on a TextMesh after swapping the characters listed in Replace and passing the result
 * through PersianCharacterPatcher. SetText needs Start to have found the TextMesh first.
 */
using UnityEngine;
using System;
using UnityPersianPatcher;

[Serializable]
public class Replacements
{
	public string f;
	public string e;
	public Replacements ()
	{
		f = string.Empty;
		e = string.Empty;
	}
}

[Serializable]
public class TestText : MonoBehaviour
{
	public string Text;
	public Replacements[] Replace;
	public int MaxLen;
	private TextMesh mText;
	
	public TestText ()
	{
		Text = string.Empty;
	}
	
	public virtual void Start ()
	{
		mText = (TextMesh)GetComponent(typeof(TextMesh));
		mText.text = PersianCharacterPatcher.Patch(ReplaceAll(Text));
	}
	
	public virtual void SetText (string t)
	{
		// A MaxLen of zero or less means no limit; a longer string is dropped and the old text
		// stays.
		if ((MaxLen > 0) && (t.Length > MaxLen))
		{
			return;
		}
		Text = t;
		mText.text = PersianCharacterPatcher.Patch(ReplaceAll(Text));
	}
	
	public virtual string ReplaceAll (string t)
	{
		foreach (Replacements R in Replace)
		{
			// Each f and e must hold exactly one character for char.Parse. Entries apply in order,
			// so a→b followed by b→c turns a into c.
			t = t.Replace(char.Parse(R.f), char.Parse(R.e));
		}
		return t;
	}
}
