/*
 * Flies a UI image to one of two shared target points and, on arrival, hides it and plays a
 * particle effect. Awake caches the Image and RectTransform, OnEnable makes the image visible
 * again so the object can fly once more, and StartAnimation picks endPos or pigPos and runs the
 * tween.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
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
using EasyExcelGenerated;

using Object = UnityEngine.Object;
public class FlyRed : MonoBehaviour
{

	/// <summary>
	/// Static, so one value is shared by every instance; if it is never assigned, the move goes to
	/// Vector3.zero.
	/// </summary>
	public static Vector3 endPos;
	public static Vector3 pigPos;
	public ParticleSystem effet;
	Image image;
	RectTransform rectP;
	private void Awake()
	{
		image = GetComponent<Image>();
		rectP = GetComponent<RectTransform>();
 
	}



	private void OnEnable()
	{
		image.enabled = true;
	}

	public void StartAnimation(bool ispig = false)
	{
		Vector3 target = endPos;
		if (ispig)
		{
			target = pigPos;
		}
		// The move takes one second, snaps positions to whole numbers and uses InBack, which pulls
		// back slightly before moving in.
		rectP.DOLocalMove(target, 1, true).SetEase(Ease.InBack).OnComplete(() =>
		{
			effet.Play();
			image.enabled = false;
		});
	}
}
