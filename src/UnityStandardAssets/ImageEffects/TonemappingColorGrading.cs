/*
 * Option enums for tweak mode, HDR bloom, bloom blend mode and lens flare style.
 */
namespace UnityStandardAssets.ImageEffects
{
	public enum TweakMode34
	{
		Basic,
		Complex
	}
	
	public enum HDRBloomMode
	{
		Auto,
		On,
		Off
	}
	
	public enum BloomScreenBlendMode
	{
		Screen,
		Add
	}
	
	public enum LensflareStyle34
	{
		Ghosting,
		Anamorphic,
		Combined
	}
}
