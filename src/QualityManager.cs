/*
 * Scales rendering cost to the current quality level. On Awake it keeps reflection probes on only
 * for renderers in the Ball layer that exist at that moment, then calls UpdateImageEffects.
 * UpdateImageEffects switches the main camera's anti-aliasing, ambient occlusion and
 * post-processing features on in steps at levels 3, 4 and 5. It reads the level afresh on each
 * call, so calling it again after a change reapplies the settings.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class QualityManager : MonoBehaviour {

    private void Awake() {
        int ballLayer = LayerMask.NameToLayer("Ball");
        Renderer[] allRenderers = FindObjectsOfType<Renderer>();
        foreach (Renderer r in allRenderers) {
            r.reflectionProbeUsage = r.gameObject.layer == ballLayer ? ReflectionProbeUsage.Simple : ReflectionProbeUsage.Off;
        }

        UpdateImageEffects();
    }

    public void UpdateImageEffects() {
        // Camera.main must carry all three effect components, because each result is used without
        // a null check.
        Camera _camera = Camera.main;
        Smaa.SMAA smaa = _camera.GetComponent<Smaa.SMAA>();
        SSAOPro ssao = _camera.GetComponent<SSAOPro>();
        ScionEngine.ScionPostProcess scion = _camera.GetComponent<ScionEngine.ScionPostProcess>();

        int qualityLevel = QualitySettings.GetQualityLevel();

        smaa.enabled = qualityLevel >= 4;
        smaa.Quality = qualityLevel >= 5 ? Smaa.QualityPreset.Ultra : Smaa.QualityPreset.High;

        ssao.enabled = qualityLevel >= 4;
        ssao.Samples = qualityLevel >= 5 ? SSAOPro.SampleCount.High : SSAOPro.SampleCount.Medium;

        scion.enabled = qualityLevel >= 3;
        scion.colorGradingMode = qualityLevel >= 3 ? ScionEngine.ColorGradingMode.On : ScionEngine.ColorGradingMode.Off;
        scion.grain = qualityLevel >= 3;
        scion.vignette = qualityLevel >= 3;
        scion.chromaticAberration = qualityLevel >= 3;
        scion.bloom = qualityLevel >= 4;
        scion.lensFlare = false;
        scion.lensDirt = false;
        scion.depthOfField = qualityLevel >= 5;
        scion.depthOfFieldQuality = qualityLevel >= 5 ? ScionEngine.DepthOfFieldQuality.High : ScionEngine.DepthOfFieldQuality.Normal;

        // The LevelNight scene overrides the settings above: at level 5 or more a custom SMAA
        // preset replaces Ultra, and when post-processing is on its exposure is lowered by 1.5.
        if (Application.loadedLevelName == "LevelNight") {
            if (qualityLevel >= 5) {
                smaa.CustomPreset = new Smaa.Preset {
                    Threshold = 0.01f,
                    MaxSearchSteps = 16,
                    MaxSearchStepsDiag = 16,
                    CornerRounding = 25
                };
                smaa.Quality = Smaa.QualityPreset.Custom;
            }

            if (scion.enabled) {
                scion.exposureCompensation = -1.5f;
            }
        }
    }
}
