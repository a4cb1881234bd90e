/*
 * Plays camera animation clips on number-key presses and brings the GUI back on Space. Awake keys
 * each clip in Clips by its one-based position as a string, so the first clip answers to "1".
 * Update checks those keys each frame. On a match it hides GuiRoot, stops the main camera's
 * Animation, adds the clip to it if needed and plays it. Space stops playback and shows GuiRoot
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerDefence
{
    public class AnimatedCamera : MonoBehaviour
    {
        public GameObject GuiRoot;
        public List<AnimationClip> Clips = new List<AnimationClip>();
        private Dictionary<string, AnimationClip> data = new Dictionary<string, AnimationClip>();

        public void Awake()
        {
            for (int i = 0; i < Clips.Count; ++i)
                data.Add((i + 1).ToString(), Clips[i]);
        }

        private Animation stopAnimation()
        {
            Animation anim = Camera.main.GetComponent<Animation>();

            if (anim.isPlaying)
                anim.Stop();

            return anim;
        }

        public void Update()
        {
            foreach (KeyValuePair<string, AnimationClip> k in data)
                if (Input.GetKeyDown(k.Key))
                {
                    NGUITools.SetActive(GuiRoot, false);

                    Animation anim = stopAnimation();
                    AnimationClip clip = k.Value;

                    // manual appending if it's necessary
                    if (anim.GetClip(clip.name) == null)
                        anim.AddClip(clip, clip.name);

                    anim.Play(clip.name);
                    // Returning after the first matching key starts at most one clip per frame,
                    // and skips the Space check for that frame.
                    return;
                }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                stopAnimation();
                NGUITools.SetActive(GuiRoot, true);
            }
        }
    }
}
