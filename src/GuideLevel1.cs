/*
 * Holds an ordered list of step actions for the first level's guide. BaseGuide carries the list
 * together with the scene and guide panel, which the GuideLevel1 constructor stores. The
 * constructor leaves guides null, so Init must run before the list is read.
 */
using System.Collections.Generic;
using DalnoRa.Core;
using DalnoRa.Game;
using DalnoRa.Game.Common;
using DalnoRa.Game.Scenes;
using DG.Tweening;
using DalnoRa.Game.Popups;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BaseGuide
{
    public List<System.Action> guides;
    public GameScene scene;
    public UIGuidePanel panel;
}

/// <summary>
/// 引导第一关
/// </summary>
public class GuideLevel1 : BaseGuide
{
    public GuideLevel1(GameScene s, UIGuidePanel p)
    {
        scene = s;
        panel = p;
    }

    //初始
    public void Init()
    {
        guides = new List<System.Action>();
        guides.Add(Step1);
        guides.Add(Step2);
        guides.Add(Step3);
    }


    void Step1()
    {
    }

    void Step2()
    {
    }

    void Step3()
    {
    }
}
