/*
 * Shows a texture in a UI image and saves or reloads that texture under one key, rebuilding the
 * sprite after each load.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BayatGames.SaveGamePro.Examples
{
    public class SaveTexture2D : MonoBehaviour
    {

        public Texture2D texture;
        public Image image;

        void Awake()
        {
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

        public void ClearImage()
        {
            image.sprite = null;
        }

        public void Save()
        {
            SaveGame.Save<Texture2D>("texture", texture);
        }

        public void Load()
        {
            texture = SaveGame.Load<Texture2D>("texture");
            // The old sprite still refers to the previous texture, so a new full-size sprite with
            // a centred pivot is built.
            image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }

    }

}
