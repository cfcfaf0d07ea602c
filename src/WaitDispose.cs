/*
 * Disposes a FairyGUI object after a delay in seconds by running a coroutine on this component;
 * Unity stops that coroutine if the component's GameObject is disabled or destroyed first.
 */
using DG.Tweening;
using FairyGUI;
using VelleVo;
using System.Collections;
using System.Collections.Generic;
using U3DPlaygroundUnity;
using UnityEngine;

public class WaitDispose : MonoBehaviour {
    public void StartDispose(GObject obj, float t) {

        StartCoroutine(waitDispose(obj, t));
    }
    IEnumerator waitDispose(GObject obj, float time) {
        yield return new WaitForSeconds(time);
        obj.Dispose();
    }
}
