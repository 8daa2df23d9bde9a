/*
 * Fades a CanvasGroup from fully opaque to transparent over fadeTime seconds when the object
 * starts, then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.quest.common
{
    public class QuestFadeIn : MonoBehaviour
    {
        [SerializeField]
        private float fadeTime;
        private CanvasGroup cg;

        private IEnumerator Start()
        {
            cg = GetComponent<CanvasGroup>();

            cg.alpha = 1;

            float timePassed = 0;

            while (timePassed < fadeTime) {
                cg.alpha = Mathf.Lerp(1f, 0f, timePassed / fadeTime);
                yield return new WaitForEndOfFrame();
                // Time is added after the wait, so the first frame shows alpha 1. For example,
                // with fadeTime 2, one second in gives alpha 0.5.
                timePassed += Time.deltaTime;
            }

            // Sets alpha to exactly 0, because the loop stops before reaching it; a fadeTime of 0
            // or less skips the loop entirely.
            cg.alpha = 0;

            Destroy(gameObject);
        }
    }
}
