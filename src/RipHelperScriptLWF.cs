/*
 * Applies a random rip texture and three damage-stage detail textures to a boss clothing piece
 * drawn through an LWF factory. Start finds the child mesh renderer and the factory, then waits
 * one frame before calling UpdateRipTexture. That method finds this piece's layout among the
 * clothes customization layouts and rotates the textures when the layout is rotated. It then sends
 * the rip's UV position, the rip size and the atlas size as material properties. SetDamage later
 * sends the damage value and swaps the detail texture according to the damage band.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class RipHelperScriptLWF : MonoBehaviour
{
    public ClothesType clothType;
    public ClothesSide clothSide;

    private string ripId = null;
    private float damageAmount = 0;
    private Vector4 ripTexSize = Vector4.zero;

    private MeshRenderer lwfRenderer;
    /// <summary>
    /// Detail textures for three damage stages; GetDetailTextures fills them and SetDamage picks
    /// one.
    /// </summary>
    Texture2D[] detTextures = new Texture2D[3];

    LWF.UnityRenderer.Factory factory;

    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
        foreach (Transform child in transform)
        {
            MeshRenderer mr = child.GetComponent<MeshRenderer>();
            if (mr != null)
            {
                // If several children have a mesh renderer, the last one in child order is kept.
                lwfRenderer = mr;
            }
        }

        factory = GetComponent<BossLWFSprite>().factory;

        StartCoroutine(UpdateSoon());
    }

    void Update()
    {

    }

    private IEnumerator UpdateSoon()
    {
        yield return null;

        UpdateRipTexture();
    }

    private void GenerateRandomRip()
    {
        // Random.Range with ints excludes its upper bound, so ids run from 1 to RIP_TEXTURE_COUNT
        // minus one, padded to two digits: 7 becomes "07". Rip and detail textures share this id.
        ripId = UnityEngine.Random.Range(1, GameConstants.RIP_TEXTURE_COUNT).ToString().PadLeft(2, '0');
    }

    private Texture2D GetRipTexture(ClothesType type)
    {
        if (ripId == null)
            GenerateRandomRip();

        Texture2D ripTexture = null;

        // The loaded asset is copied so that later resizing and pixel rotation change only this
        // copy, not the shared asset.
        ripTexture = Instantiate(Resources.Load("RippedClothes/" + type.ToString() + "/" + ripId) as Texture2D) as Texture2D;
        if (ripTexture != null)
        {
            ripTexSize = new Vector4(ripTexture.width, ripTexture.height);
        }
        return ripTexture;
    }

    private void GetDetailTextures(ClothesType type, bool rotated = false)
    {
        if (ripId == null)
            GenerateRandomRip();

        for (int i = 0; i < detTextures.Length; i++)
        {
            if (detTextures[i] != null)
            {
                detTextures[i] = null;
            }
        }

        // Old copies are dropped from the array before UnloadUnusedAssets, so the call can free
        // them once nothing else refers to them.
        Resources.UnloadUnusedAssets();

        for (int i = 0; i < detTextures.Length; i++)
        {
            Texture2D detailTexture = null;
            // Stage files are numbered 1 to 3 inside the rip id folder, so index i loads file i +
            // 1; each file is copied and rotated when the layout is rotated.
            detailTexture = Instantiate(Resources.Load("DetailClothes/" + type.ToString() + "/" + ripId + "/" + (i + 1)) as Texture2D) as Texture2D;
            if (rotated)
            {
                RotateTexture(ref detailTexture);
            }
            detTextures[i] = detailTexture;
        }
    }

    public void UpdateRipTexture()
    {
        Texture2D ripTexture = GetRipTexture(clothType);

        string[] frontFrame = new string[] { "Front" };
        string[] sideFrame = new string[] { "Left", "Right" };
        string[] clothLayoutSides = null;

        string clothLayoutKey = "None";
        switch (clothType)
        {
            default:
                break;
            case ClothesType.Shirt:
                // {0} takes the side's name, so for a side named Left, Pants gives PantsLeft01.
                // The default case keeps "None", which has no placeholder and passes through
                // Format unchanged.
                clothLayoutKey = "Shirt{0}01";
                clothLayoutSides = frontFrame;
                break;
            case ClothesType.Pants:
                clothLayoutKey = "Pants{0}01";
                clothLayoutSides = sideFrame;
                break;
            case ClothesType.Sleeve:
                clothLayoutKey = "Sleeve{0}01";
                clothLayoutSides = sideFrame;
                break;
        }

        clothLayoutKey = string.Format(clothLayoutKey, clothSide.ToString());

        Dictionary<string, BossCustomizationLayout> allClothLayouts = BossCustomizationModel.instance.GetLayoutsFor(BossCustomizationCategory.Clothes);
        BossCustomizationLayout finalLayout = null;

        foreach (KeyValuePair<string, BossCustomizationLayout> pairs in allClothLayouts)
        {
            string tmpStr = pairs.Key;
            // Each key is trimmed to the text between its first '_' and its last '.', so
            // "a_Key01.b" compares as "Key01". A key with no '.' makes Substring throw. If several
            // keys match, the last one wins.
            tmpStr = tmpStr.Substring(tmpStr.IndexOf("_") + 1);
            tmpStr = tmpStr.Substring(0, tmpStr.LastIndexOf("."));

            if (tmpStr.Equals(clothLayoutKey))
            {
                finalLayout = pairs.Value;
            }
        }

        // Without a child renderer there is no atlas size to work from, so nothing is applied.
        if (lwfRenderer == null)
            return;

        // The atlas pixel size turns layout pixel positions into 0..1 UV offsets.
        float ratioX = lwfRenderer.material.mainTexture.width;
        float ratioY = lwfRenderer.material.mainTexture.height;

        float ripX = 0;
        float ripY = 0;

        float ripWidthAdj = 0;
        float ripHeightAdj = 0;
        if (finalLayout != null)
        {
            ripX = finalLayout.point.x / ratioX;
            ripY = finalLayout.point.y / ratioY;
            if(finalLayout.rotated)
            {
                // The rip texture is rotated before the size adjustment below, so the adjustment
                // uses the swapped width and height.
                RotateTexture(ref ripTexture);
            }
            GetDetailTextures(clothType, finalLayout.rotated);
            // Centres the rip inside the layout. With an atlas 1024 wide, point.x 256, layout
            // width 200 and rip width 100: ripX = 0.25 + 100/1024/2 ≈ 0.299.
            ripWidthAdj = (finalLayout.size.x - ripTexture.width) / ratioX / 2;
            ripHeightAdj = (finalLayout.size.y - ripTexture.height) / ratioY / 2;

            ripX += ripWidthAdj;
            ripY += ripHeightAdj;
        }
        else
        {
            Debug.LogError("Final layout is null!");
            return;
        }

        if (factory == null)
        {
            factory = GetComponent<BossLWFSprite>().factory;
        }

        if (factory != null)
        {
            factory.SetMaterialProperty("_RipTex", ripTexture);
            if (ripTexSize != Vector4.zero)
            {
                factory.SetMaterialProperty("_RipSize", ripTexSize);
            }
            // Starts with the first detail stage, which stays in place until SetDamage receives
            // more than 0.5.
            factory.SetMaterialProperty("_DetailTex", detTextures[0]);

            factory.SetMaterialProperty("_RipUV", new Vector4(ripX, ripY));
            factory.SetMaterialProperty("_AtlasSize", new Vector4(ratioX, ratioY));
            // _RipSize is set again from the current, possibly rotated, texture, so this is the
            // value that remains.
            factory.SetMaterialProperty("_RipSize", new Vector4(ripTexture.width, ripTexture.height));
        }
    }

    private void RotateTexture(ref Texture2D iTexture)
    {
        var pixels32 = iTexture.GetPixels32();
        var rotated32 = new Color32[pixels32.Length];

        // Resize swaps the dimensions (its first argument is the width), so the saved pixel copy
        // is the only source the loop reads from.
        iTexture.Resize(iTexture.height, iTexture.width);
        var newWidth = iTexture.width;
        var newHeight = iTexture.height;

        for (var row = 0; row < newHeight; row++)
        {
            for (var col = 0; col < newWidth; col++)
            {
                // The old width equals newHeight, so each destination pixel reads source x =
                // newHeight-1-row, y = col, a quarter turn. For an old 4x2 texture, destination
                // (0,0) reads source (3,0).
                rotated32[col + row * newWidth] = pixels32[(newHeight - 1) - row + col * newHeight];
            }
        }

        iTexture.SetPixels32(rotated32);
        iTexture.Apply();
    }

    public void SetDamage(float damage)
    {
        damageAmount = damage;
        // SetDamage can run before Start has fetched the factory, so the factory is looked up here
        // if it is still missing.
        if (factory == null)
        {
            factory = GetComponent<BossLWFSprite>().factory;
        }

        if (factory != null)
        {
            factory.SetMaterialProperty("_Damage", damage);
            // Above 0.75 uses stage 3, above 0.5 stage 2 and above 0.25 stage 1; at 0.25 or below
            // the detail texture is left as it was. For example, 0.6 selects detTextures[1].
            if (damage > 0.75f)
            {
                factory.SetMaterialProperty("_DetailTex", detTextures[2]);
            }
            else if (damage > 0.5f)
            {
                factory.SetMaterialProperty("_DetailTex", detTextures[1]);
            }
            else if (damage > 0.25f)
            {
                factory.SetMaterialProperty("_DetailTex", detTextures[0]);
            }
        }
    }
}
