using System;
using Spine;
using Spine.Unity;
using Spine.Unity.Examples;
using System.ComponentModel;
using UnityEngine.Events;
using UnityEngine.Serialization;
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.Helpers;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;
using GameObject = UnityEngine.GameObject;
using Image = UnityEngine.UI.Image;
using Random = UnityEngine.Random;
using Text = UnityEngine.UI.Text;


namespace DalnoRa.Game.UI
{
    /**
    * A UI component that shows the goals in the gameplay scene.
    */
    public class GoalUi : MonoBehaviour
    {
        [SerializeField]
        public HorizontalLayoutGroup group;

        /**
         * Updates the UI elements for the various goals.
         */
        public void UpdateGoals(GameState state)
        {
            // Only active GoalUiElement children are found, since GetComponentsInChildren skips
            // inactive ones by default; each one reads the state itself.
            var goals = group.GetComponentsInChildren<GoalUiElement>();
            foreach (var goal in goals)
            {
                goal.UpdateGoal(state);
            }
        }
    }
}
