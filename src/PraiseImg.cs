/*
 * Shows a praise image that depends on a count, then hides it after two seconds. Start hides the
 * object. OnShow activates one of four child objects for the count and shows the object, then the
 * Hint coroutine hides it and all four children.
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

public class PraiseImg : MonoBehaviour
{
	public GameObject e1;
	public GameObject e2;
	public GameObject e3;
	public GameObject e4;

	// Start is called before the first frame update
	void Start()
	{
		gameObject.SetActive(false);
	}

	IEnumerator Hint()
	{
		yield return new WaitForSeconds(2f);
		gameObject.SetActive(false);
		e1.SetActive(false);
		e2.SetActive(false);
		e3.SetActive(false);
		e4.SetActive(false);
	}

	public void OnShow(int num)
	{
		// 5 activates e1, 6 e2, 7 e3, and 8 or more e4; below 5, only the parent object shows.
		if (num == 5)
			e1.SetActive(true);
		if (num == 6)
			e2.SetActive(true);
		if (num == 7)
			e3.SetActive(true);
		if (num >= 8)
			e4.SetActive(true);
		gameObject.SetActive(true);
		// Each call starts its own two-second timer, so calls in quick succession hide the object
		// when the first timer ends.
		StartCoroutine(Hint());
	}
}
