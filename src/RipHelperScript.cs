/*
 * When the object starts, puts a randomly chosen rip texture and a matching detail texture on its
 * material. It also sends the rip texture's size and, for a tk2d sprite, the sprite's UV corners
 * and atlas size. SetDamage later updates the material's damage value.
 */
using UnityEngine;

public class RipHelperScript : MonoBehaviour
{
    public ClothesType clothType;

    /// <summary>
    /// Null until first needed; generated once so that both textures use the same id.
    /// </summary>
    private string ripId = null;
    private Vector4 ripTexSize = Vector4.zero;
	// Use this for initialization
	void Start ()
    {
        UpdateRipTexture();
	}

    private void GenerateRandomRip()
    {
        // Random.Range with ints excludes its upper bound, so ids run from 1 to RIP_TEXTURE_COUNT
        // minus one, padded to two digits: 7 becomes "07".
        ripId = Random.Range(1, GameConstants.RIP_TEXTURE_COUNT).ToString().PadLeft(2, '0');
    }

    private Texture GetRipTexture(ClothesType type)
    {
        if (ripId == null)
            GenerateRandomRip();

        Texture ripTexture = null;
        // The path is the folder, then the type name, then the id, for example
        // RippedClothes/Shirt/07.
        ripTexture = Resources.Load("RippedClothes/" + type.ToString() + "/" + ripId) as Texture;
        if (ripTexture != null)
        {
            ripTexSize = new Vector4(ripTexture.width, ripTexture.height);
        }
        return ripTexture;
    }

    private Texture GetDetailTexture(ClothesType type)
    {
        if (ripId == null)
            GenerateRandomRip();

        Texture detailTexture = null;
        detailTexture = Resources.Load("DetailClothes/" + type.ToString() + "/" + ripId) as Texture;
        return detailTexture;
    }

    public void UpdateRipTexture()
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        mr.material.SetTexture("_RipTex", GetRipTexture(clothType));
        // A zero size means no rip texture was loaded, so _RipSize is left unchanged.
        if (ripTexSize != Vector4.zero)
        {
            mr.material.SetVector("_RipSize", ripTexSize);
        }

        mr.material.SetTexture("_DetailTex", GetDetailTexture(clothType));

        tk2dSprite lTk2dSprite = GetComponent<tk2dSprite>();
        if (lTk2dSprite != null)
        {
            // Corners 0 and 3 of the current sprite's UVs, plus the atlas pixel size, give the
            // material the sprite's UV range within its atlas.
            Vector4 lStartUV = new Vector4(lTk2dSprite.CurrentSprite.uvs[0].x, lTk2dSprite.CurrentSprite.uvs[0].y);
            Vector4 lEndUV = new Vector4(lTk2dSprite.CurrentSprite.uvs[3].x, lTk2dSprite.CurrentSprite.uvs[3].y);

            mr.material.SetVector("_StartUV", lStartUV);
            mr.material.SetVector("_EndUV", lEndUV);
            mr.material.SetVector("_AtlasSize", new Vector2(lTk2dSprite.CurrentSprite.material.mainTexture.width, lTk2dSprite.CurrentSprite.material.mainTexture.height));
        }
    }

    public void SetDamage(float damage)
    {
        MeshRenderer mr = GetComponent<MeshRenderer>();
        mr.material.SetFloat("_Damage", damage);
    }
}
