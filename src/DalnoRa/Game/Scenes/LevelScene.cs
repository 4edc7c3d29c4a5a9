/*
 * Places the player avatar on the level map. Start finds the button for the saved next level,
 * scrolls the map toward it and sets the avatar 0.75 units above it. When PuzzleMatchManager
 * reports an unlocked next level, the avatar starts at the last selected level's button and moves
 * to the new one. Vertical scrolling stays off until the avatar is in place.
 */
using DalnoRa.Core;
using DalnoRa.Game.Common;
using DalnoRa.Game.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace DalnoRa.Game.Scenes
{
    /// <summary>
    /// The level selection scene.
    /// </summary>
    public class LevelScene : BaseScene
    {
        [SerializeField] private ScrollRect scrollRect;
        [SerializeField] private GameObject scrollView;
        [SerializeField] private GameObject avatarPrefab;

        private void Awake()
        {

        }

        private void Start()
        {
            scrollRect.vertical = false;
            var avatar = Instantiate(avatarPrefab, scrollView.transform, false);
            int nextLevel = PlayerPrefs.GetInt("next_level");
            // A missing pref reads as 0, which is treated as level 1.
            if (nextLevel == 0)
                nextLevel = 1;
            LevelButton curLevel = null;
            var levelButtons = scrollView.GetComponentsInChildren<LevelButton>();
            foreach (var levelButton in levelButtons)
            {
                if(levelButton.numLevel == nextLevel)
                {
                    curLevel = levelButton;
                    break;
                }
            }
            // A level beyond every button falls back to the last button found.
            if (curLevel == null)
                curLevel = levelButtons[levelButtons.Length - 1];
            var anchoredPosition = scrollView.GetComponent<RectTransform>().anchoredPosition;
            // The new content y is the vertical gap between the content and the target button,
            // both measured in the ScrollRect's local space.
            anchoredPosition.y = scrollRect.transform.InverseTransformPoint(scrollView.GetComponent<RectTransform>().position).y -
                                 scrollRect.transform.InverseTransformPoint(curLevel.transform.position).y;
            // Applied only if it lowers the content's y; otherwise the current scroll position
            // stays.
            if (anchoredPosition.y < scrollView.GetComponent<RectTransform>().anchoredPosition.y)
            {
                scrollView.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
            }
            
            // The target spot is 0.75 world units above the current button.
            var position = curLevel.transform.position + new Vector3(0, 0.75f, 0);
            LevelButton lastSelectedLevelButton = null;
            if (PuzzleMatchManager.instance.unlockedNextLevel)
            {
                foreach (var levelButton in scrollView.GetComponentsInChildren<LevelButton>())
                {
                    if (levelButton.numLevel == PuzzleMatchManager.instance.lastSelectedLevel)
                    {
                        lastSelectedLevelButton = levelButton;
                        break;
                    }
                }
            }
            if(lastSelectedLevelButton!=null)
            {
                avatar.transform.position = lastSelectedLevelButton.transform.position + new Vector3(0, 0.75f, 0);
                // The sequence waits 0.5 s, moves the avatar for 0.8 s, then starts floating and
                // re-enables vertical scrolling, in that order.
                var sequence = LeanTween.sequence(true);
                sequence.append(0.5f);
                sequence.append(LeanTween.move(avatar, position, 0.8f));
                sequence.append(()=>avatar.GetComponent<LevelAvatar>().StartFloatingAnimation());
                sequence.append(()=>scrollRect.vertical=true);
            }
            else
            {
                avatar.transform.position = position;
                avatar.GetComponent<LevelAvatar>().StartFloatingAnimation();
                scrollRect.vertical=true;
            }
        }
    }
}
