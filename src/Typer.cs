using System;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Types a guide's dialogue out letter by letter; finish tells when the whole text shows. It counts
/// unscaled time, so it types on while a guide holds the game still. With autoContinue (the third
/// argument of SetComponent) and GameManager.continueTalking set, it presses the page's continue
/// button by itself a moment after the text is out.
/// </summary>
public class Typer : MonoBehaviour
{
	public bool finish = true;
	/// <summary>Seconds per letter.</summary>
	public float interval = 0.05f;
	/// <summary>Seconds before the automatic continue.</summary>
	public float continueDelay = 1.5f;

	GTextField textField;
	GComponent continueBtn;
	bool autoContinue;
	string fullText = "";
	float startTime;
	Action onDone;

	public void SetComponent(GTextField text, GComponent continueBtn, bool autoContinue)
	{
		textField = text;
		this.continueBtn = continueBtn;
		this.autoContinue = autoContinue;
	}

	/// <summary>Clears the field and types fullText into it; onDone runs when it is all out.</summary>
	public void StartType(string fullText, Action onDone)
	{
		// Asked again while still typing the same page, the field holds only a part: keep the whole.
		if (!finish && fullText.Length < this.fullText.Length && this.fullText.StartsWith(fullText))
			fullText = this.fullText;
		this.fullText = fullText ?? "";
		this.onDone = onDone;
		startTime = Time.realtimeSinceStartup;
		finish = false;
		textField.text = "";
	}

	void Update()
	{
		if (textField == null || textField.isDisposed)
			return;
		float passed = Time.realtimeSinceStartup - startTime;
		if (!finish)
		{
			int count = Math.Min(fullText.Length, (int)(passed / interval));
			textField.text = fullText.Substring(0, count);
			if (count < fullText.Length)
				return;
			finish = true;
			if (onDone != null)
				onDone();
		}
		else if (autoContinue && GameManager.GetInstance().continueTalking && continueBtn != null && !continueBtn.isDisposed
			&& continueBtn.visible && passed >= fullText.Length * interval + continueDelay)
		{
			autoContinue = false;
			continueBtn.onClick.Call();
		}
	}
}
