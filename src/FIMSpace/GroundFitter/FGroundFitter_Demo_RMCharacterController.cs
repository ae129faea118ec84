/*
 * Runs a demo character each frame. While the inherited optionalCharContr is set and airborne, a
 * downward speed builds up and is applied as a move, and it resets on landing. Keyboard input then
 * picks one of four clip names, registered in Start, and cross-fades to it.
 */
using UnityEngine;
using FIMSpace.Basics;

namespace FIMSpace.GroundFitter
{
    public class FGroundFitter_Demo_RMCharacterController : FSimpleFitter
    {
        protected FAnimationClips clips;
        protected Animator animator;
        private float gravity;

        protected override void Start()
        {
            base.Start();

            animator = GetComponentInChildren<Animator>();
            // Update cross-fades by these four names every frame, so they must be registered here,
            // and Unity runs Start before the first Update.
            clips = new FAnimationClips(animator);

            clips.AddClip("Idle", false);
            clips.AddClip("Walk", false);
            clips.AddClip("RotateL", false);
            clips.AddClip("RotateR", false);
        }

        public void Update()
        {
            if (optionalCharContr)
            {
                if(optionalCharContr.isGrounded)
                {
                    // Resetting on the ground makes each fall start from rest.
                    gravity = 0;
                } else
                {
                    // Speed grows by 10 per second of air time. After 0.5 s, gravity is 5, so at
                    // 60 fps each frame moves about 5/60 ≈ 0.083 down.
                    gravity += Time.deltaTime * 10;
                    optionalCharContr.Move(Vector3.down * gravity * Time.deltaTime);
                }
            }
            
            // The else-chain sets a priority of A, then D, then W. Holding A and W plays RotateL,
            // and Idle is chosen only when none of the three keys is held.
            if(Input.GetKey(KeyCode.A))
            {
                clips.CrossFade("RotateL", 0.25f);
            }
            else
            if(Input.GetKey(KeyCode.D))
            {
                clips.CrossFade("RotateR", 0.25f);
            }
            else
            if (Input.GetKey(KeyCode.W))
            {
                clips.CrossFade("Walk", 0.25f);
            }
            else
            {
                clips.CrossFade("Idle", 0.25f);
            }
        }
    }
}
