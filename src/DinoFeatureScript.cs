/*
 * On feature unlock, runs the base handling and then plays the dinosaur's head-grass animation.
 */
using UnityEngine;

public class DinoFeatureScript : StageFeatureScript {

    public Stage6DinoFoot dinoFoot;

    protected override void OnFeatureUnlocked() {
        base.OnFeatureUnlocked();
        dinoFoot.DoDinosaurHeadGrass();
    }
}
