/*
 * Animates the object's uniform scale in a coroutine over duration seconds, then runs the callback
 * list for the direction taken. Show and Hide both stop any running animation before they start
 * their own, so only one animation runs at a time and the interrupted one never fires its
 * callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TELVOVIO.Engine
{
    // Shows a panel by scaling it up from nothing, hides it by scaling it down, then runs the
    // matching callbacks.
    public class Tweener : MonoBehaviour
    {
        public float duration = 0.3f;

        public List<EventDelegate> callbackOnShown = new List<EventDelegate>();
        public List<EventDelegate> callbackOnHidden = new List<EventDelegate>();

        public void Show()
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(Animate(0f, 1f, true));
        }

        public void Hide()
        {
            StopAllCoroutines();
            // Starts from the current x scale, so a hide that interrupts a show shrinks from
            // wherever the show stopped instead of jumping back to full size first.
            StartCoroutine(Animate(transform.localScale.x, 0f, false));
        }

        private IEnumerator Animate(float p_from, float p_to, bool p_show)
        {
            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                transform.localScale = Vector3.one * Mathf.Lerp(p_from, p_to, time / duration);
                yield return null;
            }
            transform.localScale = Vector3.one * p_to;
            if (p_show)
            {
                EventDelegate.Execute(callbackOnShown);
            }
            else
            {
                EventDelegate.Execute(callbackOnHidden);
                gameObject.SetActive(false);
            }
        }
    }
}
