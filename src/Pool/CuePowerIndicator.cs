/*
 * Slides a marker up and down each frame to match the cue's power.
 */
using UnityEngine;

namespace Pool
{
    namespace UI
    {
        [RequireComponent(typeof(RectTransform))]
        public class CuePowerIndicator : MonoBehaviour
        {
            private CueController cueController = null;
            private RectTransform rectTransform = null;

            private void Awake()
            {
                cueController = GameObject.Find("Cue").GetComponent<CueController>();
                rectTransform = GetComponent<RectTransform>();
            }

            private void Update()
            {
                // Power 0 puts the marker half its own height above the anchor and power 1 half
                // its height below it. For example, height 40 and power 0.75 give y = -0.25 * 40 =
                // -10.
                float y = (-cueController.GetPower() + 0.5f) * rectTransform.sizeDelta.y;
                rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, y);
            }
        }
    }
}
