/*
 * Moves a marker inside its parent to show the cue's tip offset. Each frame the offset is scaled
 * by the cue's offset radius into a normalized position, and that position is written to both
 * anchors.
 */
using UnityEngine;

namespace Pool
{
    namespace UI
    {
        [RequireComponent(typeof(RectTransform))]
        public class CueOffsetIndicator : MonoBehaviour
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
                // An offset at the full radius lands 0.4 from the centre: an offset equal to the
                // radius along x gives 1 / 2 * 0.8 + 0.5 = 0.9. Offsets up to the radius therefore
                // keep the marker within 0.1..0.9.
                Vector2 offsetViewport = cueController.offset / cueController.offsetRadius / 2.0f * 0.8f + new Vector2(0.5f, 0.5f);
                rectTransform.anchorMin = new Vector2(offsetViewport.x, offsetViewport.y);
                rectTransform.anchorMax = new Vector2(offsetViewport.x, offsetViewport.y);
            }
        }
    }
}
