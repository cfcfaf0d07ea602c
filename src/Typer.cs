using System;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Types a guide's dialogue out letter by letter; finish tells when the whole text shows.
/// </summary>
public class Typer : MonoBehaviour
{
	public bool finish;

	public void SetComponent(GTextField text, GComponent continueBtn, bool b)
	{
		throw new NotImplementedException("issue 10");
	}

	public void StartType(string fullText, Action onDone)
	{
		throw new NotImplementedException("issue 10");
	}
}
