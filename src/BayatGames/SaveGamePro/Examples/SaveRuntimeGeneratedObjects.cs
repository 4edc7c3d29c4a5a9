/*
 * Spawns a given number of prefab copies at random positions under a container, and saves or
 * restores that container under one key. The count arrives as text, Spawn clears the container
 * before filling it, and Load either creates a new container or fills the existing one.
 */
using UnityEngine;
using BayatGames.SaveGamePro.Extensions;

namespace BayatGames.SaveGamePro.Examples
{
    public class SaveRuntimeGeneratedObjects : MonoBehaviour
    {

        public GameObject prefab;
        public GameObject container;

        [SerializeField]
        private int _count;
        public string count
        {
            get
            {
                return _count.ToString();
            }

            set
            {
                // Null or empty text sets the count to zero; any other text goes through
                // int.Parse, which throws on non-numeric input.
                if (string.IsNullOrEmpty(value))
                {
                    this._count = 0;
                }
                else
                {
                    this._count = int.Parse(value);
                }
            }
        }

        public void Spawn()
        {
            // Clearing first keeps repeated calls from piling new copies on top of earlier ones.
            DestroyAll();
            for (int i = 0; i < _count; i++)
            {
                Vector3 randomPosition = new Vector3();
                // Each axis is drawn from -20 to 20, so copies land inside a 40-unit cube centred
                // on the world origin.
                randomPosition.x = Random.Range(-20f, 20f);
                randomPosition.y = Random.Range(-20f, 20f);
                randomPosition.z = Random.Range(-20f, 20f);
                Instantiate(prefab, randomPosition, Quaternion.identity, container.transform);
            }
        }

        public void DestroyAll()
        {
            container.DestroyChilds();
        }

        public void Save()
        {
            SaveGame.Save<GameObject>("instantiatedGameObjects", container);
        }

        public void Load()
        {
            if (container == null)
            {
                container = SaveGame.Load<GameObject>("instantiatedGameObjects");
            }
            else
            {
                SaveGame.LoadInto<GameObject>("instantiatedGameObjects", container);
            }
        }

    }

}
