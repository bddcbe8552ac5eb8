using UnityEngine;
using System.Collections;

/// <summary>
/// Sends random glows up the ground or a single stone every 5–10 seconds until StopShines is
/// called.
/// </summary>
public class RuinsGlowScript : MonoBehaviour
{
    public MeshRenderer groundMesh;
    public MeshRenderer[] stonesMeshes;

    // 'start' and 'end' positions of the glow over ground
    private float groundPosStart = -0.23f;
    private float groundPosEnd = 0.32f;

    // 'start' and 'end' positions of the glows over the stones
    private float[] stonesPosStart = new float[] {-0.63f,-0.95f,-1.23f,-1.02f};
    /// <summary>
    /// These ends lie higher than BirdTowerScript's, so a glow here rises all the way past the top
    /// of the stone.
    /// </summary>
    private float[] stonesPosEnd = new float[] {1.3f, 1.13f, 1.52f, 1.58f};
    private float[] stonesSize = new float[] {1.68f, 1.84f, 2.49f, 2.39f};

    private float riseSpeed = 0.01f;
    private float stoneRiseSpeed = 0.03f;

    private void Start()
    {
        // set initial state
        groundMesh.material.SetFloat("_Position", groundPosStart);
        groundMesh.material.SetFloat("_IsRotated", 0);
        groundMesh.material.SetFloat("_Width",0.26f);

        for(int i = 0; i < stonesMeshes.Length; i++)
        {
            stonesMeshes[i].material.SetFloat("_Width", stonesSize[i]);
            stonesMeshes[i].material.SetFloat("_Position",stonesPosStart[i]);
        }

        // start randomly animating ruins
        StartCoroutine("RandomRuinShine");
    }

    /* Call this when you want to stop background animation
     * like during boss or stage 
     */
    public void StopShines()
    {
        // Stops the loop and any glow still running, which leaves a glow partly risen where it
        // stopped.
        StopCoroutine("RandomRuinShine");
        StopCoroutine("RandomGroundShine");
        StopCoroutine("RandomStoneShine");
    }

    /* Call this when you want to start background animation
     * again, after being paused from boss or stage
     */
    public void StartShines()
    {
        StartCoroutine("RandomRuinShine");
    }

    /* Coroutine that goes forever and randomly animates ruins either
     * through the ground or stone.
     */ 
    private IEnumerator RandomRuinShine()
    {
        while(true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
            if(UnityEngine.Random.value > 0.5f)
            {
                StartCoroutine("RandomGroundShine");
            }
            else
            {
                StartCoroutine("RandomStoneShine");
            }
        }
    }

    /* Coroutine that randomly animates the stones*/
    private IEnumerator RandomStoneShine()
    {
        // The stone is chosen by index, so the position arrays need at least as many entries as
        // stonesMeshes.
        int index = UnityEngine.Random.Range(0,stonesMeshes.Length);
        float curPosition = stonesPosStart[index];
        while (curPosition < stonesPosEnd[index])
        {
            curPosition += stoneRiseSpeed;
            stonesMeshes[index].material.SetFloat("_Position", curPosition);
            yield return null;
        }
    }

    /* Coroutine that animated the ground */
    private IEnumerator RandomGroundShine()
    {
        float curPosition = groundPosStart;
        while (curPosition < groundPosEnd)
        {
            curPosition += riseSpeed;
            groundMesh.material.SetFloat("_Position", curPosition);
            yield return null;
        }
    }
}
