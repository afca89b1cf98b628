/*
 * Declares the option enums, a progress-callback signature and a per-shader blending interface for
 * the mesh and texture combining code in this namespace. Most enums give explicit numeric values,
 * so stored settings keep their meaning only while those numbers stay as they are.
 */
using UnityEngine;

namespace DigitalOpus.MB.Core
{
    public enum MB2_LightmapOptions
    {
        preserve_current_lightmapping = 0,
        ignore_UV2 = 1,
        copy_UV2_unchanged = 2,
        generate_new_UV2_layout = 3
    }

    /// <summary>
    /// Values rise from none at 0 to trace at 5, so a numeric comparison can serve as a verbosity
    /// threshold.
    /// </summary>
    public enum MB2_LogLevel
    {
        none = 0,
        error = 1,
        warn = 2,
        info = 3,
        debug = 4,
        trace = 5
    }

    public enum MB2_OutputOptions
    {
        bakeIntoSceneObject = 0,
        bakeMeshAssetsInPlace = 1,
        bakeIntoPrefab = 2
    }

    public enum MB2_PackingAlgorithmEnum
    {
        UnitysPackTextures = 0,
        MeshBakerTexturePacker = 1,
        MeshBakerTexturePacker_Fast = 2
    }

    public enum MB2_ValidationLevel
    {
        none = 0,
        quick = 1,
        robust = 2
    }

    public enum MB_ObjsToCombineTypes
    {
        prefabOnly = 0,
        sceneObjOnly = 1,
        dontCare = 2
    }

    public enum MB_OutputOptions
    {
        bakeIntoPrefab = 0,
        bakeMeshsInPlace = 1,
        bakeTextureAtlasesOnly = 2,
        bakeIntoSceneObject = 3
    }

    public enum MB_RenderType
    {
        meshRenderer = 0,
        skinnedMeshRenderer = 1
    }

    /// <summary>
    /// Receives a status message and a float progress value.
    /// </summary>
    public delegate void ProgressUpdateDelegate(string msg, float progress);

    /// <summary>
    /// Groups hooks for one kind of shader: a shader-name matcher, pixel tinting and blending,
    /// comparison and copying of non-texture material properties, and a fallback color for a
    /// property that has no texture.
    /// </summary>
    public interface TextureBlender
    {
        bool DoesShaderNameMatch(string shaderName);
        void OnBeforeTintTexture(Material sourceMat, string shaderTexturePropertyName);
        Color OnBlendTexturePixel(string shaderPropertyName, Color pixelColor);
        bool NonTexturePropertiesAreEqual(Material a, Material b);
        void SetNonTexturePropertyValuesOnResultMaterial(Material resultMaterial);
        Color GetColorIfNoTexture(Material m, ShaderTextureProperty texPropertyName);
    }
}
