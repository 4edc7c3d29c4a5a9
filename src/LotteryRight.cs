/*
 * Swaps an image between two sprites once per second. Start picks the first sprite from
 * defultRight: 1 gives right1, any other value right2. Update adds up frame time, and each time
 * the total reaches time it swaps sprites and resizes the image to the new sprite's native size.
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

public class LotteryRight : MonoBehaviour
{
	public Sprite right1;
	public Sprite right2;
	float time = 1;
	public int defultRight;
	float proTime = 0;
	Image image;
	// Start is called before the first frame update
	void Start()
	{
		image = GetComponent<Image>();
		
		if (defultRight == 1)
			image.sprite = right1;
		else
			image.sprite = right2;
	}

	// Update is called once per frame
	void Update()
	{
		proTime = proTime + Time.deltaTime;
		if (proTime >= time)
		{
			// Resets to 0 rather than subtracting time, so the overshoot of the last frame is
			// dropped.
			proTime = 0;
			// Any sprite other than right1, including one set elsewhere, is replaced by right1.
			image.sprite = image.sprite == right1 ? right2 : right1;
			image.SetNativeSize();
		}
	}
}
