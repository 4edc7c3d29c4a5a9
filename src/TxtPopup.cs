/*
 * Hides its object 1.5 seconds after each enable. Every activation starts a new wait in OnEnable.
 * Deactivating the object earlier ends that wait, since Unity stops coroutines on inactive
 * objects.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Popups;


using DG.Tweening;


using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using ChartAndGraph;
using EasyMobile;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.SceneManagement;
using Spine;
using UnityEngine.Sprites;

public class TxtPopup : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(Hint());
    }

    IEnumerator Hint()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
}
