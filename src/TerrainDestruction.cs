/*
 * Cuts holes into the level sprite's texture in place. The static methods take a point in UV space
 * (0 to 1), scale it to pixels and set the covered pixels to transparent; Apply then uploads the
 * change. Start keeps a pixel copy of the untouched texture, and Awake of a later instance writes
 * it back through RestoreLevel. setLevel must run before Start, which reads the level's sprite.
 */
using UnityEngine;


public class TerrainDestruction : MonoBehaviour {

	public GameObject blastGraphic;
	GameObject level;
	static Texture2D copy;
	static Texture2D text;

	static TerrainDestruction reference;
	static float radioExplosion;

	void Awake()
	{
		RestoreLevel();
	}

	void Start()
	{
		text = level.GetComponent<SpriteRenderer>().sprite.texture;
		copy = new Texture2D(text.width,text.height);
		copy.SetPixels(text.GetPixels());
		copy.Apply();
		reference=this;
	}



	/// <summary>
	/// Clears a disc of pixels whose squared distance from the centre is under blastRad². Example:
	/// uv (0.5, 0.5) on a 2048 texture with blastRad 20 centres at 1024,1024. radioExplosion = 0.2
	/// then scales the blast graphic.
	/// </summary>
	public static void DestroyRadius(Vector2 pos, Vector2 uvs, int blastRad) { // uvs in range (0-1)
		uvs.x*=text.width;
		uvs.y*=text.height;

		radioExplosion = blastRad/100f;
		for(int x = (int)(uvs.x-blastRad); x< uvs.x+blastRad; x++) {
			for(int y = (int)(uvs.y-blastRad); y< uvs.y+blastRad; y++) {
				if((uvs.x - x)*(uvs.x - x)+(uvs.y - y)*(uvs.y - y)<(blastRad*blastRad))
				{
					if(text.GetPixel(x,y).a!=0)
						text.SetPixel(x,y,new Color(0,0,0,0));
				}
			}
		}
		text.Apply();
		reference.InstantiateGraphic(pos);
	}

	public static void DestroyLaserVertical(Vector2 uvs)
	{
		uvs.x*=text.width;
		uvs.y*=text.height;
		// Clears a column 100 pixels wide through the full height.
		for(int x = (int)(uvs.x-50); x< uvs.x+50; x++) {
			for(int y = 0; y< 2048; y++) {
				if(text.GetPixel(x,y).a!=0)
					text.SetPixel(x,y,new Color(0,0,0,0));
			}
		}
		text.Apply();
	}
	public static void DestroyLaserHorizontal(Vector2 uvs, bool right)
	{
		uvs.x*=text.width;
		uvs.y*=text.height;
		// Clears a band 60 pixels tall from the point to the right or left edge.
		if(right)
			for(int x = (int)(uvs.x); x< 2048; x++) {
				for(int y = (int)(uvs.y-30); y< (int)(uvs.y+30); y++) {
					if(text.GetPixel(x,y).a!=0)
						text.SetPixel(x,y,new Color(0,0,0,0));
				}
			}
		else
			for(int x = (int)(uvs.x); x>= 0; x--) {
				for(int y = (int)(uvs.y-30); y< (int)(uvs.y+30); y++) {
					if(text.GetPixel(x,y).a!=0)
						text.SetPixel(x,y,new Color(0,0,0,0));
				}
			}


		text.Apply();
	}

	public static void DestroySquare(Vector2 uvs)
	{
		uvs.x*=text.width;
		uvs.y*=text.height;
		// Clears a box 80 pixels wide and 30 pixels up from the point.
		for(int x = (int)(uvs.x-40); x< (int)(uvs.x+40); x++) {
			for(int y = (int)(uvs.y); y< (int)(uvs.y+30); y++) {
				if(text.GetPixel(x,y).a!=0)
					text.SetPixel(x,y,new Color(0,0,0,0));
			}
		}
		text.Apply();
	}

	public static bool CheckPixel(Vector2 uvs)
	{
		uvs.x*=text.width;
		uvs.y*=text.height;
		// Non-zero alpha counts as solid terrain.
		if(text.GetPixel((int)uvs.x,(int)uvs.y).a!=0)
		{
			return true;
		}
		return false;
	}

	public void InstantiateGraphic(Vector2 pos) {
		GameObject BlastObject = Instantiate(blastGraphic, pos.ToVec3(), Quaternion.identity);

		BlastObject.transform.localScale = new Vector3(TerrainDestruction.radioExplosion,TerrainDestruction.radioExplosion,TerrainDestruction.radioExplosion);
	}

	public  TerrainDestruction setLevel(GameObject lvl)
	{
		this.level=lvl;
		return this;
	}

	public static void RestoreLevel()
	{
		if(TerrainDestruction.copy!=null)
		{
			text.SetPixels(copy.GetPixels());
			text.Apply();
		}
	}

	
}
