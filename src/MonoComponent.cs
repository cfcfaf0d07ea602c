using System;
using UnityEngine;

/// <summary>
/// Update and coroutine host for panels, which are not components themselves.
/// </summary>
public class MonoComponent : MonoBehaviour
{
	public Action OnUpdate;
	public Action OnFixedUpdate;

	void Update()
	{
		if (OnUpdate != null) OnUpdate();
	}

	void FixedUpdate()
	{
		if (OnFixedUpdate != null) OnFixedUpdate();
	}
}
