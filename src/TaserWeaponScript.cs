/*
 * A taser projectile trailing a rope made of physics pieces. AttachTaserClip spring-joins the last
 * piece to the gun clip and turns on rope drawing. Each Update then places sprite i between pieces
 * i and i+1, until OnRecycle turns drawing off.
 */
using UnityEngine;

public class TaserWeaponScript : ProjectileWeaponScript
{
    public GameObject[] taserRopePieces;
    public GameObject[] taserRopeSprites;
    private int numRopePieces;
    private int numRopeSprites;
    private GameObject taserClip;

    private bool movingRope = false;

    protected override void Awake()
    {
        base.Awake();
        // The counts are cached once, so the arrays are treated as fixed after Awake.
        numRopePieces = taserRopePieces.Length;
        numRopeSprites = taserRopeSprites.Length;
    }

    public void AttachTaserClip(GameObject clip)
    {
        // Needs at least one rope piece and a clip; otherwise the rope never starts drawing.
        if (numRopePieces > 0 && clip != null)
        {
            GameObject endRopePiece = taserRopePieces[numRopePieces - 1];
            if (endRopePiece != null)
            {
                SpringJoint joint = endRopePiece.GetComponent<SpringJoint>();
                joint.connectedBody = clip.GetComponent<Rigidbody>();
                movingRope = true;
            }
        }
    }

    protected override void OnRecycle()
    {
        base.OnRecycle();
        // Stops the sprites being updated until a new clip is attached.
        movingRope = false;
    }

    protected override void Update()
    {
        base.Update();
        if (movingRope)
        {
            for (int i = 0; i < numRopeSprites; i++)
            {
                // Sprite i needs pieces i and i+1, so five pieces fill at most four sprites and
                // any extra sprites are left alone.
                if (numRopePieces > i + 1)
                {
                    AdjustRopeSprite(taserRopeSprites[i], taserRopePieces[i], taserRopePieces[i + 1]);
                }
            }
        }
    }

    private void AdjustRopeSprite(GameObject ropeSprite, GameObject ropePiece1, GameObject ropePiece2)
    {
        // position is in the middle of both pieces
        ropeSprite.transform.position = (ropePiece1.transform.position + ropePiece2.transform.position) / 2f;

        // rotate along the line between the pieces
        Vector3 diff = ropePiece1.transform.position - ropePiece2.transform.position;
        // Atan2(x, y) measures the angle from +y, negated for a z rotation. For example, diff
        // (1,0,0) gives 90°, so z = -90, which turns local +y onto +x.
        ropeSprite.transform.rotation = Quaternion.Euler(0, 0, -Mathf.Atan2(diff.x, diff.y) * Mathf.Rad2Deg);

        float distance = Vector3.Magnitude(ropePiece1.transform.position - ropePiece2.transform.position);
        // The y scale equals the gap; for example, pieces 0.8 apart give a scale of (1, 0.8, 1).
        ropeSprite.transform.localScale = new Vector3(1, distance, 1);
    }
}
