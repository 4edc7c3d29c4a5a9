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

using Object = UnityEngine.Object;
/// <summary>
/// Flies an object to a target while shrinking it to nothing, then hides it and restores its start
/// state. Awake records the starting scale and world position and deactivates the object. Each
/// later enable starts two 1.5-second linear tweens, and the completion restores scale and position
/// so the next enable replays from the same spot.
/// </summary>
public class RedMove : MonoBehaviour
{
	public GameObject target;
	Vector3 defScale;
	Vector3 defPos;
	// Start is called before the first frame update
	void Awake()
	{
		defScale = transform.localScale;
		defPos = transform.position;
		gameObject.SetActive(false);
	}

	private void OnEnable()
	{
		transform.DOMove(target.transform.position,1.5f).SetEase(Ease.Linear);
		transform.DOScale(0, 1.5f).SetEase(Ease.Linear).OnComplete(()=>
		{
			gameObject.SetActive(false);
			transform.localScale = defScale;
			transform.position = defPos;
		});
	}
}
