/*
 * Scrolls a line renderer's main texture sideways while the object is enabled. Start caches the
 * material and sets both widths to 2. OnEnable and OnDisable set the ismove flag that Update
 * checks before it shifts the offset.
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
public class Lasering : MonoBehaviour
{
    private Material material;
    private bool ismove;
    private Vector2 offset;



    // Start is called before the first frame update
    void Start()
    {
        material = GetComponent<LineRenderer>().material;
        material.GetTextureOffset("_MainTex");
        GetComponent<LineRenderer>().startWidth = 2;
        GetComponent<LineRenderer>().endWidth = 2;

    }


    private void OnEnable()
    {
        ismove = true;
    }


    private void OnDisable()
    {
        ismove = false;
    }


    // Update is called once per frame
    void Update()
    {



        if (ismove)
        {
            // Moves 0.03 texture units left per frame, so 60 frames move it 1.8. The total stays
            // in offset when the object is disabled and enabled again.
            offset += Vector2.right * (.03f) * (-1);
            material.SetTextureOffset("_MainTex", offset);
        }



    }
}
