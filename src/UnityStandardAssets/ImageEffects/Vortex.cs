/*
 * Applies a vortex image effect: on every rendered frame it passes its angle, center and radius,
 * plus the inherited material, to RenderDistortion, which draws source into destination.
 */
namespace UnityStandardAssets.ImageEffects
{
    /**
	 * Vortex
	 */
    [UnityEngine.ExecuteInEditMode]
    [UnityEngine.AddComponentMenu("Image Effects/Displacement/Vortex")]
    public class Vortex : ImageEffectBase
    {
        // Vortex radius
        public UnityEngine.Vector2 radius = new UnityEngine.Vector2(0.4f, 0.4f);

        // Vortex angle
        public float angle = 50;

        // Vortex center
        public UnityEngine.Vector2 center = new UnityEngine.Vector2(0.5f, 0.5f);

        // Called by camera to apply image effect
        void OnRenderImage(UnityEngine.RenderTexture source, UnityEngine.RenderTexture destination)
        {
            // The defaults differ from Twirl only in the larger 0.4 radius.
            ImageEffects.RenderDistortion(material, source, destination, angle, center, radius);
        }
    }
}
