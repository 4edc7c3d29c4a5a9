using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DalnoRa.Core
{
    /// <summary>
    /// Scene change behind a fade: the scene loads halfway through duration, and the helper object
    /// goes away at the end. The fade itself is not drawn.
    /// </summary>
    public class Transition : MonoBehaviour
    {
        private static Transition current;

        /// <summary>
        /// Loads scene after duration / 2 seconds. A call before that load is ignored.
        /// </summary>
        public static void LoadLevel(string scene, float duration, Color color)
        {
            if (current != null)
                return;
            var obj = new GameObject("Transition");
            DontDestroyOnLoad(obj);
            current = obj.AddComponent<Transition>();
            current.StartCoroutine(current.Fade(scene, duration));
        }

        private IEnumerator Fade(string scene, float duration)
        {
            yield return new WaitForSeconds(duration / 2);
            SceneManager.LoadScene(scene);
            current = null;
            yield return new WaitForSeconds(duration / 2);
            Destroy(gameObject);
        }
    }
}
