using System.Collections.Generic;
using DalnoRa.Core;
using UnityEngine;
using DalnoRa.Game.Scenes;

namespace DalnoRa.Game.Common
{
	/// <summary>
	/// This class represents an color bomb.
	/// </summary>
	public class ColorBomb : Booster
    {
        public Sprite block1;
		public Sprite block2;
		public Sprite block3;
		public Sprite block4;

		public BlockType bType;

		public void SetColor(BlockType t)
		{
			bType = t;
			SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
			// Types other than Block1–4 get the Block1 sprite, but bType still keeps the type
			// passed in.
			switch (t)
			{
			case BlockType.Block1:
				sr.sprite = block1;
				break;
			    case BlockType.Block2:
				sr.sprite = block2;
				break;
			    case BlockType.Block3:
				sr.sprite = block3;
				break;
			    case BlockType.Block4:
				sr.sprite = block4;
				break;
			default:
				sr.sprite = block1;
				break;
			}
		}
        public override List<GameObject> Resolve(GameScene scene, int idx)
        {
            var tiles = new List<GameObject>();

            // idx is row-major. With width 8, idx 19 gives x 3, y 2.
            int x = idx % scene.width;
            int y = idx / scene.width;
            GetCombo(scene, x, y);
            for (var i = 0; i < scene.height; i++)
            {
                for (var j = 0; j < scene.width; j++)
                {
                    var tileIdx = j + i * scene.width;
                    var tile = scene.tileEntities[tileIdx];
                    if (tile != null)
                    {
						var block = tile.GetComponent<Block>();
                        // GetComponent<Block> also finds ColorTile, which derives from Block, so
                        // red-envelope tiles of the same color are cleared as well.
                        if (block != null && block.type == bType)
                        {
                            AddTile(tiles, scene, j, i);
                        }
                    }
                }
            }
            // The bomb's own cell is added last, after every matching block.
            AddTile(tiles, scene, x, y);

            return tiles;
        }

        public override void ShowFx(GamePools gamePools, GameScene scene, int idx)
        {
            int x = idx % scene.width;
			int y = idx / scene.width;

            var particles = gamePools.colorBombParticlesPool.GetObject();
            particles.AddComponent<AutoKillPooled>();
            int k = x + y * scene.width;
           	particles.transform.position = scene.tilePositions[k];
            foreach (var p in particles.GetComponentsInChildren<ParticleSystem>())
            {
                p.Play();
            }

            SoundManager.instance.PlaySound("ColorBomb", false);

        }
		protected bool GetCombo(GameScene scene, int x , int y)
		{
			TileDef top = new TileDef(x, y - 1);
			TileDef bottom = new TileDef(x, y + 1);
			TileDef left = new TileDef(x - 1, y);
			TileDef right = new TileDef(x + 1, y);

			// True when any of the four orthogonal neighbours holds another ColorBomb.
			if (IsCombo(scene, top.x, top.y) || IsCombo(scene, bottom.x, bottom.y) || IsCombo(scene, left.x, left.y) || IsCombo(scene, right.x, right.y))
			{
				return true;
			}
			return false;
		}
		protected  bool IsCombo(GameScene scene, int x , int y)
		{
			int idx = x + y * scene.width;
			// The && order keeps tileEntities from being indexed unless IsValidTile accepts x and
			// y.
			if (IsValidTile(scene, x, y) && scene.tileEntities[idx] != null && scene.tileEntities[idx].GetComponent<ColorBomb>() != null)
			{
				return true;
			}
			return false;
		}
    }

}
