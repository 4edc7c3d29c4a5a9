using UnityEngine;

namespace DalnoRa.Game.Common
{
	public class ColorTile : Block
    {
        [HideInInspector]
        public bool isRed = false;

		[Header("红包")]
		public GameObject myRenderer;
		private Sprite defultSprite;


        private void Awake()
        {

        }
        private void Start()
        {
		}

		public void SetSprite(BoosterType type)
		{
		}
		/// <summary>
		/// SetDefule and ShowRed set isRed together with the red-envelope renderer, so the flag
		/// matches what is shown.
		/// </summary>
		public void SetDefule()
		{
			myRenderer.SetActive(false);
			isRed = false;
		}
		public void ShowRed()
		{
			myRenderer.SetActive(true);
			isRed = true;
		}
    }
}
