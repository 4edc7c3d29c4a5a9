/*
 * Draws a dimmed overlay with a hole around one UI target and lets clicks through only inside that
 * target. SetTargetRect stores the target, passes its UI-space centre to the material and animates
 * the hole size. IsRaycastLocationValid then blocks raycasts everywhere except inside the stored
 * rect, while a looping fade on flash frames the hole.
 */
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

/// <summary>
/// 引导的镂空
/// </summary>
public class GuideView :  MonoBehaviour,ICanvasRaycastFilter
{
	public Image im;
	public RectTransform rect;
	public Image flash;

	public void Awake()
	{
		im = GetComponent<Image>();
		// Fades flash's alpha to 0 and back every 0.5 s, without end.
		flash.DOColor(new Color(1, 1, 1, 0), 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	public void SetPos(Vector2 center)
	{ 
		im.material.SetVector("_Center", center);
		flash.transform.localPosition = new Vector2(center.x,center.y);
	}

	public void SetSize(Vector2 size)
	{
		// The hole starts at screen size and shrinks to half the target size; SetUpdate(true)
		// keeps the tween running while Time.timeScale is 0.
		im.material.SetVector("_RectangleSize", new Vector4(Screen.width, Screen.height, 0, 0));
		im.material.DOVector(new Vector4(size.x / 2, size.y / 2, 0, 0), "_RectangleSize", 0.5f).SetUpdate(true);
		// The frame is 34 units larger in each direction, so a 200x80 target gives a 234x114
		// frame.
		flash.rectTransform.sizeDelta = new Vector2((size.x + 34), (size.y + 34));

		 
	}

	public void SetTargetRect(RectTransform rect)
	{
		this.rect = rect;


		SetPos(PuzzleMatchManager.instance.WorldToUGUI(rect.transform.position));
		SetSize(rect.sizeDelta);
	}

	public void SetAllTransparency()
	{ 
		im.color = new Color(0f, 0f, 0f, 0f);
	}

	public void SetDefultTransparency()
	{
		im.color = new Color(0f, 0f, 0f, 0.47058824f);
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{ 
		// With no target, every point counts as a hit, so the overlay blocks all clicks.
		if (null == rect)
		{
			return true;
		}
		return !RectTransformUtility.RectangleContainsScreenPoint(rect, sp, eventCamera);
	}
}
